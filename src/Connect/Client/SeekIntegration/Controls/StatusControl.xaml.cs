/*
 * Shows the provider's total hit count in a label, formatted with the ResultCountStatusDisplay
 * resource. The label is set once in the constructor and again whenever the provider raises
 * PropertyChanged for TotalHits. A count of -1 is ignored, so the label keeps the last count
 * shown. The finalizer removes the subscription and swallows any exception from doing so.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Connect.Client.ClientContract;
using Connect.Client.ProviderFramework;
using Connect.Client.SeekIntegration.Resources;
using UserControl = System.Windows.Controls.UserControl;

namespace Connect.Client.SeekIntegration.Controls {
	/// <summary>
	///     Interaction logic for StatusControl.xaml
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is used by RDC and to adhere to the interface contracts")]
	public partial class StatusControl : UserControl {
		[SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", Justification = "This is used by RDC and to adhere to the interface contracts")]
		private IClientProvider _prov;

		internal StatusControl(IClientProvider prov) {
			InitializeComponent();
			_prov = prov;
			lblStatus.Content = (string.Format(Connect.Client.SeekIntegration.Resources.Resources.ResultCountStatusDisplay, _prov.TotalHits));
			_prov.PropertyChanged += prov_PropertyChanged;
		}

		private void prov_PropertyChanged(object sender, PropertyChangedEventArgs e) {
			// If TotalHits becomes -1, the label keeps its previous text.
			if (e.PropertyName == "TotalHits" && _prov.TotalHits != - 1) {
				lblStatus.Content = (string.Format(Connect.Client.SeekIntegration.Resources.Resources.ResultCountStatusDisplay, _prov.TotalHits));
			}
		}

		~StatusControl() {
			try {
				if (_prov != null) {
					_prov.PropertyChanged -= prov_PropertyChanged;
				}
			}
			catch {
			}
		}
	}
}
