/*
 * Wraps a StatusControl built once, in the constructor, for the given client provider, and returns
 * that same instance as the status view's control.
 */
using Connect.Client.ClientContract;
using Connect.Client.ProviderFramework.Currency.Interfaces;
using Connect.Client.SeekIntegration.Controls;
using System.Windows.Controls;

namespace Connect.Client.SeekIntegration
{
    internal class NewProviderStatusView : IStatusView
    {
        StatusControl _statusControl;
        internal NewProviderStatusView(IClientProvider prov)
        {
            _statusControl = new StatusControl(prov);
        }

        #region IStatusView
        public Control Control
        {
            get { return _statusControl; }
        }
        #endregion
    }
}
