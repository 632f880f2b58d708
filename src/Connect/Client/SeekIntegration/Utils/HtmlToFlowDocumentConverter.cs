using System;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Data;
using System.IO;
using Connect.Client.ProviderFramework;

namespace Connect.Client.SeekIntegration.Utils
{
    /// <summary>
    /// This class represents the implementation for converting a string of Html into a FlowDocument.
    /// </summary>
    public class HtmlToFlowDocumentConverter : IValueConverter
    {
        #region IValueConverter Members
        /// <summary>
        /// This method converts a string of html into a FlowDocument.
        /// </summary>
        /// <param name="value">Source Html string.</param>
        /// <param name="targetType">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (value != null)
                {
                    FlowDocument flowDocument = new FlowDocument();
                    flowDocument.FontFamily = SystemFonts.MessageFontFamily;
                    flowDocument.FontSize = SystemFonts.MessageFontSize;
                    flowDocument.FontStyle = SystemFonts.MessageFontStyle;
                    flowDocument.FontWeight = SystemFonts.MessageFontWeight;
                    flowDocument.IsHyphenationEnabled = true;
                    flowDocument.IsOptimalParagraphEnabled = true;

                    string convertedXaml = HTMLConverter.HtmlToXamlConverter.ConvertHtmlToXaml(value.ToString(), false);

                    using (MemoryStream docStream = new MemoryStream(new UTF8Encoding().GetBytes(convertedXaml)))
                    {
                        TextRange documentTextRange = new TextRange(flowDocument.ContentStart, flowDocument.ContentEnd);
                        documentTextRange.Load(docStream, DataFormats.Xaml);
                    }

                    return flowDocument;
                }
            }
            catch (Exception ex)
            {
                ContentExplorerSharedApplication.HandleException(ex);
                value = null;
            }

            return value;
        }

        /// <summary>
        /// This class does not support ConvertBack.
        /// </summary>
        /// <param name="value">Not used.</param>
        /// <param name="targetType">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
