using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace WpfResultsViewModel
{
    public sealed partial class DeviceGridStyle : ResourceDictionary
    {
        void SortOnAlphnume(object dataGrid, DataGridSortingEventArgs e)
        {
            DataGrid o = (DataGrid)dataGrid;
            // Cast fails unless ItemsSource yields a ListCollectionView, as an IList does.
            var view = (ListCollectionView)CollectionViewSource.GetDefaultView(o.ItemsSource);
            var customer = new DeviceGridSorting(e.Column);
            view.CustomSort = customer;

            // Handled stops the DataGrid's built-in sort from replacing the custom comparer.
            e.Handled = true;
        }
    }
}
