/*
 * Downloads one setup file for a list entry and reports the result. DownloadElementLoaded builds
 * the download URI, runs DownloadFile on the injected scheduler, and then raises
 * DownloadElementViewFinished with Failed, Aborted or Success. DownloadFile starts the WebClient
 * download next to two loops that, once a second, turn the figures written by the progress
 * callback into a speed and a remaining time. The completion callback sets DownloadIsCompleted,
 * which ends those loops; on success it renames the ".download" file if it is an executable, swaps
 * the button visibilities and raises DownloadFinished. RaiseCancelDownload cancels both the token
 * and the client, and RestartDownload then runs the whole sequence again with a fresh token.
 */
namespace VelvoRo.Executeables.VelvoRoMainWindow_.ViewModels
{
    using VelvoRo.Components.WebDataAccess;
    using VelvoRo.DataContracts.DataContracts_;
    using VelvoRo.DataContracts.OperationContracts_;
    using VelvoRo.Executeables.VelvoRoMainWindow_.TaskScheduler;
    using VelvoRo.Executeables.VelvoRoMainWindow_.Views.Data;
    using Common.Logging;
    using IConfigurationReader = VelvoRo.DataContracts.OperationContracts_.IConfigurationReader;
    using Prism.Mvvm;
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;

    public class DownloadElementViewModel : BindableBase
    {
        private DownloadingElement _downloadingElement;
        private readonly IFileDataAccess _fileDataAccess;
        private readonly IConfigurationReader _configurationReader;
        private readonly IProductsConfigServiceClient _productsConfigServiceClient;
        private Visibility _downloadButtonVisibility;
        private Visibility _fileButtonVisibility;
        /// <summary>
        /// Set by RaiseCancelDownload and cleared by RestartDownload; RestartDownload does nothing
        /// while this is false.
        /// </summary>
        private bool _cancelWasPressed;
        /// <summary>
        /// Kept so RaiseCancelDownload can call CancelAsync on the running download; it is null
        /// until the first download starts.
        /// </summary>
        private WebClient _client;
        private readonly LimitedConcurrencyLevelTaskScheduler _taskScheduler;
        private readonly ILog _log;
        /// <summary>
        /// Every branch of the completion callback sets this; the speed and remaining-time loops
        /// poll it and stop once it is true.
        /// </summary>
        private bool _downloadIsCompleted;
        /// <summary>
        /// Handed from the completion callback to DownloadFile, which rethrows it so the scheduler
        /// task faults; cleared at each start.
        /// </summary>
        private Exception _downloadError;
        /// <summary>
        /// Replaced at each start, so a cancel reaches only the token of the current run.
        /// </summary>
        private CancellationTokenSource CancellationTokenSource;

        public bool DownloadIsCompleted
        {
            get
            {
                return _downloadIsCompleted;
            }

            set
            {
                SetProperty(ref _downloadIsCompleted, value);
            }
        }

        public event DownloadFinishedEventHandler DownloadFinished;
        public event NoSufficientRightsForDownloadEvenHandler NoSufficientRights;
        public event SignalDownloadtaskStartedEventHandler DownloadStarted;
        public event DownloadElementViewModelFinishedHandler DownloadElementViewFinished;

        public bool CancelWasPressed
        {
            get
            {
                return _cancelWasPressed;
            }

            set
            {
                SetProperty(ref _cancelWasPressed, value);
            }
        }

        public Visibility FileButtonVisibility
        {
            get
            {
                return _fileButtonVisibility;
            }

            set
            {
                SetProperty(ref _fileButtonVisibility, value);
            }
        }

        public Visibility DownloadButtonVisibility
        {
            get
            {
                return _downloadButtonVisibility;
            }

            set
            {
                SetProperty(ref _downloadButtonVisibility, value);
            }
        }

        public DownloadingElement DownloadingElement
        {
            get
            {
                return _downloadingElement;
            }

            set
            {
                SetProperty(ref _downloadingElement, value);
            }
        }

        #region public methods
        public DownloadElementViewModel(
            OnlineSetupInfo onlineSetupInfo,
            IFileDataAccess fileDataAccess,
            IConfigurationReader configurationReader,
            IProductsConfigServiceClient productsConfigServiceClient, 
            LimitedConcurrencyLevelTaskScheduler taskScheduler)
        {
            OnlineSetupInfo = onlineSetupInfo;
            _fileDataAccess = fileDataAccess;
            _configurationReader = configurationReader;
            _productsConfigServiceClient = productsConfigServiceClient;
            _taskScheduler = taskScheduler;

            DownloadIsCompleted = false;
            // Progress starts empty; the real totals come with the first progress callback.
            DownloadingElement = new DownloadingElement
            {
                ApplicationName = OnlineSetupInfo.ApplicationSetupName, 
                BytesReceived = 0, 
                TotalBytesToReceive = 1
            };

            FileButtonVisibility = Visibility.Collapsed;
            _log = LogManager.GetLogger<DownloadElementViewModel>();
            CancellationTokenSource = new CancellationTokenSource();
        }

