/*
 * Holds the title and message of a download-complete notice, built once in the constructor from an
 * OnlineSetupInfo.
 */
namespace VelvoRo.Executeables.VelvoRoMainWindow_.ViewModels
{
    using VelvoRo.DataContracts.DataContracts_;
    using Prism.Mvvm;

    public class DownloadNotificationViewModel : BindableBase
    {
        private string _title;
        private string _message;
        public DownloadNotificationViewModel(OnlineSetupInfo onlineSetupInfo)
        {
            OnlineSetupInfo = onlineSetupInfo;
            // A null, empty or whitespace setup name gives the text that all downloads are
            // complete; a setup name "Tool" gives "Download von Tool abgeschlossen".
            Message = string.IsNullOrWhiteSpace(onlineSetupInfo.ApplicationSetupName) ? "Alle Downloads abgeschlossen" : string.Format("Download von {0} abgeschlossen", onlineSetupInfo.ApplicationSetupName);
            Title = "VelvoRo";
        }

        public OnlineSetupInfo OnlineSetupInfo { get; set; }

        public string Message
        {
            get
            {
                return _message;
            }

            set
            {
                this.SetProperty(ref _message, value);
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }

            set
            {
                this.SetProperty(ref _title, value);
            }
        }
    }
}
