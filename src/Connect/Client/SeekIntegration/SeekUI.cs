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
        private SeekClientProvider p;
        public SeekUI(SeekClientProvider pr)
        {
            p = pr;
        }
        #region results view
        public Control Control
        {
            get { return p.GetClientControl(); }
        }
        #endregion
    }
}
