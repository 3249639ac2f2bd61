using System.Windows.Input;

internal sealed partial class BusyCursorScope
{
    /// <summary>Puts back the override cursor saved when the scope began.</summary>
    public void Dispose()
    {
        Mouse.OverrideCursor = currentCursor;
    }
}
