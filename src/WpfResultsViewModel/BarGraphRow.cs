/*
 * One bar's label, numeric value and colour choice, set together by the constructor.
 */
namespace WpfResultsViewModel
{
    public class BarGraphRow
    {
        /// <summary>
        /// Selects the fill and outline pair that BarGraph uses.
        /// </summary>
        public enum Colors
        {
            Red, Green, Orange
        }
        public string text;
        public double value;
        public Colors color;

        public BarGraphRow(string text, double value, Colors color)
        {
            this.text = text;
            this.value = value;
            this.color = color;
        }
    }
}
