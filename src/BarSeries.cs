/*
 * Holds bars plus two axis captions. GetMaxValue starts at 0, so an empty or all-negative series
 * yields 0.
 */
using System;

public sealed class BarSeries : System.Collections.Generic.List<Bar>
{
    public string RightLabel = "";
    public string LeftLabel = "";

    public BarSeries()
    {
    }

    public double GetMaxValue()
    {
        double num = 0.0;
        foreach (Bar bar in this)
        {
            if (num < bar.Value)
                num = bar.Value;
        }
        return num;
    }

    public void RoundValues(int decimals)
    {
        // Math.Round rounds midpoints to even by default: 0.125 becomes 0.12.
        foreach (Bar bar in this)
            bar.Value = Math.Round(bar.Value, decimals);
    }
}
