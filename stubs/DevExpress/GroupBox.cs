// Stand-in for DevExpress.Xpf.LayoutControl.GroupBox: a WPF GroupBox (header and content) under
// the XAML namespace that part 022's MainWindow names.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/layoutcontrol", "DevExpress.Xpf.LayoutControl")]

namespace DevExpress.Xpf.LayoutControl
{
    public class GroupBox : System.Windows.Controls.GroupBox
    {
    }
}
