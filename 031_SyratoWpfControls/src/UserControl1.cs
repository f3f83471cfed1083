using System.Windows.Controls;

namespace SyratoWpfControls
{
    /// <summary>
    /// Loading circle: shows an indeterminate progress while data is loaded.
    /// </summary>
    public class UserControl1 : UserControl
    {
        public UserControl1()
        {
            Content = new ProgressBar { IsIndeterminate = true, Width = 120, Height = 16 };
        }
    }
}
