/*
 * Builds a WPF drawing of a two-sided horizontal bar chart. Each data point gets one row with a
 * category label, a first-series bar growing left from a shared center line and a second-series
 * bar growing right, each with its value printed beside it. Render stores the series, then adds
 * layers to one DrawingGroup in a fixed order: background, row stripes, axes with legend and
 * dashed center line, and finally the bars. The layout helpers derive every coordinate from the
 * public size fields. drawAllBars measures all value texts and sets the scale fields before
 * drawBars runs for each row, so those fields must be computed first.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


public sealed class ChartRenderer
{
    /// <summary>
    /// Widens the picture and extends the horizontal axis to the right, but calculateBarAreaWidth
    /// subtracts it again, so bar lengths and the center line stay where they are.
    /// </summary>
    public double ExtraWidth;
    /// <summary>
    /// These five fields hold the state of the latest Render call; drawAllBars fills the last three
    /// before drawBars reads them.
    /// </summary>
    private PointSeries Data;
    private DrawingGroup drawingGroup;
    private double DataMaxValueTextWidth;
    private double BarHorzScale;
    private double DataMaxValue;

    /// <summary>
    /// TickSize is also the layout unit: arrowheads are 2 * TickSize long, and the legend sits 3 *
    /// TickSize below the horizontal axis.
    /// </summary>
    public double TickSize = 5;
    public double FooterHeight = 40;
    public double HeaderHeight = 80;
    public double BottomPadding = 20;
    public double AxisFontSize = 12;
    public Color StripeColor = Color.FromArgb(0xFF, 238, 236, 225);
    public Color BackgroundColor = Colors.Transparent;
    public Color AxisColor = Color.FromArgb(0xFF, 74, 126, 187);
    public Color GuideColor = Color.FromArgb(0xFF, 74, 126, 187);

    public double PlotWidth = 350;
    public double RowHeight = 40;
    public double LabelAreaWidth = 160;
    public double ColumnPadding = 30;
    public double BarLabelGap = 10;
    public double ValueFontSize = 13;
    public double CategoryFontSize = 13;

    /// <summary>
    /// The first series is drawn on the left of the center line and the second on the right.
    /// </summary>
    public Brush FirstOutlineBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0xF6, 0x92, 0x40));

    public Brush FirstFillBrush = GradientBrushes.OrangeGradient();

    public Brush SecondOutlineBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x98, 0xB9, 0x54));

    public Brush SecondFillBrush = GradientBrushes.GreenGradientReversed();

    /// <summary>
    /// Each call builds a new DrawingGroup, so a group returned earlier is not changed by a later
    /// call.
    /// </summary>
    public DrawingGroup Render(PointSeries lData)
    {
        this.Data = lData;
        // RoundValues runs on the caller's series before any text is measured, so whatever it
        // changes is what gets printed and scaled.
        lData.RoundValues(2);
        this.drawingGroup = new DrawingGroup();

        // Children render in insertion order, so each later step paints over the earlier ones.
        this.drawBackGround();

        this.drawBackGroundLine();

        this.drawAxes();

        this.drawAllBars();

        return this.drawingGroup;
    }

    /// <summary>
    /// With the defaults this is 160 + 5 + 350 = 515, plus ExtraWidth.
    /// </summary>
    double calculatePictureWidth() 
    {
        return LabelAreaWidth + TickSize + PlotWidth + this.ExtraWidth;
    }

    /// <summary>
    /// With 3 rows and the defaults this is 80 + 120 + 20 + 5 + 40 = 265.
    /// </summary>
    double calculatePictureHeight()
    {
        return HeaderHeight + this.Data.Count * RowHeight + BottomPadding + TickSize + FooterHeight;
    }

    double calculateBarAreaWidth()
    {
        // The bar area starts at the vertical axis (x = 160 + 2.5 = 162.5) and is 352.5 wide with
        // the defaults, regardless of ExtraWidth.
        return this.calculatePictureWidth() - LabelAreaWidth - TickSize / 2 - this.ExtraWidth;
    }

    private void drawBackGround()
    {
        GeometryDrawing geoDrBase = new GeometryDrawing();

        RectangleGeometry baseRect = new RectangleGeometry();
        baseRect.Rect = new Rect(0.0, 0.0, this.calculatePictureWidth(), this.calculatePictureHeight());
        geoDrBase.Geometry = baseRect;
        geoDrBase.Brush = new SolidColorBrush(BackgroundColor);
        this.drawingGroup.Children.Add(geoDrBase);
    }

    private void drawBackGroundLine()
    {
        GeometryGroup geoGr = new GeometryGroup();

        double y = HeaderHeight;
        double barW = this.calculatePictureWidth();

        int i;
        RectangleGeometry baseRect;
        // Only even rows (0, 2, 4, ...) are added, so stripes alternate with uncovered rows that
        // show the background. With no rows the group stays empty.
        for (i = 0; i < this.Data.Count; i++)
        {                
            baseRect = new RectangleGeometry();
            baseRect.Rect = new Rect(0.0, y + i * RowHeight, barW, RowHeight);
            if (i % 2 == 0)
            {
                geoGr.Children.Add(baseRect);
            }
        }           
        GeometryDrawing geoDr = new GeometryDrawing();
        geoDr.Geometry = geoGr;
        geoDr.Brush = new SolidColorBrush(StripeColor);
        this.drawingGroup.Children.Add(geoDr);
    }

    private void drawAxes()
    {
        // With 3 rows, lineY = 265 - 40 = 225, which is the bottom of the last row (200) plus
        // BottomPadding and TickSize.
        double lineX = LabelAreaWidth + TickSize / 2;
        double lineY = this.calculatePictureHeight() - FooterHeight;

        GeometryGroup geoGr = new GeometryGroup();
        // The vertical axis runs from the top of the picture to TickSize below the horizontal
        // axis. The next two lines form an arrowhead at its top.
        LineGeometry geoLine = new LineGeometry(new Point(lineX, 0.0), new Point(lineX, lineY + TickSize));
        geoGr.Children.Add(geoLine);
        geoLine = new LineGeometry(new Point(lineX, 0.0), new Point(lineX - TickSize, 2 * TickSize));
        geoGr.Children.Add(geoLine);
        geoLine = new LineGeometry(new Point(lineX, 0.0), new Point(lineX + TickSize, 2 * TickSize));
        geoGr.Children.Add(geoLine);

        // The horizontal axis starts TickSize left of the label area's edge and ends at the right
        // edge of the picture, where it gets its own arrowhead.
        geoLine = new LineGeometry(new Point(LabelAreaWidth - TickSize, lineY), new Point(this.calculatePictureWidth(), lineY));
        geoGr.Children.Add(geoLine);
        geoLine = new LineGeometry(new Point(this.calculatePictureWidth() - 2 * TickSize, lineY - TickSize), new Point(this.calculatePictureWidth(), lineY));
        geoGr.Children.Add(geoLine);
        geoLine = new LineGeometry(new Point(this.calculatePictureWidth() - 2 * TickSize, lineY + TickSize), new Point(this.calculatePictureWidth(), lineY));
        geoGr.Children.Add(geoLine);

        GeometryDrawing geoDr = new GeometryDrawing();
        geoDr.Geometry = geoGr;
        geoDr.Pen = new Pen(new SolidColorBrush(this.AxisColor), 1.2);
        this.drawingGroup.Children.Add(geoDr);

        geoGr = new GeometryGroup();
        
        // With right-to-left flow the text extends leftward from its origin, so the label ends 3 *
        // TickSize before the arrow tip.
        FormattedText ftA1 = new FormattedText(
            this.Data.FirstLabel,
            System.Globalization.CultureInfo.InvariantCulture,
            FlowDirection.RightToLeft,
            new Typeface("MS Gothic"),
            AxisFontSize,
            Brushes.Black);
        Geometry geoFTA1 = ftA1.BuildGeometry(new Point(this.calculatePictureWidth() - 3 * TickSize, this.calculatePictureHeight() - FooterHeight));
        geoGr.Children.Add(geoFTA1);

        FormattedText ftB1 = new FormattedText(
            this.Data.SecondLabel,
            System.Globalization.CultureInfo.InvariantCulture, 
            FlowDirection.LeftToRight,
            new Typeface("MS Gothic"),
            AxisFontSize,
            Brushes.Black);
        // The text is laid out horizontally at this point, then rotated -90 degrees around the
        // same point. It then reads upward, its top ends 3 * TickSize from the picture top, and
        // its right edge stops TickSize left of the axis.
        Geometry geoFTB1 = ftB1.BuildGeometry(new Point(lineX - TickSize - ftB1.Height, 3 * TickSize + ftB1.Width));

        RotateTransform transRotateTextB = new RotateTransform(-90);
        transRotateTextB.CenterX = lineX - TickSize - ftB1.Height;
        transRotateTextB.CenterY = 3 * TickSize + ftB1.Width;
        // Combining with Geometry.Empty applies the rotation to the text geometry itself before it
        // joins the group.
        geoFTB1 = Geometry.Combine(
            Geometry.Empty,
            geoFTB1, 
            GeometryCombineMode.Union, 
            transRotateTextB);
        geoGr.Children.Add(geoFTB1);

        geoDr = new GeometryDrawing();
        geoDr.Geometry = geoGr;
        geoDr.Brush = Brushes.Black;
        this.drawingGroup.Children.Add(geoDr);

        geoGr = new GeometryGroup();
        // This is the same x as zeroX in drawBars, so the legend arrows start at the center line
        // the bars grow from.
        double centerLegendX = lineX + this.calculateBarAreaWidth() / 2;
        
        // The left arrow points away from the center for a quarter of the bar area (88.125 with
        // the defaults). Its head is drawn from 2 * TickSize back toward the tip.
        geoLine = new LineGeometry(new Point(centerLegendX, lineY + 3 * TickSize), new Point(centerLegendX - this.calculateBarAreaWidth() / 4, lineY + 3 * TickSize));
        geoGr.Children.Add(geoLine);
        geoLine = new LineGeometry(new Point(centerLegendX - this.calculateBarAreaWidth() / 4 + 2 * TickSize, lineY + 3 * TickSize - TickSize), new Point(centerLegendX - this.calculateBarAreaWidth() / 4, lineY + 3 * TickSize));
        geoGr.Children.Add(geoLine);
        geoLine = new LineGeometry(new Point(centerLegendX - this.calculateBarAreaWidth() / 4 + 2 * TickSize, lineY + 3 * TickSize + TickSize), new Point(centerLegendX - this.calculateBarAreaWidth() / 4, lineY + 3 * TickSize));
        geoGr.Children.Add(geoLine);

        // The right arrow mirrors the left one, pointing toward the second-series side.
        geoLine = new LineGeometry(new Point(centerLegendX, lineY + 3 * TickSize), new Point(centerLegendX + this.calculateBarAreaWidth() / 4, lineY + 3 * TickSize));
        geoGr.Children.Add(geoLine);
        geoLine = new LineGeometry(new Point(centerLegendX + this.calculateBarAreaWidth() / 4 - 2 * TickSize, lineY + 3 * TickSize - TickSize), new Point(centerLegendX + this.calculateBarAreaWidth() / 4, lineY + 3 * TickSize));
        geoGr.Children.Add(geoLine);
        geoLine = new LineGeometry(new Point(centerLegendX + this.calculateBarAreaWidth() / 4 - 2 * TickSize, lineY + 3 * TickSize + TickSize), new Point(centerLegendX + this.calculateBarAreaWidth() / 4, lineY + 3 * TickSize));
        geoGr.Children.Add(geoLine);

        geoDr = new GeometryDrawing();
        geoDr.Geometry = geoGr;
        geoDr.Pen = new Pen(new SolidColorBrush(this.AxisColor), 1.2);
        this.drawingGroup.Children.Add(geoDr);

        geoGr = new GeometryGroup();
        // Two legend captions sit 20 units on either side of the center. The left one uses
        // right-to-left flow so that it ends at centerLegendX - 20.
        FormattedText ftA = new FormattedText(
            StringDecoder.LookupString(848286807),
            System.Globalization.CultureInfo.InvariantCulture, 
            FlowDirection.LeftToRight,
            new Typeface("MS Gothic"),
            AxisFontSize,
            Brushes.Black);
        Geometry geoFTA = ftA.BuildGeometry(new Point(centerLegendX + 20, lineY + 3 * TickSize + TickSize));
        geoGr.Children.Add(geoFTA);

        ftA = new FormattedText(
            StringDecoder.LookupString(848286770),
            System.Globalization.CultureInfo.InvariantCulture, 
            FlowDirection.RightToLeft,
            new Typeface("MS Gothic"),
            AxisFontSize,
            Brushes.Black);
        geoFTA = ftA.BuildGeometry(new Point(centerLegendX - 20, lineY + 3 * TickSize + TickSize));
        geoGr.Children.Add(geoFTA);

        geoDr = new GeometryDrawing();
        geoDr.Geometry = geoGr;
        geoDr.Brush = Brushes.Black;
        this.drawingGroup.Children.Add(geoDr);
        
        // The dashed center line runs from the top of the picture to FooterHeight / 2 + 2 *
        // TickSize below the axis, past the legend arrows.
        geoLine = new LineGeometry(new Point(lineX + this.calculateBarAreaWidth() / 2, 0), new Point(lineX + this.calculateBarAreaWidth() / 2, lineY + 2 * TickSize + FooterHeight / 2));

        geoDr = new GeometryDrawing();
        geoDr.Geometry = geoLine;
        geoDr.Pen = new Pen(new SolidColorBrush(this.GuideColor), 1);
        // Dash lengths scale with pen thickness. At thickness 1 this repeats a 12-unit dash, an
        // 8-unit gap, an 8-unit dash and an 8-unit gap.
        DoubleCollection dashes = new DoubleCollection(new double[]{12.0, 8.0, 8.0, 8.0});
        geoDr.Pen.DashStyle = new DashStyle(dashes, 0.0);
        this.drawingGroup.Children.Add(geoDr);            
    }
    
    private void drawAllBars() { 
        
        this.DataMaxValue = this.Data.GetMaxValue();
        this.DataMaxValueTextWidth = 0;

        // The texts measured here use the same strings, font and size as drawBars prints, so the
        // reserved width fits every printed value on either side.
        for (int i = 0; i < this.Data.Count; i++)
        {
            FormattedText ftA = new FormattedText(
                this.Data[i].FirstValue.ToString(),
                System.Globalization.CultureInfo.InvariantCulture,
                FlowDirection.LeftToRight,
                new Typeface("MS Gothic"),
                ValueFontSize,
                Brushes.Black);

            // Within one call DataMaxValueTextWidth only grows, across both value columns.
            if (this.DataMaxValueTextWidth < ftA.Width)
            {                    
                this.DataMaxValueTextWidth = ftA.Width ;
            }

            FormattedText ftB = new FormattedText(
                this.Data[i].SecondValue.ToString(),
                System.Globalization.CultureInfo.InvariantCulture,
                FlowDirection.LeftToRight,
                new Typeface("MS Gothic"),
                ValueFontSize,
                Brushes.Black);

            if (this.DataMaxValueTextWidth < ftB.Width)
            {
                this.DataMaxValueTextWidth = ftB.Width ;
            }
        }
        
        // Half of the bar area, minus padding, value text and gaps on each side, is the longest
        // bar length. With the defaults and a widest value of 30, this is (352.5 - 60 - 60 - 20)
        // / 2 = 106.25, whatever ExtraWidth is.
        this.BarHorzScale = (this.calculateBarAreaWidth() -
                             ColumnPadding * 2 - this.DataMaxValueTextWidth * 2 - BarLabelGap * 2) / 2;

        // Rows are drawn only after BarHorzScale and DataMaxValue are set, because every row's bar
        // width depends on them.
        for (int i = 0; i < this.Data.Count; ++i)
        {
            this.drawBars(i, this.Data[i]);
        }
    }

    private void drawBars(int numberBar, DataPoint data)
    {
        // Row i spans from HeaderHeight + i * RowHeight, e.g. 80, 120 and 160 for the first three
        // rows, matching the stripes.
        double rowTop = HeaderHeight + numberBar * RowHeight;
        double lineX = LabelAreaWidth + TickSize / 2;
        // With the defaults zeroX is 162.5 + 176.25 = 338.75.
        double zeroX = lineX + this.calculateBarAreaWidth() / 2;

        FormattedText ftTitle = new FormattedText(
            data.Label,
            System.Globalization.CultureInfo.InvariantCulture,
            FlowDirection.LeftToRight,
            new Typeface("MS Gothic"), 
            CategoryFontSize,
            Brushes.Black);
        // The label wraps to at most two lines within 150 units and is right-aligned. Starting at
        // x = 5, its right edge is at 155, where the horizontal axis begins.
        ftTitle.MaxLineCount = 2;
        ftTitle.MaxTextWidth = LabelAreaWidth - 10;
        ftTitle.MaxTextHeight = RowHeight;
        ftTitle.TextAlignment = TextAlignment.Right;
        // The top offset centers the measured text block vertically within the row.
        Geometry geoBarTitle = ftTitle.BuildGeometry(new Point(5, rowTop + (RowHeight - ftTitle.Height) / 2));
        GeometryDrawing geoDr = new GeometryDrawing(Brushes.Black, null, geoBarTitle);
        this.drawingGroup.Children.Add(geoDr);

        // A value equal to DataMaxValue gets the full BarHorzScale. With a scale of 106.25 and a
        // maximum of 30, a value of 15 gives 53.125.
        double graph1Width = 
            this.BarHorzScale * (data.FirstValue / this.DataMaxValue);
        double graph2Width =
            this.BarHorzScale * (data.SecondValue / this.DataMaxValue);

        FormattedText ftDataValueA = new FormattedText(
            data.FirstValue.ToString(),
            System.Globalization.CultureInfo.InvariantCulture,
            FlowDirection.LeftToRight,
            new Typeface("MS Gothic"),
            ValueFontSize,
            Brushes.Black);
        // The right edge of the first value's text lands BarLabelGap left of the bar's outer end.
        Geometry geoDataValueA =
            ftDataValueA.BuildGeometry(new Point(
                zeroX - graph1Width - this.BarLabelGap - ftDataValueA.Width,
                rowTop + (RowHeight - ftDataValueA.Height) / 2));
        geoDr = new GeometryDrawing(Brushes.Black, null, geoDataValueA);
        this.drawingGroup.Children.Add(geoDr);

        FormattedText ftDataValueB = new FormattedText(
            data.SecondValue.ToString(),
            System.Globalization.CultureInfo.InvariantCulture,
            FlowDirection.LeftToRight,
            new Typeface("MS Gothic"),
            ValueFontSize,
            Brushes.Black);
        // The second value starts BarLabelGap right of the bar's outer end, mirroring the first
        // side.
        Geometry geoDataValueB =
            ftDataValueB.BuildGeometry(new Point(
                zeroX + graph2Width + this.BarLabelGap,
                rowTop + (RowHeight - ftDataValueB.Height) / 2));
        geoDr = new GeometryDrawing(Brushes.Black, null, geoDataValueB);
        this.drawingGroup.Children.Add(geoDr);

        // This translucent black is drawn under each bar, offset by 2 to the right and down, so
        // only a 2-unit edge shows below and beside the bar.
        Brush Shadow = new SolidColorBrush(Color.FromArgb(0x46, 0x00, 0x00, 0x00));
        DrawingGroup dgG = new DrawingGroup();

        // Each bar fills the middle three fifths of its row: 8 units from the row top and 24 tall
        // with the default RowHeight.
        RectangleGeometry BarRect1 = new RectangleGeometry(
            new Rect(zeroX - graph1Width + 2, 
                     rowTop + RowHeight / 5 + 2, 
                     graph1Width, 
                     3 * RowHeight / 5));
        geoDr = new GeometryDrawing(Shadow, null, BarRect1);
        dgG.Children.Add(geoDr);

        BarRect1 = new RectangleGeometry(
            new Rect(zeroX - graph1Width,
                     rowTop + RowHeight / 5,
                     graph1Width,
                     3 * RowHeight / 5));
        geoDr = new GeometryDrawing(this.FirstFillBrush, new Pen(this.FirstOutlineBrush, 1), BarRect1);
        dgG.Children.Add(geoDr);
        
        BarRect1 = new RectangleGeometry(
            new Rect(zeroX + 2, 
                     rowTop + RowHeight / 5 + 2, 
                     graph2Width, 
                     3 * RowHeight / 5));
        geoDr = new GeometryDrawing(Shadow, null, BarRect1);
        dgG.Children.Add(geoDr);

        BarRect1 = new RectangleGeometry(
            new Rect(zeroX, 
                     rowTop + RowHeight / 5, 
                     graph2Width, 
                     3 * RowHeight / 5));
        geoDr = new GeometryDrawing(this.SecondFillBrush, new Pen(this.SecondOutlineBrush, 1), BarRect1);
        dgG.Children.Add(geoDr);

        // Shadows and bars for one row are grouped, and the group is added after that row's texts.
        this.drawingGroup.Children.Add(dgG);           
    }
}
