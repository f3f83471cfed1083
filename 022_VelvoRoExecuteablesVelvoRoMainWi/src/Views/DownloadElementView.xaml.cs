/*
 * Code-behind for one download entry: it binds the view to its DownloadElementViewModel and
 * forwards each link click to a view-model method for cancel, restart, open directory and run
 * setup. The view model begins the download once the control raises Loaded, and when the view
 * model reports completion the progress bar switches to indeterminate. The link rows flip between
 * horizontal and vertical depending on the control's width, and the delete link detaches the
 * control from its parent panel.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VelvoRo.Executeables.VelvoRoMainWindow_.ViewModels;

namespace VelvoRo.Executeables.VelvoRoMainWindow_.Views
{
    /// <summary>
    /// Interaction logic for DownloadElementView.xaml
    /// </summary>
    public partial class DownloadElementView
    {
        private readonly DownloadElementViewModel _viewModel;


        public DownloadElementView(DownloadElementViewModel viewModel)
        {
            _viewModel = viewModel;
            InitializeComponent();
            // DataContext is assigned after InitializeComponent, so the bindings declared in XAML
            // resolve against the view model.
            DataContext = viewModel;
            _viewModel.DownloadFinished += ViewModelOnDownloadFinished;
            // The download starts once the view is shown in the download panel.
            Loaded += (sender, args) => _viewModel.DownloadElementLoaded();

        }

        private void ViewModelOnDownloadFinished(object sender, EventArgs eventArgs)
        {
            // The progress bar change is queued on the control's Dispatcher because WPF controls
            // may only be touched from their owning thread, and DownloadFinished can be raised
            // from another thread.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                ProgressBarDl.IsIndeterminate = true;
            }));
        }

        private void StopLink_OnRequestNavigate(object sender, RoutedEventArgs routedEventArgs)
        {
            _viewModel.RaiseCancelDownload();
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Below 80 device-independent pixels the links stack vertically with no margins; at 80
            // or wider they sit side by side with a left spacing of 10, except ShowDirectoryLink,
            // which keeps a margin of 0.
            if (ActualWidth < 80)
            {
                PauseCancelStackPanel.Orientation = Orientation.Vertical;
                ExecutingLinksPanel.Orientation = Orientation.Vertical;

                CancelLink.Margin = new Thickness(0);
                RemainingText.Margin = new Thickness(0);
                ShowDirectoryLink.Margin = new Thickness(0);
                ExecuteLink.Margin = new Thickness(0);
            }
            else
            {
                PauseCancelStackPanel.Orientation = Orientation.Horizontal;
                ExecutingLinksPanel.Orientation = Orientation.Horizontal;

                CancelLink.Margin = new Thickness(10, 0, 0, 0);
                RemainingText.Margin = new Thickness(10, 0, 0, 0);
                ShowDirectoryLink.Margin = new Thickness(0, 0, 0, 0);
                ExecuteLink.Margin = new Thickness(10, 0, 0, 0);
            }
        }

        /// <summary>
        /// If the parent is not a Panel, for example a ContentControl, the click does nothing.
        /// </summary>
        private void DeleteControlHyperlinkClicked(object sender, RoutedEventArgs e)
        {
            //Cast ParentElement to Panel
            var panel = (Parent as Panel);

            // remove this view from panel
            if (panel != null) panel.Children.Remove(this);
        }

        private void RestartDownloadHyperlinkClicked(object sender, RoutedEventArgs e)
        {
            _viewModel.RestartDownload();
        }

        #region Executing Links

        private void OpenDirectoryClicked(object sender, RoutedEventArgs e)
        {
            _viewModel.OpenDirectory();
        }

        private void ExecuteSetupClicked(object sender, RoutedEventArgs e)
        {
            _viewModel.ExecuteSetup();
        }
        #endregion
    }
}
