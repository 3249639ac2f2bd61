/*
 * Replaces the DataGrid's built-in column sorting with a StructureGridSorting comparer built from
 * the clicked column. The comparer is installed as the CustomSort of the grid's default collection
 * view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace WpfResultsViewModel
{
    /// <summary>
    /// Interaction logic for StructureGridStyle.xaml
    /// </summary>
    public sealed partial class StructureGridStyle : ResourceDictionary
    {
        public StructureGridStyle()
        {
        }

        private void dataGrid_Sorting(object sender, DataGridSortingEventArgs e){
            DataGrid thisGrid = (DataGrid)sender;
            // The cast assumes a ListCollectionView, which WPF creates for IList sources; other
            // ItemsSource types would throw InvalidCastException.
            ListCollectionView lcv = (ListCollectionView)CollectionViewSource.GetDefaultView(thisGrid.ItemsSource);

            StructureGridSorting cs = new StructureGridSorting(e.Column);
            lcv.CustomSort = cs;
            // Marking the event handled stops the DataGrid from applying its own SortDescriptions
            // on top of CustomSort.
            e.Handled = true;
        }
    }
}
