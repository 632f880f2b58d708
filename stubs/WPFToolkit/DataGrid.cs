// Stand-in for the WPF Toolkit's DataGrid (namespace Microsoft.Windows.Controls), which is not served
// here: the grid and its template column are the framework's own, under the toolkit's names and xmlns.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/wpf/2008/toolkit", "Microsoft.Windows.Controls")]

namespace Microsoft.Windows.Controls
{
    public class DataGrid : System.Windows.Controls.DataGrid
    {
    }

    public class DataGridTemplateColumn : System.Windows.Controls.DataGridTemplateColumn
    {
    }
}
