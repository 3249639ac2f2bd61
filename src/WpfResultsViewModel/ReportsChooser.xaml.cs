/*
 * A dialog that asks the user whether to open or build a report. ApplyOptionState sets which
 * choice is available and preselected. Choose marks the dialog confirmed and closes it, so the
 * caller reads Confirmed after the window closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace WpfResultsViewModel
{
    /// <summary>
    /// Interaction logic for ReportsChooser.xaml
    /// </summary>
    public sealed partial class ReportsChooser : Window
    {
        /// <summary>
        /// Stays false if the window is closed any way other than through Choose.
        /// </summary>
        public Boolean Confirmed = false;
       
        public ReportsChooser()
        {
            this.InitializeComponent();
        }

        public void ApplyOptionState(Boolean b)
        {
            if (b == true)
            {
                this.openReport.IsEnabled = true;
                this.openReport.IsChecked = true;
            }
            else
            {
                // With openReport disabled, buildReport is checked so the selection does not stay
                // on the disabled option.
                this.openReport.IsEnabled = false;
                this.buildReport.IsChecked = true;
            }
        }

        private void Choose(object sender, RoutedEventArgs e)
        {
            Confirmed = true;
            this.Close();
        }
    }
}