        /// <summary>
        /// Because this is async void, callers cannot await it and learn the outcome only through
        /// the events.
        /// </summary>
        public async void DownloadElementLoaded()
        {
            CancellationTokenSource = new CancellationTokenSource();
            DownloadIsCompleted = false;
            _downloadError = null;
            Guid downloadTaskId = Guid.NewGuid();
            SignalJobStart(new DownloadEventArgs(downloadTaskId));

            var downloadFile = OnlineSetupInfo;
            // The ".dat" address becomes an ".exe" address and is then URL-decoded; for example
            // ".../Setup%20A.dat" becomes ".../Setup A.exe".
            var uriString = downloadFile.DownloadUri.OriginalString.Replace(".dat", ".exe");
            var decodedUriString = WebUtility.UrlDecode(uriString);
            // For setup names containing "Update_", that name inside the URI is replaced with the
            // file name mapped to the AppName in ProductsWithSetups.
            decodedUriString = downloadFile.ApplicationSetupName.Contains("Update_")
                ? decodedUriString.Replace(downloadFile.ApplicationSetupName, _productsConfigServiceClient.SyratoProductsWithSetups.ProductsWithSetups[downloadFile.AppName])
                : decodedUriString;

            var downloadUri = new Uri(decodedUriString);
            // Captured now, so a RaiseCancelDownload during this run is still seen by
            // AfterDownload.
            var token = CancellationTokenSource.Token;
            // If the token is cancelled before the scheduler starts the task, the task ends as
            // canceled, and AfterDownload reports that as Failed.
            await Task.Factory.StartNew(() =>
            {
                DownloadFile(downloadFile.AppName, downloadUri);
            }, token, TaskCreationOptions.None, _taskScheduler).ContinueWith(jobTask => AfterDownload(jobTask, downloadTaskId, token));

            // This runs only after AfterDownload has finished, because the await covers the
            // continuation, so it cannot turn a finished run into Aborted.
            CancellationTokenSource.Cancel();
        }

        /// <summary>
        /// The order of the checks matters: a faulted or canceled task gives Failed, a cancel
        /// during the run gives Aborted, and anything else gives Success. A WebClient cancel sets
        /// no _downloadError, so a user cancel ends up as Aborted.
        /// </summary>
        private void AfterDownload(Task jobTask, Guid downloadTaskId, CancellationToken token)
        {
            if (jobTask.IsFaulted || jobTask.IsCanceled || jobTask.Exception != null)
            {
                _log.Fatal(m => m("Download fehlgeschlagen"), jobTask.Exception);
                SignalJobDone(new DownloadFinishedEventArgs(downloadTaskId, OnlineSetupInfo.AppName, DownloadStatus.Failed));
                return;
            }

            if (token.IsCancellationRequested)
            {
                SignalJobDone(new DownloadFinishedEventArgs(downloadTaskId, OnlineSetupInfo.AppName, DownloadStatus.Aborted));
                return;
            }

            SignalJobDone(
                new DownloadFinishedEventArgs(downloadTaskId, OnlineSetupInfo.AppName, DownloadStatus.Success));
        }

        private void SignalJobDone(DownloadFinishedEventArgs e)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null delegate.
            DownloadElementViewModelFinishedHandler handler = DownloadElementViewFinished;
            if (handler != null) handler(this, e);
        }

        private void SignalJobStart(DownloadEventArgs e)
        {
            SignalDownloadtaskStartedEventHandler handler = DownloadStarted;
            if (handler != null) handler(this, e);
        }
        #endregion
        #region private helpers
        private void DownloadFile(string appName, Uri downloadUri)
        {
            var calculationTaskTokenSource = new CancellationTokenSource();
            var calculationTaskToken = calculationTaskTokenSource.Token;
            var tasks = new[]
            {
                DownloadTask(appName, downloadUri),
                Task.Run(CalculateRemainingTime),
                CalculateSpeed()
            };
            // Blocks this scheduler thread until the first of the three tasks completes, then
            // cancels the token; the two loops end only through DownloadIsCompleted.
            Task.WhenAny(tasks).Result.Wait(calculationTaskToken);
            calculationTaskTokenSource.Cancel();
            // A failed download ends this task as faulted, so AfterDownload reports it as failed.
            if (_downloadError != null)
            {
                throw _downloadError;
            }
        }

