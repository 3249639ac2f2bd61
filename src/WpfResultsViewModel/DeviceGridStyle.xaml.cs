/*
 * Replaces the data grid's built-in column sorting with a custom comparer applied to the grid's
 * default collection view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace WpfResultsViewModel
{
    public sealed partial class DeviceGridStyle : ResourceDictionary
    {
        void DataGridSorting(object sender, DataGridSortingEventArgs e)
        {
            DataGrid grid = (DataGrid)sender;
            // The cast assumes ItemsSource is a list, whose default view is a ListCollectionView.
            var view = (ListCollectionView)CollectionViewSource.GetDefaultView(grid.ItemsSource);
            var comparer = new DeviceGridSorting(e.Column);
            view.CustomSort = comparer;

            // Marking the event handled stops the DataGrid's own sort from overriding the custom
            // one.
            e.Handled = true;
        }
    }
}
