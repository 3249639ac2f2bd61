/*
 * Renders a BarGraphData list as a WPF DrawingGroup of horizontal bars. Each row shows its text on
 * the left, a bar scaled against a given maximum, and the numeric value after the bar. Generate is
 * the entry point: it stores the data and maximum in fields, then runs the fill and draw steps in
 * a fixed order. That order is also the stacking order, so the bands sit under the axes and the
 * bars sit on top. DrawRaws computes the shared maxBarWidth before any DrawRaw call reads it.
 */
using System.Windows.Media;
using System.Windows;
using System.Globalization;

namespace WpfResultsViewModel
{
    /// <summary>
    /// Keeps layout fields plus per-call state (data, result, maxValue, maxBarWidth), so one
    /// instance builds one graph at a time.
    /// </summary>
    class BarGraph
    {// Графическое представление списка BarGraphRow
        public double axisWidth = 5;

        public double axisXadditionalHeight = 5;//величина смещения оси Х от нижней границы всего графика
        /// <summary>
        /// Extra width on the right of the plot, 0 by default; it enlarges GetWidth while
        /// GetDataLength and DrawRaws subtract it back out.
        /// </summary>
        public double axisXadditionalWidth;

        public double axisYadditionalHeightTop = 80;//величина смещения оси Y от верхней границы всего графика
        public double axisYadditionalHeightBottom = 20;//величина смещения оси Y от нижней границы всего графика

        public double axisFontSize = 12;

        /// <summary>
        /// Fill for the banded rows; FillRowBackGround applies it to rows with even index (0, 2,
        /// 4...).
        /// </summary>
        public Color nechetRowHiglight = Color.FromArgb(255, 238, 236, 225);
        public Color Background = Colors.Transparent;
        public Color axisColor = Color.FromArgb(255, 74, 126, 187);

        public double graphDataWidth = 350;//ширина области бар графика исключая текст и оси

        public double rowHeight = 40;//высота строки с данными

        public double rowTextWidth = 160;

        public double dataLeftRightOffcet = 30;//смещение столбиков вправо
        public double dataValueOffcet = 10;

        public double dataValueFontSize = 13;

        public double rowTextFontSize = 13;

        public Color dashLineColor = Color.FromArgb(255, 74, 126, 187);//цвет пунктирной линии от 100%

        public Brush dataBarStrokeRed = new SolidColorBrush(Colors.DarkRed);
        public Brush dataBarBrushRed = gcLinearGradientBrush.redRightToLeft;//градиент для столбиков

        public Brush dataBarStrokeGreen = new SolidColorBrush(Colors.DarkGreen);
        public Brush dataBarBrushGreen = gcLinearGradientBrush.greenRightToLeft;//градиент для столбиков

        public Brush dataBarStrokeOrange = new SolidColorBrush(Colors.DarkOrange);
        public Brush dataBarBrushOrange = gcLinearGradientBrush.orangeRightToLeft;//градиент для столбиков

        private BarGraphData data;
        private DrawingGroup result;