        private async Task DownloadTask(string appName, Uri downloadUri)
        {
            // The target is the mapped setup file name plus ".download" in the configured folder;
            // for example "setup.exe" becomes "setup.exe.download".
            string downloadPath = Path.Combine(_configurationReader.CommonSettings.DownloadPath, _productsConfigServiceClient.SyratoProductsWithSetups.ProductsWithSetups[appName] + ".download");
            string fileWithoutExtension = Path.GetFileNameWithoutExtension(_productsConfigServiceClient.SyratoProductsWithSetups.ProductsWithSetups[appName]);
            string extension = Path.GetExtension(_productsConfigServiceClient.SyratoProductsWithSetups.ProductsWithSetups[appName]);
            int i = 0;
            // If that name is taken, the numbered forms "setup(0).exe.download",
            // "setup(1).exe.download" and so on are tried until a free one is found.
            while (File.Exists(downloadPath))
            {
                downloadPath = Path.Combine(_configurationReader.CommonSettings.DownloadPath, fileWithoutExtension + "(" + i + ")" + extension + ".download");
                i++;
            }

            DownloadingElement.DownloadPath = downloadPath;
            using (_client = new WebClient())
            {
                // The handlers are attached before the download starts, so no progress or
                // completion event is missed.
                _client.DownloadProgressChanged += DownloadProgressCallback;
                _client.DownloadFileCompleted += ClientOnDownloadFileCompleted;
                _client.DownloadFileAsync(downloadUri, downloadPath);
            }
        }

