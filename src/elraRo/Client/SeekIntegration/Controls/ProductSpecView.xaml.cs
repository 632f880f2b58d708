/*
 * Lists a product's specifications in a two-column grid and handles Copy and Select All, from the
 * context menu or the keyboard, by reading the list's selection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;

namespace elraRo.Client.SeekIntegration.Controls
{
    public partial class ProductSpecView : UserControl
    {
        public ProductSpecView()
        {
            InitializeComponent();
        }

        private void CopyCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled whenever the selection collection exists, even with nothing selected; the
            // executed handler then copies nothing.
            e.CanExecute = ProductSpecsListView.SelectedItems != null;
        }

        private void CopyCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (ProductSpecsListView.SelectedItems == null)
            {
                return;
            }

            // Each selected NormalizedAttribute becomes one line of name and value joined by a
            // space, such as Width 600 mm. Other item types are skipped, and the clipboard is left
            // untouched when no line was built.
            string text = string.Empty;
            foreach (object item in ProductSpecsListView.SelectedItems)
            {
                NormalizedAttribute attribute = item as NormalizedAttribute;
                if (attribute != null)
                {
                    text = text + attribute.DisplayName + " " + attribute.DisplayValue + Environment.NewLine;
                }
            }

            if (!string.IsNullOrEmpty(text))
            {
                Clipboard.SetText(text);
            }
        }

        private void SelectAllCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = ProductSpecsListView.Items.Count > 0;
        }

        private void SelectAllCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (ProductSpecsListView.Items.Count > 0)
            {
                ProductSpecsListView.SelectAll();
            }
        }
    }
}
