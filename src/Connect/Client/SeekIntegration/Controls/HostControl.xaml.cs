using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
namespace Connect.Client.SeekIntegration.Controls
{
    /// <summary>
    /// Interaction logic for HostControl.xaml
    /// </summary>
    public partial class HostControl : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        public HostControl()
        {
            this.InitializeComponent();
        }
    }
}
