public sealed partial class Bar
{
    public string Label;
    public double Value;
    public Bar.BarStyle Kind;

    /// <summary>
    /// Stores the arguments as given; nothing is checked, so null labels and negative values are
    /// kept.
    /// </summary>
    public Bar(string label, double value, Bar.BarStyle kind)
    {
        this.Label = label;
        this.Value = value;
        this.Kind = kind;
    }
}
