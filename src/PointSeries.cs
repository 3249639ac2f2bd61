/*
 * Holds data points that each carry two values, with a caption for each value. GetMaxValue returns
 * the largest of either value over all points, never below 0, and RoundValues rounds both values
 * in place.
 */
using System.Collections.Generic;

public sealed class PointSeries : List<DataPoint>
{
    public string FirstLabel = "";
    public string SecondLabel = "";

    public PointSeries()
    {
    }

    public double GetMaxValue()
    {
        double num = 0.0;
        foreach (DataPoint point in this)
        {
            if (num < System.Math.Max(point.FirstValue, point.SecondValue))
                num = System.Math.Max(point.FirstValue, point.SecondValue);
        }
        return num;
    }

    public void RoundValues(int decimals)
    {
        foreach (DataPoint point in this)
        {
            point.FirstValue = System.Math.Round(point.FirstValue, decimals);
            point.SecondValue = System.Math.Round(point.SecondValue, decimals);
        }
    }
}
