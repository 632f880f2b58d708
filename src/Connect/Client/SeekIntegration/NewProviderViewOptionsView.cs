/*
 * Provides the generic view-options panel and lets the host step through the icon sizes offered by
 * the provider's view options; the choices and the starting size are read once, at construction.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using Connect.Client.ClientContract;
using Connect.Client.ClientUI.Controls;
using Connect.Client.ProviderFramework.Currency.Interfaces;

namespace Connect.Client.SeekIntegration
{
    // only used for the 'CurrentView' when another tab replaces the Product tab 'type' views (Search, ProductDetail, etc)
    internal class NewProviderViewOptionsView : IViewOptionsView
    {
        ViewOptionsControl _voc;
        IClientProvider _provider;
        List<double> _iconSizes;
        double _currentSize;
        internal NewProviderViewOptionsView(IClientProvider provider)
        {
            _provider = provider;
            _iconSizes = provider.ViewOptions.ViewIconSizeChoices; // these are the same for the network, so just get it from the current provider
            _voc = new ViewOptionsControl(provider.ViewOptions);
            _currentSize = provider.ViewOptions.ViewIconSize; // these are the same for the network, so just get it from the current provider
        }
        #region IViewOptions Control

        public Control Control
        {
            get { return _voc; }
        }

        public void NextOption()
        {
            // Moves to the next size in the list, wrapping from the last to the first. If the
            // current size is not in the list, FindIndex gives -1 and the increment picks the
            // first. With sizes {16, 32, 48} and 48 current, the next is 16. The chosen size is
            // both remembered here and written to the provider.
            int i = _iconSizes.FindIndex(delegate(double v) { return (v == _currentSize); });
            if (i == (_iconSizes.Count - 1))
                i = 0;
            else
                i++;
            _currentSize = _provider.ViewOptions.ViewIconSize = _iconSizes[i];
        }
        #endregion
    }
}
