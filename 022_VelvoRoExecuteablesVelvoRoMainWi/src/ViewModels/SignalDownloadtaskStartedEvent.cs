/*
 * Event handler signature receiving the sender and DownloadEventArgs.
 */
namespace VelvoRo.Executeables.VelvoRoMainWindow_.ViewModels
{
    public delegate void SignalDownloadtaskStartedEventHandler(object sender, DownloadEventArgs e);
}
