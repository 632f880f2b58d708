/*
 * Code-behind for a user control whose only logic is a constructor that loads its XAML-defined
 * content through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using elraRo.Client.SeekIntegration.Currency;

namespace elraRo.Client.SeekIntegration.Controls
{
	/// <summary>
	///   Interaction logic for HostControl.xaml
	/// </summary>
	public partial class HostControl : UserControl
	{

		public HostControl()
		{
			this.InitializeComponent();
		}
	}

}
