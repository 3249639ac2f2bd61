/*
 * Supplies IComparer objects for custom sorting of four DataGrid result tables, one class per row
 * type. Each constructor takes the clicked column, flips its SortDirection, turns the new
 * direction into +1 or -1, and picks a typed comparison from the column's Header text. Compare
 * then casts both items to that row type and returns the chosen comparison, scaled by that sign.
 * Creating a comparer toggles the column's direction as a side effect. Headers must match exactly,
 * including case and diacritics.
 */
using System.Collections;
using System.Windows.Controls;

internal sealed class ResourceLoadSortComparer : IComparer
{
    /// <summary>
    /// This is the signature of the typed comparison picked in the constructor.
    /// </summary>
    public delegate int ResourceLoadComparison(WpfResultsViewModel.ResourceLoadTableRow a, WpfResultsViewModel.ResourceLoadTableRow b);


    ResourceLoadComparison customComparer;

    public ResourceLoadSortComparer(DataGridColumn column)
    {
        // Header must be a string or null because of the cast. "Dionica" becomes Ascending unless
        // it already is, so its first sort is ascending. Every other header becomes Descending
        // unless it already is.
        if ((string)column.Header == "Dionica")
            column.SortDirection = (column.SortDirection == System.ComponentModel.ListSortDirection.Ascending) ? System.ComponentModel.ListSortDirection.Descending : System.ComponentModel.ListSortDirection.Ascending;
        else
            column.SortDirection = (column.SortDirection == System.ComponentModel.ListSortDirection.Descending) ? System.ComponentModel.ListSortDirection.Ascending : System.ComponentModel.ListSortDirection.Descending;

        // The lambdas capture direction, so the order is fixed when the comparer is built; -1
        // reverses every CompareTo result.
        int direction = column.SortDirection == System.ComponentModel.ListSortDirection.Ascending ? 1 : -1;

        if ((string)column.Header == "Dionica")
            customComparer = (a, b) => direction * a.Name.CompareTo(b.Name);
        else if ((string)column.Header == "Max br. komada")
            customComparer = (a, b) => direction * a.MaxNum.CompareTo(b.MaxNum);
        else if ((string)column.Header == "Max br. tona")
            customComparer = (a, b) => direction * a.MaxTons.CompareTo(b.MaxTons);
        else if ((string)column.Header == "Max iznos st. načina [kn]")
            customComparer = (a, b) => direction * a.Charge.CompareTo(b.Charge);
        else if ((string)column.Header == "Usporedba rasp. opterećenja")
            customComparer = (a, b) => direction * a.Status.CompareTo(b.Status);
    }

    public int Compare(object a, object b)
    {
        // Both items must be ResourceLoadTableRow objects, or the cast throws
        // InvalidCastException.
        return customComparer.Invoke((WpfResultsViewModel.ResourceLoadTableRow)a, (WpfResultsViewModel.ResourceLoadTableRow)b);
    }
}

/// <summary>
/// Same toggle and dispatch for FlowsTableRow. Only "Stanica A" sorts ascending first, so "Stanica
/// B" sorts descending first.
/// </summary>
internal sealed class FlowsTableSortComparer : IComparer
{
    public delegate int FlowsComparison(WpfResultsViewModel.FlowsTableRow a, WpfResultsViewModel.FlowsTableRow b);

    FlowsComparison customComparer;

    public FlowsTableSortComparer(DataGridColumn column)
    {
        if ((string)column.Header == "Stanica A")
            column.SortDirection = (column.SortDirection == System.ComponentModel.ListSortDirection.Ascending) ? System.ComponentModel.ListSortDirection.Descending : System.ComponentModel.ListSortDirection.Ascending;
        else
            column.SortDirection = (column.SortDirection == System.ComponentModel.ListSortDirection.Descending) ? System.ComponentModel.ListSortDirection.Ascending : System.ComponentModel.ListSortDirection.Descending;

        int direction = column.SortDirection == System.ComponentModel.ListSortDirection.Ascending ? 1 : -1;

        if ((string)column.Header == "Stanica A")
            customComparer = (a, b) => direction * a.StationA.CompareTo(b.StationA);
        else if ((string)column.Header == "Stanica B")
            customComparer = (a, b) => direction * a.StationB.CompareTo(b.StationB);
        else if ((string)column.Header == "Umax [tona]")
            customComparer = (a, b) => direction * a.MaxNum.CompareTo(b.MaxNum);
        else if ((string)column.Header == "Dopustivo [tona]")
            customComparer = (a, b) => direction * a.MaxTons.CompareTo(b.MaxTons);
    }

