/*
 * Sorts the rows of a grid of LocoLoadTableRow items by the clicked column. The constructor flips
 * that column's SortDirection, turns it into dir of 1 or -1, and chooses a lambda by header text.
 * Compare casts both objects and calls that lambda. The lambdas read the ReportRow in Tag and
 * compare single Values slots, 1 to 4, scaled by dir. Building an instance changes the column's
 * state, so each one advances the direction a step.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Controls;

namespace WpfResultsViewModel
{
    class LocoDataGridSorting : IComparer
    {
        public LocoDataGridSorting(System.Windows.Controls.DataGridColumn column)
        {
            // Only "локомотив" goes to Ascending from an unset or Descending state. Other columns
            // go to Descending from unset, showing the largest values first.
            column.SortDirection = ((string)column.Header == "локомотив") ?
                        (column.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending) :
                        (column.SortDirection == ListSortDirection.Descending ? ListSortDirection.Ascending : ListSortDirection.Descending);
            int dir = column.SortDirection == ListSortDirection.Ascending ? 1 : -1;
            switch ((string)column.Header)
            {
                case "локомотив":
                    myCompare = (a, b) => {
                        var x = (IstraReportGenerator.ReportRow)a.Tag;
                        var y = (IstraReportGenerator.ReportRow)b.Tag;
                        // Groups follow dir. Within a group, rows go by Values[3] largest first in
                        // both directions, because x and y are swapped and dir is left out. This
                        // is the same key that "полн.зан." sorts by.
                        return x.Group != y.Group ? x.Group.CompareTo(y.Group) * dir : y.Values[3].CompareTo(x.Values[3]);
                    };
                    break;
                case "полезн.зан.":
                    myCompare = (a, b) => {
                        var x = (IstraReportGenerator.ReportRow)a.Tag;
                        var y = (IstraReportGenerator.ReportRow)b.Tag;
                        return x.Values[1].CompareTo(y.Values[1]) * dir;
                    };
                    break;
                case "межопер.прост.":
                    myCompare = (a, b) => {
                        var x = (IstraReportGenerator.ReportRow)a.Tag;
                        var y = (IstraReportGenerator.ReportRow)b.Tag;
                        return x.Values[2].CompareTo(y.Values[2]) * dir;
                    };
                    break;
                case "полн.зан.":
                    myCompare = (a, b) => {
                        var x = (IstraReportGenerator.ReportRow)a.Tag;
                        var y = (IstraReportGenerator.ReportRow)b.Tag;
                        return x.Values[3].CompareTo(y.Values[3]) * dir;
                    };
                    break;
                case "опер.циклы":
                    myCompare = (a, b) => {
                        var x = (IstraReportGenerator.ReportRow)a.Tag;
                        var y = (IstraReportGenerator.ReportRow)b.Tag;
                        return x.Values[4].CompareTo(y.Values[4]) * dir;
                    };
                    break;
            }
        }

        public int Compare(object x, object y)
        {
            // Needs both arguments to be LocoLoadTableRow and myCompare set by a matched header.
            return myCompare((LocoLoadTableRow)x, (LocoLoadTableRow)y);
        }


        public delegate int TwoArgDelegate(LocoLoadTableRow arg1, LocoLoadTableRow arg2);
        TwoArgDelegate myCompare;
    }
}
