/*
 * Event handler signature receiving the sender and DownloadFinishedEventArgs.
 */
namespace VelvoRo.Executeables.VelvoRoMainWindow_.ViewModels
{
    public delegate void DownloadElementViewModelFinishedHandler(object sender,DownloadFinishedEventArgs args);
}
