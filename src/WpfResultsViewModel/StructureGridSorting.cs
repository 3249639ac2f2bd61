/*
 * Sorts the rows of a grid of WeakPointsTableRow items by the clicked column. The constructor
 * flips the column's SortDirection, derives dir as 1 or -1, and chooses a lambda by header text.
 * Compare casts both objects and runs that lambda. Most lambdas read the ReportRow in Tag, while
 * "загрузка" reads Tag2 instead. The sum Values[0] + Values[2] is the key for "всего" and
 * "задержка из-за" and the tie-break inside "элемент" groups. Each new instance advances the
 * column's direction one step.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Controls;

namespace WpfResultsViewModel
{
    class StructureGridSorting : IComparer
    {
        public StructureGridSorting(System.Windows.Controls.DataGridColumn column)
        {
            // "элемент" moves an unset or Descending column to Ascending. Other columns move an
            // unset or Ascending column to Descending.
            column.SortDirection = ((string)column.Header == "элемент") ?
                        (column.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending) :
                        (column.SortDirection == ListSortDirection.Descending ? ListSortDirection.Ascending : ListSortDirection.Descending);
            int dir = column.SortDirection == ListSortDirection.Ascending ? 1 : -1;
            switch ((string)column.Header)
            {
                case "элемент":
                    myCompare = (a, b) => {
                        var x = (IstraReportGenerator.ReportRow)a.Tag;
                        var y = (IstraReportGenerator.ReportRow)b.Tag;
                        // Groups follow dir. Within a group, the larger Values[0] + Values[2]
                        // comes first regardless of dir, so sums 5 and 9 put the 9 row on top.
                        return x.Group != y.Group ? x.Group.CompareTo(y.Group) * dir
                            : (y.Values[0] + y.Values[2]).CompareTo((x.Values[0] + x.Values[2]));
                    };
                    break;
                case "факт":
                    myCompare = (a, b) => {
                        var x = (IstraReportGenerator.ReportRow)a.Tag;
                        var y = (IstraReportGenerator.ReportRow)b.Tag;
                        return x.Values[0].CompareTo(y.Values[0]) * dir;
                    };
                    break;
                case "всего":
                    myCompare = (a, b) => {
                        var x = (IstraReportGenerator.ReportRow)a.Tag;
                        var y = (IstraReportGenerator.ReportRow)b.Tag;
                        return (x.Values[0] + x.Values[2]).CompareTo(y.Values[0] + y.Values[2]) * dir;
                    };
                    break;
                case "в среднем":
                    myCompare = (a, b) => {
                        var x = (IstraReportGenerator.ReportRow)a.Tag;
                        var y = (IstraReportGenerator.ReportRow)b.Tag;
                        return x.Values[1].CompareTo(y.Values[1]) * dir;
                    };
                    break;
                case "загрузка":
                    myCompare = (a, b) => {
                        // Rows without Tag2 count as 0 and gather with the smallest keys.
                        double x = (a.Tag2 != null) ? ((IstraReportGenerator.ReportRow)a.Tag2).Values[0] : 0;
                        double y = (b.Tag2 != null) ? ((IstraReportGenerator.ReportRow)b.Tag2).Values[0] : 0;
                        return x.CompareTo(y) * dir;
                    };
                    break;
                case "задержка из-за":
                    myCompare = (a, b) => {
                        var x = (IstraReportGenerator.ReportRow)a.Tag;
                        var y = (IstraReportGenerator.ReportRow)b.Tag;
                        return (x.Values[0] + x.Values[2]).CompareTo(y.Values[0] + y.Values[2]) * dir;
                    };
                    break;
            }
        }


        public int Compare(object x, object y)
        {
            // Relies on a header matched in the switch, since myCompare is otherwise null.
            return myCompare((WeakPointsTableRow)x, (WeakPointsTableRow)y);
        }


        public delegate int TwoArgDelegate(WeakPointsTableRow arg1, WeakPointsTableRow arg2);
        TwoArgDelegate myCompare;
    }
}
