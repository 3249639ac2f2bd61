// Stand-in for the outside Additionals library: a small status window with a text, a detail line
// and a progress bar.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Additionals
{
    public class frmStatus : Window
    {
        readonly TextBlock text = new TextBlock();
        readonly TextBlock detail = new TextBlock();
        readonly ProgressBar bar = new ProgressBar { Height = 16, Width = 300 };
        int steps;

        public frmStatus()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            StackPanel panel = new StackPanel { Margin = new Thickness(10) };
            panel.Children.Add(text);
            panel.Children.Add(detail);
            panel.Children.Add(bar);
            Content = panel;
        }

        public void SetValue(string text, string detail, double percent)
        {
            this.detail.Text = detail;
            SetValue(text, percent);
        }

        public void SetValue(string text, double percent)
        {
            Title = text;
            this.text.Text = text;
            bar.Value = percent;
        }

        /// <summary>Handler of a step finished by a long job: counts the steps in the detail line.</summary>
        public void Next(object sender, EventArgs e)
        {
            steps++;
            detail.Text = steps.ToString();
        }
    }
}
