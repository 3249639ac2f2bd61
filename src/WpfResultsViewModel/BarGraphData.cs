/*
 * A list of bar rows plus the two axis captions, with helpers to find the largest value and to
 * round all values in place.
 */
using System;
using System.Collections.Generic;

namespace WpfResultsViewModel
{
    public class BarGraphData: List<BarGraphRow>
    {
        public string axisXtext="   ";
        public string axisYtext = "   ";

        /// <summary>
        /// Starts from 0, so an empty list or all-negative values return 0.
        /// </summary>
        public double GetMax()
        {
            double result = 0;
            foreach(BarGraphRow item in this)
            {
                if (result < item.value)
                {
                    result = item.value;
                }
            }
            return result;
        }
        public void Round(int decimals)
        {
            foreach (BarGraphRow item in this)
            {
                item.value = Math.Round(item.value, decimals);
            }
        }
    }
}
