/*
 * Replaces the WPF mouse override cursor while the object is alive and restores the previous one
 * on Dispose, for use in a using block.
 */
using System;
using System.Windows.Input;

namespace WpfResultsViewModel.Utils
{
    class TemporaryCursor : IDisposable
    {
        private Cursor PreviousCursor;

        public TemporaryCursor(Cursor cursor)
        {
            PreviousCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = cursor;
        }

        void IDisposable.Dispose()
        {
            Mouse.OverrideCursor = PreviousCursor;
        }
    }
}
