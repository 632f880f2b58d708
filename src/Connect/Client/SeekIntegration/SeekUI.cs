/*
 * Exposes the client provider's host control as the results view; every read of Control returns
 * that same control.
 */
using Connect.Client.ProviderFramework.Currency.Interfaces;
using System.Windows.Controls;

namespace Connect.Client.SeekIntegration
{
    public class SeekUI : IResultsView
    {
        private SeekClientProvider _provider;
        public SeekUI(SeekClientProvider provider)
        {
            _provider = provider;
        }
        #region results view
        public Control Control
        {
            get { return _provider.GetClientControl(); }
        }
        #endregion
    }
}
