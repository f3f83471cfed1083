/*
 * Window that lists download notifications; the view model is bound only to the
 * NotificationsProtocol element, not the whole window, and the close button closes the window.
 */
using System.Windows;
using System.Windows.Controls;

namespace VelvoRo.Executeables.VelvoRoMainWindow_.Views
{
    /// <summary>
    /// Interaction logic for DownloadNotificationView.xaml
    /// </summary>
    public partial class DownloadNotificationView
    {
        public DownloadNotificationView(ViewModels.DownloadNotificationViewModel viewModel)
        {
            InitializeComponent();
            NotificationsProtocol.DataContext = viewModel;
        }

        private void CloseClicked(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
