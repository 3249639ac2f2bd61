/*
 * Sorts the rows of a grid of FlowsTableRow items by the clicked column. The constructor flips the
 * column's SortDirection, derives dir as 1 or -1, and picks a lambda by header text. Compare casts
 * both objects and calls that lambda. Every lambda reads the ReportRow held in Tag, and each
 * numeric column compares one slot of Values, from 1 to 5, scaled by dir. Building an instance
 * changes the column's state, so each new instance moves the direction one step.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows.Controls;

namespace WpfResultsViewModel
{
    class FlowsGridSorting : IComparer
    {
        public FlowsGridSorting(System.Windows.Controls.DataGridColumn column)
        {
            // "показатель" moves an unset or Descending column to Ascending. Any other column
            // moves an unset or Ascending column to Descending, so numeric columns start with the
            // largest values first.
            column.SortDirection = ((string)column.Header == "показатель") ?
                        (column.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending) :
                        (column.SortDirection == ListSortDirection.Descending ? ListSortDirection.Ascending : ListSortDirection.Descending);
            // dir is 1 for Ascending and -1 otherwise. Multiplying a CompareTo result by it flips
            // the order.
            int dir = column.SortDirection == ListSortDirection.Ascending ? 1 : -1;

            switch ((string)column.Header)
            {
                case "показатель":
                    myCompare = (a, b) =>
                    {
                        var x = (IstraReportGenerator.ReportRow)a.Tag;
                        var y = (IstraReportGenerator.ReportRow)b.Tag;
                        // The key joins Name, a space and Group, and y is compared against x. So
                        // with dir 1 the text order comes out reversed: "b 1" sorts before "a 1".
                        return (y.Name + " " + y.Group).CompareTo(x.Name + " " + x.Group) * dir;
                    };
                    break;
                case "+ вагонов":
                    myCompare = (a, b) =>
                    {
                        var x = (IstraReportGenerator.ReportRow)a.Tag;
                        var y = (IstraReportGenerator.ReportRow)b.Tag;
                        return x.Values[1].CompareTo(y.Values[1]) * dir;
                    };
                    break;
                case "- вагонов":
                    myCompare = (a, b) =>
                    {
                        var x = (IstraReportGenerator.ReportRow)a.Tag;
                        var y = (IstraReportGenerator.ReportRow)b.Tag;
                        return x.Values[3].CompareTo(y.Values[3]) * dir;
                    };
                    break;
                case "+ партий":
                    myCompare = (a, b) =>
                    {
                        var x = (IstraReportGenerator.ReportRow)a.Tag;
                        var y = (IstraReportGenerator.ReportRow)b.Tag;
                        return x.Values[2].CompareTo(y.Values[2]) * dir;
                    };
                    break;
                case "- партий":
                    myCompare = (a, b) =>
                    {
                        var x = (IstraReportGenerator.ReportRow)a.Tag;
                        var y = (IstraReportGenerator.ReportRow)b.Tag;
                        return x.Values[4].CompareTo(y.Values[4]) * dir;
                    };
                    break;
                case "простой":
                    myCompare = (a, b) =>
                    {
                        var x = (IstraReportGenerator.ReportRow)a.Tag;
                        var y = (IstraReportGenerator.ReportRow)b.Tag;
                        return x.Values[5].CompareTo(y.Values[5]) * dir;
                    };
                    break;
            }
        }


        public int Compare(object x, object y)
        {
            // A header not listed in the switch leaves myCompare null, so this call relies on the
            // constructor having matched one.
            return myCompare((FlowsTableRow)x, (FlowsTableRow)y);
        }

        public delegate int TwoArgDelegate(FlowsTableRow arg1, FlowsTableRow arg2);
        TwoArgDelegate myCompare;
    }
}