        private double GetWidth()
        {
            // With the defaults and axisXadditionalWidth at 0: 160 + 5 + 350 + 0 = 515.
            return rowTextWidth + axisWidth + graphDataWidth + axisXadditionalWidth;
        }
        private double GetHeight()
        {
            // Top margin, all rows, bottom margin, axis thickness and X-axis offset; with 3 rows:
            // 80 + 120 + 20 + 5 + 5 = 230.
            return axisYadditionalHeightTop + data.Count * rowHeight + axisYadditionalHeightBottom +
                    axisWidth + axisXadditionalHeight;
        }
        private double GetDataLength()
        {
            // Horizontal room right of the Y-axis centre line, e.g. 515 - 160 - 2.5 - 0 = 352.5
            // with defaults.
            return GetWidth() - rowTextWidth - axisWidth / 2 - axisXadditionalWidth;
        }
        private void FillBackGround()
        {
            GeometryDrawing result = new GeometryDrawing();
            RectangleGeometry clipRect = new RectangleGeometry();
            result.Geometry = clipRect;
            result.Brush = new SolidColorBrush(Background);
            this.result.Children.Add(result);
        }
        private void FillRowBackGround()
        {
            GeometryGroup group = new GeometryGroup();
            double heightStart = axisYadditionalHeightTop;
            double width = GetWidth();
            GeometryDrawing geometry;
            // Each row rectangle spans the full width; only even-indexed ones join the group, so
            // one drawing with one brush yields alternating bands.
            for (int index = 0; index < data.Count; index++)
            {
                RectangleGeometry clipRect = new RectangleGeometry();
                clipRect.Rect = new Rect(0, heightStart + index * rowHeight, width, rowHeight);
                if (index % 2 == 0)
                {
                    group.Children.Add(clipRect);
                }
            }
            geometry = new GeometryDrawing();
            geometry.Geometry = group;
            geometry.Brush = new SolidColorBrush(nechetRowHiglight);
            result.Children.Add(geometry);
        }
        private void DrawAxis()
        {
            // Y-axis centre line right after the text column (162.5 with defaults); DrawRaw's
            // dataStart uses the same x.
            double lineX = rowTextWidth + axisWidth / 2;
            double lineY = GetHeight() - axisXadditionalHeight;

            GeometryGroup group = new GeometryGroup();
            // Vertical axis from the top edge to just past the X axis, plus two short strokes
            // forming an arrowhead at the top.
            LineGeometry geometry = new LineGeometry(new Point(lineX, 0), new Point(lineX, lineY + axisWidth));
            group.Children.Add(geometry);
            geometry = new LineGeometry(new Point(lineX, 0), new Point(lineX - axisWidth, 2 * axisWidth));
            group.Children.Add(geometry);
            geometry = new LineGeometry(new Point(lineX, 0), new Point(lineX + axisWidth, 2 * axisWidth));
            group.Children.Add(geometry);

            // Horizontal axis starts slightly left of the Y axis and runs to the right edge, where
            // two strokes form its arrowhead.
            geometry = new LineGeometry(new Point(rowTextWidth - axisWidth, lineY), new Point(GetWidth(), lineY));
            group.Children.Add(geometry);
            geometry = new LineGeometry(new Point(GetWidth() - 2 * axisWidth, lineY - axisWidth), new Point(GetWidth(), lineY));
            group.Children.Add(geometry);
            geometry = new LineGeometry(new Point(GetWidth() - 2 * axisWidth, lineY + axisWidth), new Point(GetWidth(), lineY));
            group.Children.Add(geometry);

            GeometryDrawing result = new GeometryDrawing();
            result.Geometry = group;
            result.Pen = new Pen(new SolidColorBrush(axisColor), 1.2);
            this.result.Children.Add(result);

            group = new GeometryGroup();
            FormattedText text = new FormattedText(data.axisXtext, CultureInfo.InvariantCulture, FlowDirection.RightToLeft,
                                                    new Typeface("Calibri"), axisFontSize, Brushes.Black);
            Geometry textGeometry = text.BuildGeometry(new Point(GetWidth() - 3 * axisWidth, GetHeight() - axisXadditionalHeight));
            group.Children.Add(textGeometry);

            text = new FormattedText(data.axisYtext, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                                                    new Typeface("Calibri"), axisFontSize, Brushes.Black);
            // The Y caption's origin is moved left of the axis by its own height and down by its
            // width, then rotated -90 degrees about that same point so it reads upward beside the
            // axis.
            textGeometry = text.BuildGeometry(new Point(lineX - axisWidth - text.Height, 3 * axisWidth + text.Width));

            RotateTransform roateTransform = new RotateTransform(-90);
            roateTransform.CenterX = lineX - axisWidth - text.Height;
            roateTransform.CenterY = 3 * axisWidth + text.Width;

            // Combining with an empty geometry bakes the rotation into a new geometry the group
            // can hold.
            textGeometry = Geometry.Combine(Geometry.Empty, textGeometry, GeometryCombineMode.Union, roateTransform);
            group.Children.Add(textGeometry);

            result = new GeometryDrawing();
            result.Geometry = group;
            result.Brush = Brushes.Black;
            this.result.Children.Add(result);

            //100% dash line
            geometry = new LineGeometry(new Point(lineX + dataLeftRightOffcet, 0), new Point(lineX + dataLeftRightOffcet,
                                                lineY + 2 * axisWidth + axisXadditionalHeight / 2));
            result = new GeometryDrawing();
            result.Geometry = geometry;
            result.Pen= new Pen(new SolidColorBrush(dashLineColor),1);
            // The line's x equals lineX + dataLeftRightOffcet, where every bar starts, and it runs
            // from the top to below the X axis; the pattern, in pen-thickness units, is dash 12,
            // gap 8, dash 8, gap 8.
            double[] dash = new double[] { 12, 8, 8, 8 };
            result.Pen.DashStyle = new DashStyle(dash,0);
            this.result.Children.Add(result);
        }
        private void DrawRaw(int index, BarGraphRow row)
        {
            // Same row top as in FillRowBackGround, so text and bar sit inside the matching band.
            double heightStart = axisYadditionalHeightTop + index * rowHeight;
            double dataStart = rowTextWidth + axisWidth / 2;

            FormattedText text = new FormattedText(row.text, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                                                    new Typeface("Calibri"), rowTextFontSize, Brushes.Black);
            // Text wraps to at most two lines, right-aligned in a box from x = 5 to 5 units before
            // the column end, and is centred vertically in the row.
            text.MaxLineCount = 2;
            text.MaxTextWidth = rowTextWidth - 10;
            text.MaxTextHeight = rowHeight;

            text.TextAlignment = TextAlignment.Right;

            Geometry textGeometry = text.BuildGeometry(new Point(5, heightStart + (rowHeight - text.Height) / 2));
            GeometryDrawing result = new GeometryDrawing(Brushes.Black, null, textGeometry);
            this.result.Children.Add(result);

            // Length is proportional to value over maxValue; e.g. value 50, maxValue 100 and
            // maxBarWidth 252.5 give 126.25. A value above maxValue gives a bar longer than
            // maxBarWidth.
            double barWidth = maxBarWidth * (row.value / maxValue);

            text = new FormattedText(row.value.ToString(), CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                                                    new Typeface("Calibri"), dataValueFontSize, Brushes.Black);
            textGeometry = text.BuildGeometry(new Point(dataStart + dataLeftRightOffcet + barWidth + dataValueOffcet,
                                                heightStart + (rowHeight - text.Height) / 2));
            result = new GeometryDrawing(Brushes.Black, null, textGeometry);
            this.result.Children.Add(result);

            SolidColorBrush shadowBrush = new SolidColorBrush(Color.FromArgb(70, 0, 0, 0));

            // Bar and shadow share a group; the shadow goes in first so it lies beneath, offset 2
            // units right and down.
            DrawingGroup group = new DrawingGroup();
            // тень
            RectangleGeometry clipRect = new RectangleGeometry(new Rect(dataStart + dataLeftRightOffcet + 2, heightStart + rowHeight / 5 + 2,
                barWidth, rowHeight * 3 / 5));
            result = new GeometryDrawing(shadowBrush, null, clipRect);
            group.Children.Add(result);

            // Bar
            clipRect = new RectangleGeometry(new Rect(dataStart + dataLeftRightOffcet, heightStart + rowHeight / 5,
                barWidth, rowHeight * 3 / 5));
            // The bar covers the middle three fifths of the row height, starting at rowHeight/5;
            // the colour enum picks the matching gradient fill and dark outline.
            if (row.color == BarGraphRow.Colors.Red)
            {
                result = new GeometryDrawing(dataBarBrushRed, new Pen(dataBarStrokeRed, 1), clipRect);
            }
            else if (row.color == BarGraphRow.Colors.Green)
            {
                result = new GeometryDrawing(dataBarBrushGreen, new Pen(dataBarStrokeGreen, 1), clipRect);
            }
            else if (row.color == BarGraphRow.Colors.Orange)
            {
                result = new GeometryDrawing(dataBarBrushOrange, new Pen(dataBarStrokeOrange, 1), clipRect);
            }
            group.Children.Add(result);
            this.result.Children.Add(group);
        }
        private void DrawRaws()
        {
            // First pass measures the widest value label across all rows so room can be reserved
            // for it.
            valueMaxWidth = 0;
            for (int index = 0; index < data.Count; index++)
            {
                FormattedText text = new FormattedText(data[index].value.ToString(), CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                                        new Typeface("Calibri"), dataValueFontSize, Brushes.Black);
                if (valueMaxWidth < text.Width)
                {
                    valueMaxWidth = text.Width;
                }
            }
            // Space left after both offsets, the widest label and its gap; with defaults 352.5 - 0
            // - 60 - valueMaxWidth - 10, e.g. 252.5 for a 30-wide label, so a bar at maxValue
            // still leaves room for its label.
            maxBarWidth = GetDataLength() - axisXadditionalWidth - dataLeftRightOffcet * 2 - valueMaxWidth - dataValueOffcet;
            for (int index = 0; index < data.Count; index++)
            {
                DrawRaw(index, data[index]);
            }
        }
        /// <summary>
        /// Вычисляет область для перерисовки
        /// </summary>
        public DrawingGroup Generate(BarGraphData data, double maxValue)
        {
            this.maxValue = maxValue;
            // A zero maximum becomes 1 so the value / maxValue division in DrawRaw stays finite;
            // zero values then give zero-length bars.
            if (maxValue == 0)
            {
                this.maxValue = 1;
            }
            this.data = data;
            // Rounds the caller's list in place to two decimals before measuring, so label widths
            // and bar lengths use the rounded values.
            data.Round(2);

            result = new DrawingGroup();

            FillBackGround();
            FillRowBackGround();
            DrawAxis();
            DrawRaws();

            return result;
        }
        double valueMaxWidth;
        double maxBarWidth;
        public double maxValue;
    }
}
