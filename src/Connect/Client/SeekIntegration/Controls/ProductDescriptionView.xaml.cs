using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
namespace Connect.Client.SeekIntegration.Controls
{
    /// <summary>
    /// Interaction logic for ProductDescriptionView.xaml
    /// </summary>
    public partial class ProductDescriptionView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0"), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Internal. Popoulated by InitializeComponent.")]
        internal System.Windows.Controls.TextBlock NoDescriptionTextBlock;
        private bool _contentLoaded;
        public ProductDescriptionView()
        {
            this.InitializeComponent();
            this.NoDescriptionTextBlock.Text = Connect.Client.SeekIntegration.Resources.Resources.NoDescription;
        }
        private void Hyperlink_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                Connect.Client.SeekIntegration.SeekServiceProxy.Objects.Entry entry = this.DataContext as Connect.Client.SeekIntegration.SeekServiceProxy.Objects.Entry;
                System.Uri sourceUri;
                if (null != entry && !string.IsNullOrEmpty(entry.ViewSourceLink)
                    && System.Uri.TryCreate(entry.ViewSourceLink, System.UriKind.Absolute, out sourceUri)
                    && (sourceUri.Scheme == System.Uri.UriSchemeHttp || sourceUri.Scheme == System.Uri.UriSchemeHttps))
                {
                    System.Diagnostics.Process.Start(sourceUri.AbsoluteUri);
                }
            }
            catch (System.Exception exception)
            {
                Connect.Client.ProviderFramework.ContentExplorerSharedApplication.HandleException(exception);
            }
        }
        [System.Diagnostics.DebuggerNonUserCode, System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            System.Uri resourceLocator = new System.Uri("/Connect.Client.Seek;component/controls/productdescriptionview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocator);
        }
        [System.Diagnostics.DebuggerNonUserCode, System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0"), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            int num = connectionId;
            if (num != 1)
            {
                if (num != 2)
                {
                    this._contentLoaded = true;
                    return;
                }
                this.NoDescriptionTextBlock = (System.Windows.Controls.TextBlock)target;
                return;
            }
            ((Hyperlink)target).Click += new System.Windows.RoutedEventHandler(this.Hyperlink_Click);
        }
    }
}
