/*
 * Holds a label and two values together with a TextBlock and a Canvas; the constructor sets only
 * the label and values.
 */
using System.Windows.Controls;

public sealed class DataPoint
{
    public DataPoint(string lName, double lValue, double lValue2)
    {
        this.Label = lName;
        this.FirstValue = lValue;
        this.SecondValue = lValue2;
    }

    public TextBlock LabelBlock;
    public Canvas LabelCanvas;
    public string Label;
    public double FirstValue;
    public double SecondValue;
}
