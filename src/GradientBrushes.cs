/*
 * Supplies two-stop horizontal gradient brushes in several colors. Each method builds and returns
 * a new LinearGradientBrush, so a caller can change or freeze one without affecting others. Each
 * Reversed variant swaps the two stops of its base method. ChartRenderer uses OrangeGradient as
 * the default fill for its left bars and GreenGradientReversed for its right bars.
 */
using System.Windows.Media;

public static class GradientBrushes
{
    public static LinearGradientBrush RedGradient()
    {
        GradientStopCollection grArray = new GradientStopCollection();
        grArray.Add(new GradientStop(System.Windows.Media.Color.FromArgb(0xFF, 0xCE, 0x3B, 0x37), 0));
        grArray.Add(new GradientStop(System.Windows.Media.Color.FromArgb(0xFF, 0x9C, 0x2D, 0x2A), 1));

        // An angle of 0 runs the gradient left to right, with offset 0 at the left edge and 1 at
        // the right. With the default relative mapping, it stretches across each filled shape's
        // bounding box.
        return new LinearGradientBrush(grArray, 0);
    }

    /// <summary>
    /// This is RedGradient with its stops exchanged, so the gradient runs the other way across the
    /// shape.
    /// </summary>
    public static LinearGradientBrush RedGradientReversed()
    {
        GradientStopCollection grArray = new GradientStopCollection();
        grArray.Add(new GradientStop(System.Windows.Media.Color.FromArgb(0xFF, 0x9C, 0x2D, 0x2A), 0));
        grArray.Add(new GradientStop(System.Windows.Media.Color.FromArgb(0xFF, 0xCE, 0x3B, 0x37), 1));

        return new LinearGradientBrush(grArray, 0);
    }

    public static LinearGradientBrush GreenGradient()
    {
        GradientStopCollection grArray = new GradientStopCollection();
        grArray.Add(new GradientStop(System.Windows.Media.Color.FromArgb(0xFF, 0x9C, 0xC7, 0x46), 0));
        grArray.Add(new GradientStop(System.Windows.Media.Color.FromArgb(0xFF, 0x76, 0x95, 0x35), 1));

        return new LinearGradientBrush(grArray, 0);
    }

    /// <summary>
    /// ChartRenderer uses this as the default fill for the right-side bars. Its darker stop is at
    /// the left, next to the center line.
    /// </summary>
    public static LinearGradientBrush GreenGradientReversed()
    {
        GradientStopCollection grArray = new GradientStopCollection();
        grArray.Add(new GradientStop(System.Windows.Media.Color.FromArgb(0xFF, 0x76, 0x95, 0x35), 0));
        grArray.Add(new GradientStop(System.Windows.Media.Color.FromArgb(0xFF, 0x9C, 0xC7, 0x46), 1));

        return new LinearGradientBrush(grArray, 0);
    }

    public static LinearGradientBrush BlueGradient()
    {
        GradientStopCollection grArray = new GradientStopCollection();
        grArray.Add(new GradientStop(System.Windows.Media.Color.FromArgb(0xFF, 0x55, 0x8E, 0xD5), 0));
        grArray.Add(new GradientStop(System.Windows.Media.Color.FromArgb(0xFF, 0x25, 0x40, 0x61), 1));

        return new LinearGradientBrush(grArray, 0);
    }

    public static LinearGradientBrush BlueGradientReversed()
    {
        GradientStopCollection grArray = new GradientStopCollection();
        grArray.Add(new GradientStop(System.Windows.Media.Color.FromArgb(0xFF, 0x25, 0x40, 0x61), 0));
        grArray.Add(new GradientStop(System.Windows.Media.Color.FromArgb(0xFF, 0x55, 0x8E, 0xD5), 1));

        return new LinearGradientBrush(grArray, 0);
    }

    /// <summary>
    /// ChartRenderer uses this as the default fill for the left-side bars. Its brighter stop is at
    /// the left, the bar's outer end.
    /// </summary>
    public static LinearGradientBrush OrangeGradient()
    {
        GradientStopCollection grArray = new GradientStopCollection();
        grArray.Add(new GradientStop(System.Windows.Media.Color.FromArgb(0xFF, 0xFF, 0x8F, 0x26), 0));
        grArray.Add(new GradientStop(System.Windows.Media.Color.FromArgb(0xFF, 0xCB, 0x6C, 0x1D), 1));

        return new LinearGradientBrush(grArray, 0);
    }

    public static LinearGradientBrush OrangeGradientReversed()
    {
        GradientStopCollection grArray = new GradientStopCollection();
        grArray.Add(new GradientStop(System.Windows.Media.Color.FromArgb(0xFF, 0xCB, 0x6C, 0x1D), 0));
        grArray.Add(new GradientStop(System.Windows.Media.Color.FromArgb(0xFF, 0xFF, 0x8F, 0x26), 1));

        return new LinearGradientBrush(grArray, 0);
    }

    public static LinearGradientBrush PurpleGradient()
    {
        GradientStopCollection grArray = new GradientStopCollection();
        grArray.Add(new GradientStop(System.Windows.Media.Color.FromArgb(0xFF, 0x84, 0x62, 0xAE), 0));
        grArray.Add(new GradientStop(System.Windows.Media.Color.FromArgb(0xFF, 0x5E, 0x42, 0x80), 1));

        return new LinearGradientBrush(grArray, 0);
    }

    /// <summary>
    /// Like every method here, this builds a new stop collection on each call, so no brush shares
    /// stops with another.
    /// </summary>
    public static LinearGradientBrush PurpleGradientReversed()
    {
        GradientStopCollection grArray = new GradientStopCollection();
        grArray.Add(new GradientStop(System.Windows.Media.Color.FromArgb(0xFF, 0x5E, 0x42, 0x80), 0));
        grArray.Add(new GradientStop(System.Windows.Media.Color.FromArgb(0xFF, 0x84, 0x62, 0xAE), 1));

        return new LinearGradientBrush(grArray, 0);
    }
}
