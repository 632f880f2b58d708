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
        SeekClientProvider _provider;
        internal SeekProviderConfigView(SeekClientProvider provider)
        {
            _provider = provider;
        }
        #region IConfigView
        public Control Control
        {
            get { return new SeekAdminControl(_provider); }
        }

        public void ApplyChanges()
        {
        }
        #endregion
    }
}
