/*
 * Overrides the DataGrid's default column sorting: each sort request installs a
 * TechnologyGridSorting comparer, built from the clicked column, as the CustomSort of the grid's
 * default collection view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace WpfResultsViewModel
{
    /// <summary>
    /// Interaction logic for TechnologyGridStyle.xaml
    /// </summary>
    public sealed partial class TechnologyGridStyle : ResourceDictionary
    {
        public TechnologyGridStyle()
        {
        }

        private void dataGrid_Sorting(object sender, DataGridSortingEventArgs e)
        {
            DataGrid thisGrid = (DataGrid)sender;
            // The default view must be a ListCollectionView (as for IList sources), because only
            // that type exposes CustomSort; otherwise the cast throws.
            ListCollectionView lcv = (ListCollectionView)CollectionViewSource.GetDefaultView(thisGrid.ItemsSource);

            TechnologyGridSorting cs = new TechnologyGridSorting(e.Column);
            lcv.CustomSort = cs;
            // Handling the event keeps the DataGrid's built-in sort from running after the custom
            // comparer is set.
            e.Handled = true;
        }
    }
}
