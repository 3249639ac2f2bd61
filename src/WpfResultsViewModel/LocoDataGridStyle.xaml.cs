/*
 * Replaces a DataGrid's built-in column sort with a LocoDataGridSorting comparer built from the
 * clicked column.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace WpfResultsViewModel
{
    public sealed partial class LocoDataGridStyle : ResourceDictionary
    {
        public LocoDataGridStyle()
        {
        }

        void DataGridSorting(object sender, DataGridSortingEventArgs e)
        {
            var grid = (DataGrid)sender;

            // The explicit cast throws unless the items source's default view is a
            // ListCollectionView.
            var collectionView = (ListCollectionView)CollectionViewSource.GetDefaultView(grid.ItemsSource);
            collectionView.CustomSort = new LocoDataGridSorting(e.Column);
            e.Handled = true;
        }
    }
}
