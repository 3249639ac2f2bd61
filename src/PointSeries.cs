using System.Collections.Generic;

public sealed class PointSeries : List<DataPoint>
{
    public string FirstLabel = "";
    public string SecondLabel = "";

    public PointSeries()
    {
    }

    /// <summary>
    /// Uses the larger of the two values in each point and starts from 0, so an empty series
    /// returns 0.
    /// </summary>
    public double GetMaxValue()
    {
        double num = 0.0;
        foreach (DataPoint slogovanje in this)
        {
            if (num < System.Math.Max(slogovanje.FirstValue, slogovanje.SecondValue))
                num = System.Math.Max(slogovanje.FirstValue, slogovanje.SecondValue);
        }
        return num;
    }

    /// <summary>
    /// Rounds both values of every point in place.
    /// </summary>
    public void RoundValues(int decimala)
    {
        foreach (DataPoint slogovanje in this)
        {
            slogovanje.FirstValue = System.Math.Round(slogovanje.FirstValue, decimala);
            slogovanje.SecondValue = System.Math.Round(slogovanje.SecondValue, decimala);
        }
    }
}
