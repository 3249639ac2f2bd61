using System;
using System.Windows.Input;

internal sealed class EmptyHolder
{
    public EmptyHolder()
    {
    }
}

internal sealed partial class BusyCursorScope : IDisposable
{
    Cursor currentCursor;
    /// <summary>
    /// The previous override cursor is saved so it can be put back later; a null override means the
    /// normal cursor is in use.
    /// </summary>
    public BusyCursorScope(Cursor cursor)
    {
        currentCursor = Mouse.OverrideCursor;
        Mouse.OverrideCursor = cursor;
    }
}
