/*
 * Turns a BarSeries into a WPF DrawingGroup that shows a horizontal bar chart. Each bar gets a row
 * with its label right-aligned on the left, a shaded bar scaled against MaxValue, and its value
 * printed after the bar. BuildChart is the entry point: it stores the series and scale, rounds the
 * values, then adds layers in a fixed order (background, stripes, axes, bars), so later layers
 * paint over earlier ones. The public layout fields are read while drawing, so they only take
 * effect if set before BuildChart. The build keeps its state in instance fields, so a builder
 * should run one build at a time.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Media;

internal sealed class BarChartDrawingBuilder
{
    /// <summary>
    /// Counts toward TotalWidth, but PlotAreaWidth subtracts it again, so it widens the picture and
    /// the horizontal axis without lengthening any bar.
    /// </summary>
    public double ExtraWidth;
    private BarSeries series;
    private DrawingGroup drawing;
    private double maxValueTextWidth;
    /// <summary>
    /// Length that a value equal to MaxValue fills. DrawBars sets it before any DrawBar call reads
    /// it.
    /// </summary>
    private double barAreaWidth;
    /// <summary>
    /// BuildChart overwrites this on every call, so a value assigned beforehand is not kept.
    /// </summary>
    public double MaxValue;
    /// <summary>
    /// Base length for arrow heads and small gaps; many positions below are multiples of it.
    /// </summary>
    public double Unit = 5.0;
    public double BottomPadding = 5.0;
    public double TopOffset = 80.0;
    public double FooterHeight = 20.0;
    public double AxisFontSize = 12.0;
    public Color StripeColor = Color.FromArgb(255, 238, 236, 225);
    public Color BackgroundColor = Colors.Transparent;
    public Color AxisColor = Color.FromArgb(255, 74, 126, 187);
    public Color GuideColor = Color.FromArgb(255, 74, 126, 187);
    public double PlotWidth = 350.0;
    public double RowHeight = 40.0;
    public double LabelWidth = 160.0;
    public double BarOffset = 30.0;
    public double ValueGap = 10.0;
    public double ValueFontSize = 13.0;
    public double LabelFontSize = 13.0;
    public Brush DangerBorderBrush = new SolidColorBrush(Colors.DarkRed);
    public Brush DangerFillBrush = GradientBrushes.RedGradientReversed();
    public Brush OkBorderBrush = new SolidColorBrush(Colors.DarkGreen);
    public Brush OkFillBrush = GradientBrushes.GreenGradientReversed();
    public Brush WarningBorderBrush = new SolidColorBrush(Colors.DarkOrange);
    public Brush WarningFillBrush = GradientBrushes.OrangeGradientReversed();

    public BarChartDrawingBuilder()
    {
    }

    /// <summary>
    /// With the defaults this is 160 + 5 + 350 + 0 = 515.
    /// </summary>
    private double TotalWidth()
    {
        return LabelWidth + Unit + PlotWidth + ExtraWidth;
    }

    private double TotalHeight()
    {
        // Needs series, so it only works during a build. With the defaults and 3 bars: 80 + 120 +
        // 20 + 5 + 5 = 230.
        return TopOffset + series.Count * RowHeight + FooterHeight + Unit + BottomPadding;
    }

    private double PlotAreaWidth()
    {
        // This reduces to PlotWidth + Unit / 2, the span right of the vertical axis, which is
        // 352.5 with the defaults.
        return TotalWidth() - LabelWidth - Unit / 2.0 - ExtraWidth;
    }

    private void DrawBackground()
    {
        GeometryDrawing background = new GeometryDrawing();
        // The rectangle covers the whole picture, so BackgroundColor fills all of it.
        background.Geometry = new RectangleGeometry(new Rect(0.0, 0.0, TotalWidth(), TotalHeight()));
        background.Brush = new SolidColorBrush(BackgroundColor);
        drawing.Children.Add(background);
    }

    private void DrawStripes()
    {
        GeometryGroup stripes = new GeometryGroup();
        double top = TopOffset;
        double width = TotalWidth();
        // A rectangle is made for every row, but only even rows are kept, so row 0 is shaded and
        // rows alternate with the background.
        for (int index = 0; index < series.Count; index++)
        {
            RectangleGeometry row = new RectangleGeometry();
            row.Rect = new Rect(0.0, top + index * RowHeight, width, RowHeight);
            if (index % 2 == 0)
                stripes.Children.Add(row);
        }
        GeometryDrawing stripesDrawing = new GeometryDrawing();
        stripesDrawing.Geometry = stripes;
        stripesDrawing.Brush = new SolidColorBrush(StripeColor);
        drawing.Children.Add(stripesDrawing);
    }

    private void DrawAxes()
    {
        // The vertical axis sits in the middle of the Unit-wide gap after the label column: 160 +
        // 2.5 = 162.5.
        double axisX = LabelWidth + Unit / 2.0;
        double axisY = TotalHeight() - BottomPadding;

        GeometryGroup lines = new GeometryGroup();
        // The vertical axis runs from the top edge to just below the horizontal axis; the next two
        // strokes form its arrow head at the top.
        LineGeometry line = new LineGeometry(new Point(axisX, 0.0), new Point(axisX, axisY + Unit));
        lines.Children.Add(line);
        line = new LineGeometry(new Point(axisX, 0.0), new Point(axisX - Unit, 2.0 * Unit));
        lines.Children.Add(line);
        line = new LineGeometry(new Point(axisX, 0.0), new Point(axisX + Unit, 2.0 * Unit));
        lines.Children.Add(line);
        // The horizontal axis starts left of the vertical one so the two cross, and it gets an
        // arrow head at the right edge.
        line = new LineGeometry(new Point(LabelWidth - Unit, axisY), new Point(TotalWidth(), axisY));
        lines.Children.Add(line);
        line = new LineGeometry(new Point(TotalWidth() - 2.0 * Unit, axisY - Unit), new Point(TotalWidth(), axisY));
        lines.Children.Add(line);
        line = new LineGeometry(new Point(TotalWidth() - 2.0 * Unit, axisY + Unit), new Point(TotalWidth(), axisY));
        lines.Children.Add(line);

        GeometryDrawing part = new GeometryDrawing();
        part.Geometry = lines;
        part.Pen = new Pen(new SolidColorBrush(AxisColor), 1.2);
        drawing.Children.Add(part);

        GeometryGroup labels = new GeometryGroup();
        // RightToLeft flow makes the text run leftwards from its origin, so the caption ends three
        // Units before the right edge, just below the axis.
        FormattedText text = new FormattedText(series.RightLabel, CultureInfo.InvariantCulture, FlowDirection.RightToLeft, new Typeface(StringDecoder.LookupString(848286799)), AxisFontSize, Brushes.Black);
        Geometry textGeometry = text.BuildGeometry(new Point(TotalWidth() - 3.0 * Unit, TotalHeight() - BottomPadding));
        labels.Children.Add(textGeometry);

        text = new FormattedText(series.LeftLabel, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(StringDecoder.LookupString(848286799)), AxisFontSize, Brushes.Black);
        // Shifting the origin by the text's height and width before the -90 degree turn around it
        // places the rotated caption with its top at 3 * Unit (15) and its right edge one Unit
        // left of the axis (157.5).
        double labelX = axisX - Unit - text.Height;
        double labelY = 3.0 * Unit + text.Width;
        textGeometry = text.BuildGeometry(new Point(labelX, labelY));
        RotateTransform rotation = new RotateTransform(-90.0);
        rotation.CenterX = labelX;
        rotation.CenterY = labelY;
        // Combining with an empty geometry bakes the rotation into the outline itself.
        textGeometry = Geometry.Combine(Geometry.Empty, textGeometry, GeometryCombineMode.Union, rotation);
        labels.Children.Add(textGeometry);

        part = new GeometryDrawing();
        part.Geometry = labels;
        part.Brush = Brushes.Black;
        drawing.Children.Add(part);

        // A dashed guide marks where bars start, at axisX + BarOffset (192.5), and reaches below
        // the horizontal axis.
        line = new LineGeometry(new Point(axisX + BarOffset, 0.0), new Point(axisX + BarOffset, axisY + 2.0 * Unit + BottomPadding / 2.0));
        part = new GeometryDrawing();
        part.Geometry = line;
        part.Pen = new Pen(new SolidColorBrush(GuideColor), 1.0);
        // Dash lengths scale with pen thickness, here 1: 12 on, 8 off, 8 on, 8 off.
        double[] dashes = new double[] { 12.0, 8.0, 8.0, 8.0 };
        part.Pen.DashStyle = new DashStyle(dashes, 0.0);
        drawing.Children.Add(part);
    }

    private void DrawBar(int index, Bar bar)
    {
        double top = TopOffset + index * RowHeight;
        double axisX = LabelWidth + Unit / 2.0;

        FormattedText text = new FormattedText(bar.Label, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(StringDecoder.LookupString(848286799)), LabelFontSize, Brushes.Black);
        text.MaxLineCount = 2;
        // The label wraps to at most two lines and ends at 5 + 150 = 155; it is centred vertically
        // using the measured height.
        text.MaxTextWidth = LabelWidth - 10.0;
        text.MaxTextHeight = RowHeight;
        text.TextAlignment = TextAlignment.Right;
        Geometry textGeometry = text.BuildGeometry(new Point(5.0, top + (RowHeight - text.Height) / 2.0));
        GeometryDrawing part = new GeometryDrawing(Brushes.Black, null, textGeometry);
        drawing.Children.Add(part);

        // MaxValue is never 0 because BuildChart turns 0 into 1. Values above MaxValue draw past
        // the bar area, and a negative value draws no bar, as the scale starts at zero.
        double barLength = barAreaWidth * (System.Math.Max(bar.Value, 0.0) / MaxValue);
        text = new FormattedText(bar.Value.ToString(), CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(StringDecoder.LookupString(848286799)), ValueFontSize, Brushes.Black);
        textGeometry = text.BuildGeometry(new Point(axisX + BarOffset + barLength + ValueGap, top + (RowHeight - text.Height) / 2.0));
        part = new GeometryDrawing(Brushes.Black, null, textGeometry);
        drawing.Children.Add(part);

        // The translucent shadow goes into the group first, offset 2 right and 2 down, so the bar
        // covers all of it except that edge.
        Brush shadowBrush = new SolidColorBrush(Color.FromArgb(70, 0, 0, 0));
        DrawingGroup barGroup = new DrawingGroup();
        // Bars fill the middle three fifths of the row: with RowHeight 40, from top + 8 to top +
        // 32.
        RectangleGeometry rect = new RectangleGeometry(new Rect(axisX + BarOffset + 2.0, top + RowHeight / 5.0 + 2.0, barLength, 3.0 * RowHeight / 5.0));
        part = new GeometryDrawing(shadowBrush, null, rect);
        barGroup.Children.Add(part);

        rect = new RectangleGeometry(new Rect(axisX + BarOffset, top + RowHeight / 5.0, barLength, 3.0 * RowHeight / 5.0));
        if (bar.Kind == Bar.BarStyle.Danger)
            part = new GeometryDrawing(DangerFillBrush, new Pen(DangerBorderBrush, 1.0), rect);
        else if (bar.Kind == Bar.BarStyle.Ok)
            part = new GeometryDrawing(OkFillBrush, new Pen(OkBorderBrush, 1.0), rect);
        else if (bar.Kind == Bar.BarStyle.Warning)
            part = new GeometryDrawing(WarningFillBrush, new Pen(WarningBorderBrush, 1.0), rect);
        barGroup.Children.Add(part);
        drawing.Children.Add(barGroup);
    }

    private void DrawBars()
    {
        // This reset keeps a width measured for an earlier series from carrying over.
        maxValueTextWidth = 0.0;
        for (int index = 0; index < series.Count; index++)
        {
            // The widest value label is measured first so the bar area can leave room for the text
            // after the longest bar.
            FormattedText text = new FormattedText(series[index].Value.ToString(), CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(StringDecoder.LookupString(848286799)), ValueFontSize, Brushes.Black);
            if (maxValueTextWidth < text.Width)
                maxValueTextWidth = text.Width;
        }
        // Example: 352.5 - 60 - 30 - 10 = 252.5 when the widest text is 30 wide. The second
        // BarOffset stays free as a right margin.
        barAreaWidth = PlotAreaWidth() - BarOffset * 2.0 - maxValueTextWidth - ValueGap;
        for (int index = 0; index < series.Count; index++)
            DrawBar(index, series[index]);
    }

    public DrawingGroup BuildChart(BarSeries series, double maxValue)
    {
        // BarSeries.GetMaxValue returns 0 for an empty series or one without positive values.
        if (maxValue == 0.0)
            maxValue = 1.0;
        MaxValue = maxValue;
        this.series = series;
        // This rounds the caller's bars in place, so the change outlasts the call. Rounding before
        // drawing makes the printed values and the measured widths use the same numbers.
        series.RoundValues(2);
        // A new group on each call keeps earlier charts out of the result.
        drawing = new DrawingGroup();
        DrawBackground();
        DrawStripes();
        DrawAxes();
        DrawBars();
        return drawing;
    }
}
