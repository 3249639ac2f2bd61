using System;

public sealed class BarSeries : System.Collections.Generic.List<Bar>
{
    public string RightLabel = "";
    public string LeftLabel = "";

    public BarSeries()
    {
    }

    /// <summary>
    /// Starts from 0, so an empty series or one with only negative values returns 0.
    /// </summary>
    public double GetMaxValue()
    {
        double num = 0.0;
        foreach (Bar tocka in this)
        {
            if (num < tocka.Value)
                num = tocka.Value;
        }
        return num;
    }

    /// <summary>
    /// Rounds every value in place, so the stored values themselves change.
    /// </summary>
    public void RoundValues(int decimala)
    {
        foreach (Bar tocka in this)
            tocka.Value = Math.Round(tocka.Value, decimala);
    }
}
