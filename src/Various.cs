using System;
using System.Windows.Input;

internal sealed class TimeFormat
{
    public TimeFormat()
    {
    }

    /// <summary>Minutes as hours and minutes, the way the run tables show them.</summary>
    public static string GetMinutesByDouble(double minutes)
    {
        return WpfResultsViewModel.ValueToStringConverter.DoubleToHourMinuteWideString(minutes);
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