        private void ClientOnDownloadFileCompleted(object sender, AsyncCompletedEventArgs asyncCompletedEventArgs)
        {
            if (asyncCompletedEventArgs.Cancelled)
            {
                DownloadIsCompleted = true;
                // The partial file is deleted and the figures are reset to zero, so a restart
                // begins with an empty progress display.
                File.Delete(DownloadingElement.DownloadPath);
                DownloadingElement.BytesReceived = 0;
                DownloadingElement.ProgressPercentage = 0;
                DownloadingElement.BytesReceivedAsString = "0";
            }
            else if (asyncCompletedEventArgs.Error != null)
            {
                // The unfinished file is neither renamed nor offered; DownloadFile reports the error.
                _downloadError = asyncCompletedEventArgs.Error;
                DownloadIsCompleted = true;
            }
            else
            {
                DownloadIsCompleted = true;
                // The file is renamed before the file button appears, so that ExecuteSetup finds
                // the path without ".download".
                RenameFile();
                DownloadButtonVisibility = Visibility.Collapsed;
                FileButtonVisibility = Visibility.Visible;
                OnDownloadFinished(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The file keeps its new name only if it starts with the executable signature; otherwise
        /// it is deleted and NoSufficientRights is raised.
        /// </summary>
        private void RenameFile()
        {
            try
            {
                string downloadedFileName = DownloadingElement.DownloadPath;
                bool fileIsExecuteable = CheckIfFileIsExecuteable(downloadedFileName);
                if (fileIsExecuteable)
                {
                    var newFileName = DownloadingElement.DownloadPath.Replace(".download", "");
                    // File.Move throws if the target already exists, so an older copy is deleted
                    // first.
                    if (File.Exists(newFileName))
                    {
                        File.Delete(newFileName);
                    }

                    File.Move(DownloadingElement.DownloadPath, newFileName);
                }
                else
                {
                    File.Delete(downloadedFileName);
                    OnNoSufficientRights(EventArgs.Empty);
                }
            }
            catch (Exception exception)
            {
                // Errors are only written to the console; in that case the file keeps its
                // ".download" name, and DownloadFinished is still raised.
                Console.WriteLine(exception);
            }
        }

        /// <summary>
        /// Reads the first two bytes; "MZ" is the DOS/Windows executable header. A file shorter
        /// than two bytes leaves zero bytes and returns false.
        /// </summary>
        private bool CheckIfFileIsExecuteable(string downloadedFileName)
        {
            var sigBytes = new byte[2];
            using (var file = File.Open(downloadedFileName, FileMode.Open))
            {
                file.Read(sigBytes, 0, 2);
            }

            var str = Encoding.UTF8.GetString(sigBytes);
            return str == "MZ";
            // magicNumber == "MZ" -> ausführbare Datei
        }

        /// <summary>
        /// BytesReceived and TotalBytesToReceive are in MiB, and multiplying by 1024 gives KiB to
        /// match the KiB/s speed. For example, 40 of 100 MiB received at "2048.00" gives 61440/2048
        /// = 30 seconds, shown as 00:00:30.
        /// </summary>
        private async Task CalculateRemainingTime()
        {
            while (!DownloadIsCompleted)
            {
                System.Threading.Thread.Sleep(1000);
                if (!string.IsNullOrWhiteSpace(DownloadingElement.CurrentSpeed))
                {
                    var currentBytes = DownloadingElement.BytesReceived*Math.Pow(2, 10);
                    var currentSpeed = double.Parse(DownloadingElement.CurrentSpeed);
                    var totalBytes = DownloadingElement.TotalBytesToReceive*Math.Pow(2, 10);
                    var totalSeconds = (totalBytes - currentBytes)/currentSpeed;
                    // The seconds are split into parts; for example 3725 seconds gives 1 hour, 125
                    // seconds left over, then 2 minutes and 5 seconds, shown as 01:02:05.
                    var remainingHours = (int) totalSeconds/3600;
                    totalSeconds = totalSeconds%3600;
                    var remainingMinutes = (int) totalSeconds/60;
                    var remainingSeconds = (int) totalSeconds%60;
                    DownloadingElement.RemainingTime = string.Format("voraussichtliche Dauer: {0}",
                        new TimeSpan(remainingHours, remainingMinutes, remainingSeconds));
                }
            }

            DownloadingElement.RemainingTime = string.Empty;
        }

        /// <summary>
        /// The speed is the MiB gained over one second, times 1024; for example 1.5 MiB more gives
        /// "1536.00" KiB/s. The remaining-time loop parses this string.
        /// </summary>
        private async Task CalculateSpeed()
        {
            while (!DownloadIsCompleted)
            {
                var oldValue = DownloadingElement.BytesReceived;
                System.Threading.Thread.Sleep(1000);
                var newValue = DownloadingElement.BytesReceived;
                var speed = (newValue - oldValue);
                DownloadingElement.CurrentSpeed = string.Format("{0:0.00}", speed*Math.Pow(2, 10));
            }

            DownloadingElement.CurrentSpeed = string.Format("{0:0.00}", 0);
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void DownloadProgressCallback(object sender, DownloadProgressChangedEventArgs e)
        {
            // Bytes are converted to MiB (2^20); for example 52428800 bytes gives 50, shown as
            // "50.0".
            DownloadingElement.BytesReceived = ConvertBytesToMegabytes(e.BytesReceived);
            DownloadingElement.TotalBytesToReceive = ConvertBytesToMegabytes(e.TotalBytesToReceive);
            DownloadingElement.BytesReceivedAsString = string.Format("{0:0.0}", e.BytesReceived/Math.Pow(2, 20));
            DownloadingElement.TotalBytesToReceiveAsString =
                string.Format("{0:0.0}", e.TotalBytesToReceive/Math.Pow(2, 20));
            // Turns the 0–100 percentage into a 0–1 fraction; for example 45 becomes 0.45.
            DownloadingElement.ProgressPercentage = e.ProgressPercentage/100d;
        }

        private double ConvertBytesToMegabytes(double bytesReceived)
        {
            return bytesReceived/Math.Pow(2, 20);
        }
        #endregion
        #region methods for public usage
        /// <summary>
        /// The token cancel makes AfterDownload report the run as Aborted or Failed, and
        /// CancelAsync makes the completion callback delete the partial file.
        /// </summary>
        public void RaiseCancelDownload()
        {
            CancelWasPressed = true;
            CancellationTokenSource.Cancel(true);
            if (_client != null)
            {
                _client.CancelAsync();
            }
        }

        /// <summary>
        /// Runs again only after a cancel, so a running or finished download is not started a
        /// second time.
        /// </summary>
        public void RestartDownload()
        {
            if (!CancelWasPressed)
            {
                return;
            }

            CancelWasPressed = false;
            DownloadElementLoaded();
        }

        protected virtual void OnDownloadFinished(EventArgs e)
        {
            DownloadFinished?.Invoke(this, e);
        }

        /// <summary>
        /// Hands the folder path to the shell, which opens that folder.
        /// </summary>
        public void OpenDirectory()
        {
            var finfo = new FileInfo(DownloadingElement.DownloadPath);
            var pathToOpen = finfo.DirectoryName;
            System.Diagnostics.Process.Start(pathToOpen);
        }

        /// <summary>
        /// The path without ".download" is the name RenameFile gives an executable that was
        /// downloaded successfully.
        /// </summary>
        public void ExecuteSetup()
        {
            var pathToExecute = DownloadingElement.DownloadPath.Replace(".download", "");
            System.Diagnostics.Process.Start(pathToExecute);
        }

        protected virtual void OnNoSufficientRights(EventArgs e)
        {
            NoSufficientRights?.Invoke(this, e);
        }
        #endregion
        public OnlineSetupInfo OnlineSetupInfo { get; set; }
    }
}
