/*
 * Renders a two-sided horizontal bar chart into a WPF DrawingGroup. Each row gets a wrapped label
 * on the left, an incoming bar growing leftwards from a shared centre line, and an outgoing bar
 * growing rightwards, with each number printed beyond its bar's end. InOutFlowGraph holds layout
 * and colour settings as public fields. Generate stores the row list and rounds its values, then
 * paints the background, alternating row stripes, axes with legend and finally the rows, so each
 * later layer covers the earlier ones. The data and result fields, plus the scale fields set in
 * DrawRaws, are shared by all drawing methods and only hold meaningful values during a Generate
 * call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WpfResultsViewModel
{
    /// <summary>
    /// Layout is in device-independent units. With default fields the chart is 515 wide and, for
    /// three rows, 80 + 3*40 + 20 + 5 + 40 = 265 high. The public fields are read during Generate,
    /// so they must be changed before calling it.
    /// </summary>
    public class InOutFlowGraph
    {
        public double axisWidth = 5;            //ширина оси
        public double axisXadditionalHeight = 40;   //большой ноль по вертикались начинается снизу
        public double axisYadditionalHeightTop = 80;   //большой ноль по горизонтали начинается сверху
        public double axisYadditionalHeightBottom = 20;   //большой ноль по горизонтали начинается сверху
        /// <summary>
        /// This field has no initializer, so it starts at 0. It widens the canvas, but
        /// GetDataLength subtracts it back out, so it adds empty space on the right rather than
        /// widening the data area.
        /// </summary>
        public double axisXadditionalWidth;         //размер данных и сторон увеличивается начинается со смещением по оси X
        public double axisFontSize = 12;
        /// <summary>
        /// Fill of the highlight stripes drawn behind rows 0, 2, 4 and so on.
        /// </summary>
        public Color nechetRowHiglight = Color.FromArgb(255, 238, 236, 225);
        public Color Background = Colors.Transparent;
        public Color axisColor = Color.FromArgb(255, 74, 126, 187);
        public Color dashLineColor = Color.FromArgb(255, 74, 126, 187);

        public double graphDataWidth = 350;                 //длина графика только полосок без заголовков
        public double rowHeight = 40;                       //размер одного відрізка
        public double rowTextWidth = 160;                    //размер текста строчки от начала графика

        public double dataLeftRightOffcet = 30;            //отступ левой и правой полоски от осей графика
        public double dataValueOffcet = 10;                 //отступ текста от цифр полоски

        public double dataValueFontSize = 13;               //размер цифр на полоске
        public double rowTextFontSize = 13;

        public Brush dataBarInStroke = new SolidColorBrush(Color.FromArgb(255, 246, 146, 64));
        /// <summary>
        /// Each gcLinearGradientBrush getter builds a new brush, so every InOutFlowGraph gets its
        /// own instances of these fills.
        /// </summary>
        public Brush dataBarInBrush = gcLinearGradientBrush.orangeLeftToRight;


        public Brush dataBarOutStroke = new SolidColorBrush(Color.FromArgb(255, 152, 185, 84));
        public Brush dataBarOutBrush = gcLinearGradientBrush.greenRightToLeft;

        /// <summary>
        /// Set by Generate. GetHeight and every drawing method read it, so none of them may run
        /// before Generate assigns it.
        /// </summary>
        InOutFlowGraphData data;
        /// <summary>
        /// Total canvas width: label column, axis strip, data area and the extra right margin, 160
        /// + 5 + 350 + 0 = 515 by default.
        /// </summary>
        private double GetWidth()
        {
            return rowTextWidth + axisWidth + graphDataWidth + axisXadditionalWidth;
        }
        /// <summary>
        /// Stacks the top margin, one rowHeight per row, the bottom margin, the axis and the strip
        /// below the axis that holds the legend. An empty list still gives 80 + 20 + 5 + 40 = 145.
        /// </summary>
        private double GetHeight()
        {
            return axisYadditionalHeightTop + data.Count * rowHeight + axisYadditionalHeightBottom + axisWidth + axisXadditionalHeight;
        }
        /// <summary>
        /// Width to the right of the vertical axis line's centre, which reduces to graphDataWidth +
        /// axisWidth / 2, 352.5 by default. Its midpoint is the centre line both bars grow from.
        /// </summary>
        private double GetDataLength()
        {
            return GetWidth() - rowTextWidth - axisWidth/2 - axisXadditionalWidth;
        }



        /// <summary>
        /// A fresh group is created per Generate and each Fill or Draw method appends children to
        /// it. WPF paints children in order, so earlier ones end up underneath.
        /// </summary>
        DrawingGroup result;
        /// <summary>
        /// Covers the whole canvas with Background so the drawing has a fixed extent even where
        /// nothing else is painted.
        /// </summary>
        private void FillBackGround()
        {
            GeometryDrawing rectDrawing = new GeometryDrawing();
            RectangleGeometry rect = new RectangleGeometry();
            rect.Rect = new Rect(0, 0, GetWidth(), GetHeight());
            rectDrawing.Geometry = rect;
            rectDrawing.Brush = new SolidColorBrush(Background);
            result.Children.Add(rectDrawing);
        }

        /// <summary>
        /// All stripes are merged into one GeometryGroup under a single GeometryDrawing with one
        /// shared fill. Row i spans y from axisYadditionalHeightTop + i*rowHeight, so with defaults
        /// row 2 covers 160 to 200. Only even i are kept, so the first, third and fifth rows are
        /// striped.
        /// </summary>
        private void FillRowBackGround()
        {
            GeometryGroup geometry = new GeometryGroup();
            double rowStartHeightOffcet = axisYadditionalHeightTop;
            double rectWidth = GetWidth();
            for (int i = 0; i < data.Count; i++)
            {
                RectangleGeometry rect = new RectangleGeometry();
                rect.Rect = new Rect(0, rowStartHeightOffcet + i * rowHeight, rectWidth, rowHeight);
                if (i % 2 == 0)
                {
                    geometry.Children.Add(rect);
                }
            }
            GeometryDrawing rectDrawing = new GeometryDrawing();
            rectDrawing.Geometry = geometry;
            rectDrawing.Brush = new SolidColorBrush(nechetRowHiglight);
            result.Children.Add(rectDrawing);
        }

        /// <summary>
        /// Draws the axes with arrowheads, their captions, the in/out legend under the horizontal
        /// axis and the dashed centre line. axisBodyLeftOffcet centres the vertical axis in its
        /// axisWidth strip (162.5 by default), and axisBodyDownOffcet puts the horizontal axis
        /// axisXadditionalHeight above the bottom edge.
        /// </summary>
        private void DrawAxis()
        {
            double axisBodyLeftOffcet = rowTextWidth + axisWidth / 2;
            double axisBodyDownOffcet = GetHeight() - axisXadditionalHeight;
            GeometryGroup geometry = new GeometryGroup();

            //ось вертикальная
            LineGeometry line = new LineGeometry(new Point(axisBodyLeftOffcet, 0), new Point(axisBodyLeftOffcet, axisBodyDownOffcet + axisWidth));
            // The vertical axis runs from the top edge to axisWidth below the horizontal axis, so
            // the two cross. The next two lines form its arrowhead, each running from the tip to
            // axisWidth aside and 2*axisWidth down.
            geometry.Children.Add(line);

            line = new LineGeometry(new Point(axisBodyLeftOffcet, 0), new Point(axisBodyLeftOffcet - axisWidth, 2 * axisWidth));
            geometry.Children.Add(line);

            line = new LineGeometry(new Point(axisBodyLeftOffcet, 0), new Point(axisBodyLeftOffcet + axisWidth, 2 * axisWidth));
            geometry.Children.Add(line);

            //ось горизонтальная
            line = new LineGeometry(new Point(rowTextWidth - axisWidth, axisBodyDownOffcet), new Point(GetWidth(), axisBodyDownOffcet));
            // The horizontal axis starts axisWidth left of the label column's edge and ends at the
            // right edge, where the next two lines add an arrowhead pointing right.
            geometry.Children.Add(line);
            line = new LineGeometry(new Point(GetWidth() - 2 * axisWidth, axisBodyDownOffcet - axisWidth), new Point(GetWidth(), axisBodyDownOffcet));
            geometry.Children.Add(line);
            line = new LineGeometry(new Point(GetWidth() - 2 * axisWidth, axisBodyDownOffcet + axisWidth), new Point(GetWidth(), axisBodyDownOffcet));
            geometry.Children.Add(line);

            GeometryDrawing axisDrawing = new GeometryDrawing();
            axisDrawing.Geometry = geometry;
            axisDrawing.Pen = new Pen(new SolidColorBrush(axisColor), 1.2);
            result.Children.Add(axisDrawing);


            //шкала
            geometry = new GeometryGroup();
            // The X caption is laid out right to left from a point 3*axisWidth left of the right
            // edge, with its top on the horizontal axis, so it sits under the arrowhead.
            FormattedText stringX = new FormattedText(data.axisXtext, CultureInfo.InvariantCulture, FlowDirection.RightToLeft, new Typeface("Calibri"), axisFontSize, Brushes.Black);
            Geometry geometryX = stringX.BuildGeometry(new Point(GetWidth() - 3 * axisWidth, GetHeight() - axisXadditionalHeight));
            geometry.Children.Add(geometryX);
            FormattedText stringY = new FormattedText(data.axisYtext, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface("Calibri"), axisFontSize, Brushes.Black);
            // The Y caption is built unrotated with its origin at (axisBodyLeftOffcet - axisWidth
            // - height, 3*axisWidth + width), then turned -90 degrees about that origin. Its
            // length then runs upward and ends 3*axisWidth below the top, and its line height runs
            // rightward, ending axisWidth left of the axis.
            geometryX = stringY.BuildGeometry(new Point(axisBodyLeftOffcet - axisWidth - stringY.Height, 3 * axisWidth + stringY.Width));
            RotateTransform rotation = new RotateTransform(-90);
            rotation.CenterX = axisBodyLeftOffcet - axisWidth - stringY.Height;
            rotation.CenterY = 3 * axisWidth + stringY.Width;
            // Combining with Geometry.Empty under the rotation yields a geometry with the rotation
            // applied to its points, so it can sit in the same group as the unrotated X caption.
            geometryX = Geometry.Combine(Geometry.Empty, geometryX, GeometryCombineMode.Union, rotation);
            geometry.Children.Add(geometryX);
            axisDrawing = new GeometryDrawing();
            axisDrawing.Geometry = geometry;
            axisDrawing.Brush = System.Windows.Media.Brushes.Black;
            result.Children.Add(axisDrawing);


            geometry = new GeometryGroup();
            // The legend centre equals the centreLineX used in DrawRaw, 162.5 + 352.5/2 = 338.75
            // by default. Each legend arrow is a quarter of the data length (88.125) long and sits
            // 3*axisWidth below the horizontal axis.
            double centerLegendX = axisBodyLeftOffcet + GetDataLength() / 2;
            //прибыло
            line = new LineGeometry(new Point(centerLegendX, axisBodyDownOffcet + 3 * axisWidth), new Point(centerLegendX - GetDataLength() / 4, axisBodyDownOffcet + 3 * axisWidth));
            // Left arrow for incoming values, pointing away from the centre like the in bars. Its
            // two head lines start 2*axisWidth back from the tip and axisWidth above and below it.
            geometry.Children.Add(line);

            line = new LineGeometry(new Point(centerLegendX - GetDataLength() / 4 + 2 * axisWidth, axisBodyDownOffcet + 3 * axisWidth - axisWidth), new Point(centerLegendX - GetDataLength() / 4, axisBodyDownOffcet + 3 * axisWidth));
            geometry.Children.Add(line);

            line = new LineGeometry(new Point(centerLegendX - GetDataLength() / 4 + 2 * axisWidth, axisBodyDownOffcet + 3 * axisWidth + axisWidth), new Point(centerLegendX - GetDataLength() / 4, axisBodyDownOffcet + 3 * axisWidth));
            geometry.Children.Add(line);
            // отправлено
            line = new LineGeometry(new Point(centerLegendX, axisBodyDownOffcet + 3 * axisWidth), new Point(centerLegendX + GetDataLength() / 4, axisBodyDownOffcet + 3 * axisWidth));
            // Right arrow for outgoing values, mirrored about the centre.
            geometry.Children.Add(line);

            line = new LineGeometry(new Point(centerLegendX + GetDataLength() / 4 - 2 * axisWidth, axisBodyDownOffcet + 3 * axisWidth - axisWidth), new Point(centerLegendX + GetDataLength() / 4, axisBodyDownOffcet + 3 * axisWidth));
            geometry.Children.Add(line);

            line = new LineGeometry(new Point(centerLegendX + GetDataLength() / 4 - 2 * axisWidth, axisBodyDownOffcet + 3 * axisWidth + axisWidth), new Point(centerLegendX + GetDataLength() / 4, axisBodyDownOffcet + 3 * axisWidth));
            geometry.Children.Add(line);

            axisDrawing = new GeometryDrawing();
            axisDrawing.Geometry = geometry;
            axisDrawing.Pen = new Pen( new SolidColorBrush(axisColor),1.2);
            result.Children.Add(axisDrawing);

            geometry = new GeometryGroup();
            stringX = new FormattedText("отправлено", CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface("Calibri"), axisFontSize, Brushes.Black);
            // The outgoing label starts 20 right of the centre, while the incoming one is laid out
            // right to left from 20 left of it. Both tops are level with the lower ends of the
            // arrowheads.
            geometryX = stringX.BuildGeometry(new Point(centerLegendX + 20, axisBodyDownOffcet + 3 * axisWidth +axisWidth));
            geometry.Children.Add(geometryX);

            stringY = new FormattedText("прибыло", CultureInfo.InvariantCulture, FlowDirection.RightToLeft, new Typeface("Calibri"), axisFontSize, Brushes.Black);
            geometryX = stringY.BuildGeometry(new Point(centerLegendX - 20, axisBodyDownOffcet + 3 * axisWidth + axisWidth));
            geometry.Children.Add(geometryX);

            axisDrawing = new GeometryDrawing();
            axisDrawing.Geometry = geometry;
            axisDrawing.Brush = System.Windows.Media.Brushes.Black;
            result.Children.Add(axisDrawing);


            //вертикальная линия для улучшения видимости по строчная пунктирная
            line = new LineGeometry(new Point(axisBodyLeftOffcet + GetDataLength() / 2, 0), new Point(axisBodyLeftOffcet + GetDataLength() / 2, axisBodyDownOffcet + 2 * axisWidth + axisXadditionalHeight / 2));
            // Dashed vertical line at the shared centre, running from the top edge down to
            // 2*axisWidth plus half of axisXadditionalHeight below the horizontal axis, through
            // the legend area.
            axisDrawing = new GeometryDrawing();
            axisDrawing.Geometry = line;
            axisDrawing.Pen = new Pen(new SolidColorBrush(dashLineColor), 1);
            // DashStyle lengths are multiples of the pen thickness and alternate dash and gap, so
            // with thickness 1 this repeats a 12 dash, 8 gap, 8 dash, 8 gap.
            double[] aa = { 12, 8, 8, 8 };
            axisDrawing.Pen.DashStyle = new DashStyle(aa, 0);

            result.Children.Add(axisDrawing);
        }

        /// <summary>
        /// Draws one row's label, two values and two shadowed bars, reading maxBarWidth and
        /// maxValue, so it must run only after DrawRaws sets them. Bar width is maxBarWidth * value
        /// / maxValue: with 106.25 and 100, an in value of 40 gives a 42.5 bar from 296.25 to
        /// 338.75. Rect rejects a negative width, so values are expected to be non-negative.
        /// </summary>
        private void DrawRaw(int index, InOutFlowGraphRow row)
        {
            double rowHeightOffcet = axisYadditionalHeightTop + index * rowHeight;
            double centerLineX = rowTextWidth + axisWidth / 2 + GetDataLength() / 2;
            FormattedText rowText = new FormattedText(row.text, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface("Calibri"), rowTextFontSize, Brushes.Black);
            // The label wraps into at most two lines within rowTextWidth - 10 and is right aligned
            // from x = 5, so it ends 5 short of the axis strip. rowText.Height, taken after these
            // settings, centres it vertically in the row.
            rowText.MaxLineCount = 2; rowText.MaxTextWidth = rowTextWidth - 10;
            rowText.MaxTextHeight = rowHeight; rowText.TextAlignment = TextAlignment.Right;
            Geometry geometry = rowText.BuildGeometry(new Point(5, rowHeightOffcet + (rowHeight - rowText.Height) / 2));
            GeometryDrawing geometryDrawing = new GeometryDrawing(Brushes.Black, null, geometry);
            result.Children.Add(geometryDrawing);

            // Bars are 3/5 of the row high with a fifth above and below: with rowHeight 40 they
            // are 24 tall and start 8 below the row top.
            double dataBarHeightOffcet = rowHeight / 5;
            double rowInBarWidth = maxBarWidth * (row.valueIn / maxValue);
            double rowOutBarWidth = maxBarWidth * (row.valueOut / maxValue);

            //значение слева 
            rowText = new FormattedText(row.valueIn.ToString(), CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface("Calibri"), dataValueFontSize, Brushes.Black);
            // The in value is right aligned against a point dataValueOffcet left of the bar's end
            // by subtracting its own width. The out value below starts dataValueOffcet right of
            // its bar's end.
            geometry = rowText.BuildGeometry(new Point(centerLineX - rowInBarWidth - dataValueOffcet - rowText.Width, rowHeightOffcet + (rowHeight - rowText.Height) / 2));
            geometryDrawing = new GeometryDrawing(Brushes.Black, null, geometry);
           result.Children.Add(geometryDrawing);

            //значение справа
            rowText = new FormattedText(row.valueOut.ToString(), CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface("Calibri"), dataValueFontSize, Brushes.Black);
            geometry = rowText.BuildGeometry(new Point(centerLineX + rowOutBarWidth + dataValueOffcet, rowHeightOffcet + (rowHeight - rowText.Height) / 2));
            geometryDrawing = new GeometryDrawing(Brushes.Black, null, geometry);
            result.Children.Add(geometryDrawing);


            //полоска слева
            SolidColorBrush shadow = new SolidColorBrush(Color.FromArgb(70, 0, 0, 0));
            // Each bar has a shadow copy in semi-transparent black shifted 2 right and 2 down. The
            // shadow is added before the bar so the bar paints over it, and all four drawings
            // share one group.
            DrawingGroup shadowGroup = new DrawingGroup();

            RectangleGeometry rectShadow = new RectangleGeometry(new Rect(centerLineX - rowInBarWidth + 2, rowHeightOffcet + dataBarHeightOffcet + 2, rowInBarWidth, 3 * rowHeight / 5));
            geometryDrawing = new GeometryDrawing(shadow, null, rectShadow);
            shadowGroup.Children.Add(geometryDrawing);

            RectangleGeometry rect = new RectangleGeometry(new Rect(centerLineX - rowInBarWidth, rowHeightOffcet + dataBarHeightOffcet, rowInBarWidth, 3 * rowHeight / 5));
            geometryDrawing = new GeometryDrawing(dataBarInBrush, new Pen(dataBarInStroke, 1), rect);
            shadowGroup.Children.Add(geometryDrawing);

            //полоска справа
            rectShadow = new RectangleGeometry(new Rect(centerLineX + 2, rowHeightOffcet + dataBarHeightOffcet + 2, rowOutBarWidth, 3 * rowHeight / 5));
            geometryDrawing = new GeometryDrawing(shadow, null, rectShadow);
            shadowGroup.Children.Add(geometryDrawing);

            rect = new RectangleGeometry(new Rect(centerLineX, rowHeightOffcet + dataBarHeightOffcet, rowOutBarWidth, 3 * rowHeight / 5));
            geometryDrawing = new GeometryDrawing(dataBarOutBrush, new Pen(dataBarOutStroke, 1), rect);
            shadowGroup.Children.Add(geometryDrawing);
            result.Children.Add(shadowGroup);

        }

        double maxBarWidth;
        double maxValue;
        double valueMaxWidth = 0;
        /// <summary>
        /// Computes the scale shared by every row, then draws rows top to bottom. valueMaxWidth is
        /// the widest printed value, measured with the same text and font as DrawRaw, so room is
        /// reserved for every value label.
        /// </summary>
        private void DrawRaws()
        {
            maxValue = data.GetMax();
            // An all-zero chart is sized against 1, so its bars get zero length rather than NaN.
            if (maxValue == 0)
            {
                maxValue = 1;
            }
            // The field persists between Generate calls, so it is reset here; otherwise a previous
            // chart's wider labels would shrink this chart's bars.
            valueMaxWidth = 0;
            for (int i = 0; i < data.Count; i++)
            {
                FormattedText rowText = new FormattedText(data[i].valueIn.ToString(), CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface("Calibri"), dataValueFontSize, Brushes.Black);
                if (valueMaxWidth < rowText.Width)
                {
                    valueMaxWidth = rowText.Width;
                }
                rowText = new FormattedText(data[i].valueOut.ToString(), CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface("Calibri"), dataValueFontSize, Brushes.Black);
                if (valueMaxWidth < rowText.Width)
                {
                    valueMaxWidth = rowText.Width;
                }
            }


            // Each half of the data area holds a side margin, the widest label, the label gap and
            // the longest bar. With defaults and a widest label of 30: (352.5 - 0 - 60 - 60 - 20)
            // / 2 = 106.25, the length of the bar showing maxValue.
            maxBarWidth = (GetDataLength() - axisXadditionalWidth - dataLeftRightOffcet * 2 - valueMaxWidth * 2- dataValueOffcet * 2)/2;
            for (int i = 0; i < data.Count; i++)
            {
                DrawRaw(i, data[i]);
            }
        }

        /// <summary>
        /// Returns a new DrawingGroup per call. Round mutates the caller's rows, so afterwards they
        /// hold the rounded values that are also printed. The order of the draw calls sets the
        /// layering.
        /// </summary>
        public DrawingGroup Generate(InOutFlowGraphData data)
        {
            this.data = data;
            data.Round(2);
            result = new DrawingGroup();
            FillBackGround();
            FillRowBackGround();
            DrawAxis();
            DrawRaws();
            return result;
        }
    }
    /// <summary>
    /// Chart rows in drawing order, top to bottom, plus the captions drawn along the two axes.
    /// </summary>
    public class InOutFlowGraphData : List<InOutFlowGraphRow>
    {
        public string axisXtext = "   ";
        public string axisYtext = "   ";
        /// <summary>
        /// Largest of all in and out values, starting from 0, so an empty list or one with only
        /// negative values returns 0, which DrawRaws replaces with 1. For example, rows (3, 7) and
        /// (5, 2) give 7.
        /// </summary>
        public double GetMax()
        {
            double max = 0;
            foreach (InOutFlowGraphRow item in this)
            {
                if (max < Math.Max(item.valueIn, item.valueOut))
                {
                    max = Math.Max(item.valueIn, item.valueOut);
                }
            }
            return max;
        }

        /// <summary>
        /// Rounds both values of every row in place, using Math.Round's default of rounding
        /// midpoints to the even digit.
        /// </summary>
        public void Round(int decimals)
        {
            foreach (InOutFlowGraphRow item in this)
            {
                item.valueIn = System.Math.Round(item.valueIn, decimals);
                item.valueOut = System.Math.Round(item.valueOut, decimals);
            }
        }
    }
    /// <summary>
    /// One chart row: text is the label, valueIn the bar left of the centre and valueOut the bar
    /// right of it.
    /// </summary>
    public class InOutFlowGraphRow
    {
        public TextBlock associatedTextBlock;
        public Canvas associatedCanvas;
        public string text;
        public double valueIn;
        public double valueOut;

        public InOutFlowGraphRow(string text, double valueIn, double valueOut)
        {
            this.text = text;
            this.valueIn = valueIn;
            this.valueOut = valueOut;
        }
    }
    /// <summary>
    /// Horizontal two-stop gradient fills. Each getter builds a new brush with angle 0, so the
    /// first stop's colour is at the left edge and the second at the right. Each RightToLeft
    /// variant uses the same two colours as its LeftToRight pair in swapped order. Since every call
    /// returns a new brush, changing one use does not affect another.
    /// </summary>
    public static class gcLinearGradientBrush
    {
        public static System.Windows.Media.LinearGradientBrush redLeftToRight
        {
            get
            {
                return new System.Windows.Media.LinearGradientBrush
                    (new System.Windows.Media.GradientStopCollection{
                            new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255,206, 59, 55), 0),
                            new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 156, 45, 42), 1)},0);
            }
        }

        public static System.Windows.Media.LinearGradientBrush redRightToLeft
        {
            get
            {
                return new System.Windows.Media.LinearGradientBrush
                    (new System.Windows.Media.GradientStopCollection{
                            new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 156, 45, 42), 0),
                            new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255,206, 59, 55), 1)},0);
            }
        }

        public static System.Windows.Media.LinearGradientBrush greenLeftToRight
        {
            get
            {
                return new System.Windows.Media.LinearGradientBrush
                    (new System.Windows.Media.GradientStopCollection{
                            new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 156, 199, 70), 0),
                            new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 118, 149, 53), 1)},0);
            }
        }

        public static System.Windows.Media.LinearGradientBrush greenRightToLeft
        {
            get
            {
                return new System.Windows.Media.LinearGradientBrush
                    (new System.Windows.Media.GradientStopCollection{
                             new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 118, 149, 53), 0),
                            new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 156, 199, 70), 1)},0);
            }
        }

        public static System.Windows.Media.LinearGradientBrush blueLeftToRight
        {
            get
            {
                return new System.Windows.Media.LinearGradientBrush
                    (new System.Windows.Media.GradientStopCollection{
                            new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 85, 142, 213), 0),
                            new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 37, 64, 97), 1)},0);
            }
        }

        public static System.Windows.Media.LinearGradientBrush blueRightToLeft
        {
            get
            {
                return new System.Windows.Media.LinearGradientBrush
                    (new System.Windows.Media.GradientStopCollection{
                             new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 37, 64, 97), 0),
                            new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 85, 142, 213), 1)},0);
            }
        }

        public static System.Windows.Media.LinearGradientBrush orangeLeftToRight
        {
            get
            {
                return new System.Windows.Media.LinearGradientBrush
                    (new System.Windows.Media.GradientStopCollection{
                            new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 255, 143, 38), 0),
                            new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 203, 108, 29), 1)},0);
            }
        }

        public static System.Windows.Media.LinearGradientBrush orangeRightToLeft
        {
            get
            {
                return new System.Windows.Media.LinearGradientBrush
                    (new System.Windows.Media.GradientStopCollection{
                             new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 203, 108, 29), 0),
                            new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 255, 143, 38), 1)},0);
            }
        }

        public static System.Windows.Media.LinearGradientBrush violetLeftToRight
        {
            get
            {
                return new System.Windows.Media.LinearGradientBrush
                    (new System.Windows.Media.GradientStopCollection{
                            new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 132, 98, 174), 0),
                            new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 94, 66, 128), 1)},0);
            }
        }

        public static System.Windows.Media.LinearGradientBrush violetRightToLeft
        {
            get
            {
                return new System.Windows.Media.LinearGradientBrush
                    (new System.Windows.Media.GradientStopCollection{
                             new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 94, 66, 128), 0),
                            new System.Windows.Media.GradientStop(System.Windows.Media.Color.FromArgb(255, 132, 98, 174), 1)},0);
            }
        }
    }}
