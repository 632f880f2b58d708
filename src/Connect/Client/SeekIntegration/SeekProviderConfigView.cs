/*
 * Supplies the configuration panel as a new SeekAdminControl wrapped around the client provider,
 * built again on every read of Control. ApplyChanges does nothing.
 */
using System.Windows.Controls;
using Connect.Client.ProviderFramework.Currency.Interfaces;
using Connect.Client.SeekIntegration.Controls;

namespace Connect.Client.SeekIntegration
{
    // This is the custom control shown in the provider folder in the Tabbed Browser (left navigation pane) when the proivder is expanded - its the bucket for all the child folders node (Browsable, statistics)
    internal class SeekProviderConfigView : IConfigurationView
    {
        SeekClientProvider _p;
        internal SeekProviderConfigView(SeekClientProvider p)
        {
            _p = p;
        }
        #region IConfigView
        public Control Control
        {
            get { return new SeekAdminControl(_p); }
        }

        public void ApplyChanges()
        {
        }
        #endregion
    }
}
