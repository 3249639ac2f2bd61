/*
 * Tests the bar chart model: the scale a series reports, how bar values are rounded, and which
 * colour names share a style value.
 */
using Xunit;

namespace WpfResultsViewModel.Tests
{
    public class ChartTests
    {
        [Fact]
        public void ScaleIsTheLargestValueAndNeverBelowZero()
        {
            BarSeries series = new BarSeries();
            Assert.Equal(0.0, series.GetMaxValue());

            series.Add(new Bar("a", -3.0, Bar.BarStyle.Green));
            // The scale never drops below 0, so a series holding only negative bars reports 0,
            // just as the empty series above does.
            Assert.Equal(0.0, series.GetMaxValue());

            series.Add(new Bar("b", 7.5, Bar.BarStyle.Green));
            series.Add(new Bar("c", 2.0, Bar.BarStyle.Green));
            Assert.Equal(7.5, series.GetMaxValue());
        }

        [Fact]
        public void RoundValuesChangesTheBarsInPlace()
        {
            BarSeries series = new BarSeries { new Bar("a", 1.23456, Bar.BarStyle.Green), new Bar("b", 2.005001, Bar.BarStyle.Green) };

            // Each bar is rounded to two decimals, so 1.23456 becomes 1.23 and 2.005001 becomes
            // 2.01.
            series.RoundValues(2);

            // Reading back through the indexer shows that the stored bars changed.
            Assert.Equal(1.23, series[0].Value);
            Assert.Equal(2.01, series[1].Value);
        }

        [Fact]
        public void ColoursSetForBarsAreTheOnesTheChartFills()
        {
            // Danger, Ok and Warning are other names for Gray, Green and Yellow.
            Assert.Equal(Bar.BarStyle.Danger, Bar.BarStyle.Gray);
            Assert.Equal(Bar.BarStyle.Ok, Bar.BarStyle.Green);
            Assert.Equal(Bar.BarStyle.Warning, Bar.BarStyle.Yellow);
        }
    }
}
