/*
 * Code-behind for the technical-specs list that backs Copy and Select All command bindings on
 * ProductSpecsListView. Copy puts each selected NormalizedAttribute on the clipboard as a "name
 * value" line.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Connect.Client.ProviderFramework;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;

namespace Connect.Client.SeekIntegration.Controls
{
    /// <summary>
    /// Technical Specs info view
    /// </summary>
    public partial class ProductSpecView : UserControl
    {
        public ProductSpecView()
        {
            InitializeComponent();
        }

        private void CopyCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Copy is enabled whenever the SelectedItems collection exists, even when it is empty;
            // the executed handler then leaves the clipboard alone.
            e.CanExecute = !(this.ProductSpecsListView.SelectedItems == null);
        }

        private void CopyCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.ProductSpecsListView.SelectedItems == null)
            {
                return;
            }

            // Example: selected attributes Width/10 mm and Height/5 mm produce "Width 10 mm" and
            // "Height 5 mm", each followed by a newline; selected items that are not attributes
            // are skipped.
            string itemText = string.Empty;
            foreach (object item in this.ProductSpecsListView.SelectedItems)
            {
                NormalizedAttribute tmpAttribute = item as NormalizedAttribute;
                if (tmpAttribute != null)
                {
                    itemText += tmpAttribute.DisplayName + " " + tmpAttribute.DisplayValue + Environment.NewLine;
                }
            }

            // The clipboard is written only if at least one selected item was an attribute.
            if (!string.IsNullOrEmpty(itemText))
            {
                Clipboard.SetText(itemText);
            }
        }

        private void SelectAllCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Select All is enabled only when the list holds at least one item.
            e.CanExecute = this.ProductSpecsListView.Items.Count > 0;
        }

        private void SelectAllCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.ProductSpecsListView.Items.Count > 0)
            {
                this.ProductSpecsListView.SelectAll();
            }
        }


    }
}
