/*
 * Checks how TimeFormat turns a count of minutes into hours and minutes, such as 125.7 into 2:05.
 */
using Xunit;

namespace WpfResultsViewModel.Tests
{
    public class TimeFormatTests
    {
        /// <summary>
        /// U+200A hair space. It surrounds the colon in the nonzero cases below.
        /// </summary>
        const string Gap = "\u200A";

        [Theory]
        [InlineData(0.0, "0:00")]
        [InlineData(double.PositiveInfinity, "X")]
        [InlineData(0.4, "0" + Gap + ":" + Gap + "01")]
        [InlineData(125.7, "2" + Gap + ":" + Gap + "05")]
        public void RunTablesShowMinutesAsHoursAndMinutes(double minutes, string expected)
        {
            Assert.Equal(expected, TimeFormat.GetMinutesByDouble(minutes));
        }
    }
}
