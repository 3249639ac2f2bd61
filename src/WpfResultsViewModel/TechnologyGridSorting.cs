/*
 * Builds a comparer for sorting grid rows by the clicked column. The constructor first toggles
 * that column's SortDirection, then picks a comparison by header text and folds the direction in
 * as a sign factor. Compare casts both items to WeakPointsTableRow and passes them to the chosen
 * lambda, which reads each row's Tag as a ReportRow.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Controls;
using IstraReportGenerator;

namespace WpfResultsViewModel
{
    class TechnologyGridSorting : IComparer
    {
        public delegate int TwoArgDelegate(WeakPointsTableRow arg1, WeakPointsTableRow arg2);

        /// <summary>
        /// Set once in the constructor, and only for the four listed headers; the lambdas capture
        /// dir, so each new direction needs a new instance.
        /// </summary>
        private TwoArgDelegate myCompare;

        public TechnologyGridSorting(DataGridColumn column)
        {
            {
                // Each click flips the direction. If no direction is set yet, "операция" starts
                // ascending and every other column starts descending.
                if ((string)column.Header == "операция")
                    column.SortDirection = column.SortDirection == ListSortDirection.Ascending
                                               ? ListSortDirection.Descending
                                               : ListSortDirection.Ascending;
                else
                    column.SortDirection = column.SortDirection == ListSortDirection.Descending
                                               ? ListSortDirection.Ascending
                                               : ListSortDirection.Descending;
                // Multiplying a comparison result by -1 reverses the order, so the same lambda
                // serves both directions.
                var dir = column.SortDirection == ListSortDirection.Ascending ? 1 : -1;
                switch ((string)column.Header)
                {
                    case "операция":
                        myCompare = (a, b) =>
                        {
                            // The sort key comes from the ReportRow held in Tag, not from the grid
                            // row itself.
                            var ra = (ReportRow)a.Tag;
                            var rb = (ReportRow)b.Tag;
                            return ra.Name.CompareTo(rb.Name) * dir;
                        };
                        break;
                    case "в сутки":
                        myCompare = (a, b) =>
                        {
                            var ra = (ReportRow)a.Tag;
                            var rb = (ReportRow)b.Tag;
                            return ra.Values[0].CompareTo(rb.Values[0]) * dir;
                        };
                        break;
                    case "кол-во":
                        myCompare = (a, b) =>
                        {
                            var ra = (ReportRow)a.Tag;
                            var rb = (ReportRow)b.Tag;
                            return ra.Values[1].CompareTo(rb.Values[1]) * dir;
                        };
                        break;
                    case "на операцию":
                        myCompare = (a, b) =>
                        {
                            var ra = (ReportRow)a.Tag;
                            var rb = (ReportRow)b.Tag;
                            // Sorts by Values[0] divided by Values[1], and a zero divisor gives 0
                            // instead of dividing. For example, values 90 and 3 give 30, and
                            // values 90 and 0 give 0.
                            double val_a = ra.Values[1] == 0 ? 0 : ra.Values[0] / ra.Values[1];
                            double val_b = rb.Values[1] == 0 ? 0 : rb.Values[0] / rb.Values[1];
                            return val_a.CompareTo(val_b) * dir;
                        };
                        break;
                }
            }
        }

        public int Compare(object x, object y)
        {
            return myCompare((WeakPointsTableRow)x, (WeakPointsTableRow)y);
        }
    }
}
