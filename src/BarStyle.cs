public sealed partial class Bar
{
    /// <summary>
    /// Three colour classes under two sets of names: Gray is Danger (red), Green is Ok and Yellow
    /// is Warning.
    /// </summary>
    public enum BarStyle
    {
        Danger,
        Ok,
        Warning,
        Gray = Danger,
        Green = Ok,
        Yellow = Warning
    }
}