    public int Compare(object a, object b)
    {
        return customComparer.Invoke((WpfResultsViewModel.FlowsTableRow)a, (WpfResultsViewModel.FlowsTableRow)b);
    }
}


/// <summary>
/// Same scheme for LocoLoadTableRow. "Dionica" sorts ascending first; "Oznaka lokomotive" and "Max
/// br. lokomotiva" sort descending first.
/// </summary>
internal sealed class LocoLoadSortComparer : IComparer
{
    public delegate int LocoLoadComparison(WpfResultsViewModel.LocoLoadTableRow a, WpfResultsViewModel.LocoLoadTableRow b);

    LocoLoadComparison customComparer;

    public LocoLoadSortComparer(DataGridColumn column)
    {
        if ((string)column.Header == "Dionica")
            column.SortDirection = (column.SortDirection == System.ComponentModel.ListSortDirection.Ascending) ? System.ComponentModel.ListSortDirection.Descending : System.ComponentModel.ListSortDirection.Ascending;
        else
            column.SortDirection = (column.SortDirection == System.ComponentModel.ListSortDirection.Descending) ? System.ComponentModel.ListSortDirection.Ascending : System.ComponentModel.ListSortDirection.Descending;

        int direction = column.SortDirection == System.ComponentModel.ListSortDirection.Ascending ? 1 : -1;

        if ((string)column.Header == "Dionica")
            customComparer = (a, b) => direction * a.Name.CompareTo(b.Name);
        else if ((string)column.Header == "Oznaka lokomotive")
            customComparer = (a, b) => direction * a.LocoType.CompareTo(b.LocoType);
        else if ((string)column.Header == "Max br. lokomotiva")
            customComparer = (a, b) => direction * a.MaxNum.CompareTo(b.MaxNum);
    }

    public int Compare(object a, object b)
    {
        return customComparer.Invoke((WpfResultsViewModel.LocoLoadTableRow)a, (WpfResultsViewModel.LocoLoadTableRow)b);
    }
}
/// <summary>
/// Same scheme for WeakPointsTableRow. The ascending-first test checks only "Dionica", so
/// "Pozicija" also sorts descending first.
/// </summary>
internal sealed class WeakPointsSortComparer : IComparer
{
    public delegate int WeakPointsComparison(WpfResultsViewModel.WeakPointsTableRow a, WpfResultsViewModel.WeakPointsTableRow b);

    WeakPointsComparison customComparer;

    public WeakPointsSortComparer(DataGridColumn column)
    {
        if ((string)column.Header == "Dionica")
            column.SortDirection = (column.SortDirection == System.ComponentModel.ListSortDirection.Ascending) ? System.ComponentModel.ListSortDirection.Descending : System.ComponentModel.ListSortDirection.Ascending;
        else
            column.SortDirection = (column.SortDirection == System.ComponentModel.ListSortDirection.Descending) ? System.ComponentModel.ListSortDirection.Ascending : System.ComponentModel.ListSortDirection.Descending;

        int direction = column.SortDirection == System.ComponentModel.ListSortDirection.Ascending ? 1 : -1;

        // "Pozicija" compares Index, so its first sort puts the highest Index on top.
        if ((string)column.Header == "Pozicija")
            customComparer = (a, b) => direction * a.Index.CompareTo(b.Index);
        else if ((string)column.Header == "Dionica")
            customComparer = (a, b) => direction * a.Name.CompareTo(b.Name);
        else if ((string)column.Header == "Nosivost [t]")
            customComparer = (a, b) => direction * a.MaxTons.CompareTo(b.MaxTons);
        else if ((string)column.Header == "Umax [t]")
            customComparer = (a, b) => direction * a.MaxNum.CompareTo(b.MaxNum);
    }

    public int Compare(object a, object b)
    {
        return customComparer.Invoke((WpfResultsViewModel.WeakPointsTableRow)a, (WpfResultsViewModel.WeakPointsTableRow)b);
    }

}
