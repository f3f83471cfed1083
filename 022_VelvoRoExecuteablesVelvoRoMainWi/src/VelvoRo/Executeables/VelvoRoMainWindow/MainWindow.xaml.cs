/*
 * Drives a WPF window that lists installed applications, setups in a local download folder and
 * setups offered online, and downloads selected online setups into a chosen folder. The load runs
 * on a pool thread: installed applications, then local setups, then online setups, which are
 * joined against the first two to preselect newer versions. Each download is a resolved view model
 * whose events feed back here: started tasks are tracked by ID, finished ones refresh the lists
 * and raise notices, and the last one may trigger a status mail. A support login replaces the
 * compared online list with an unfiltered one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Forms;
using System.Windows.Media.Animation;
using AutoMapper;
using Common.Logging;
using DevExpress.Xpf.LayoutControl;
using Unity;
using Unity.Resolution;
using VelvoRo.DataContracts.DataContracts_;
using VelvoRo.DataContracts.OperationContracts_;
using VelvoRo.Executeables.VelvoRoMainWindow_.DataPrinter;
using VelvoRo.Executeables.VelvoRoMainWindow_.ViewModels;
using VelvoRo.Executeables.VelvoRoMainWindow_.Views;
using SYRATO.CommonExtensions;

namespace VelvoRo.Executeables.VelvoRoMainWindow_
{
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        

        #region Constructor

        /// <summary>
        /// InitializeComponent must run before GroupBoxDownload is touched, because the named XAML
        /// elements are created by it. The download panel starts hidden with the same narrow
        /// 2-pixel margin that DejustWidth restores, and setting DataContext to the window itself
        /// is what lets the XAML bind to the properties below.
        /// </summary>
        public MainWindow(IUnitOfWork unitOfWork, IConfigurationWriter configurationWriter, IDataPrinter dataPrinter,IUnityContainer unityContainer)
        {
            _log = LogManager.GetLogger<MainWindow>();
            _unitOfWork = unitOfWork;
            _configurationWriter = configurationWriter;
            _dataPrinter = dataPrinter;
            _unityContainer = unityContainer;

            InitializeComponent();
            _downloadTaskIds = new List<Guid>();
            _applicationWithDownloadStatuses = new List<ApplicationWithDownloadStatus>();
            GroupBoxDownload.Visibility = Visibility.Hidden;
            MarginDownloadGroupBox = new Thickness(2, 0, 2, 0);
            DataContext = this;
            // OsaId is read once here from the unit of work and shown with a fixed prefix; no
            // other code in this window sets it again.
            OsaId = "OsaId: " + _unitOfWork.GetOsaId();
            Notifications = new ObservableCollection<DownloadNotificationView>();
        }

        #endregion

        #region Properties


        /// <summary>
        /// Starts empty, so the IsNullOrWhiteSpace checks treat the path as not set until
        /// ReadDownloadPath or the folder dialog fills it.
        /// </summary>
        private string _localSetupsPath = "";
        private readonly IUnitOfWork _unitOfWork;
        private readonly IConfigurationWriter _configurationWriter;
        private readonly IDataPrinter _dataPrinter;
        private readonly IUnityContainer _unityContainer;
        private readonly ILog _log;
        /// <summary>
        /// IDs of downloads reported as started and not yet finished; every access locks on the
        /// list itself. Its emptiness decides whether a start click skips the mail dialog and
        /// whether a finished download was the last one.
        /// </summary>
        private readonly List<Guid> _downloadTaskIds;
        /// <summary>
        /// Per-application outcomes collected as downloads finish; they are sent in the status mail
        /// and replaced by a new empty list only after sending reports success, so outcomes from a
        /// failed send keep accumulating.
        /// </summary>
        private List<ApplicationWithDownloadStatus> _applicationWithDownloadStatuses;
        /// <summary>
        /// The complete installed list from the last GetInstalledApplications call; unlike
        /// InstalledInfoDatas it is never replaced by a filtered list, so the online comparison and
        /// ID lookups see every installed application.
        /// </summary>
        private IEnumerable<InstalledApplicationDatasource> _allInstalledInfoData;
        private bool _supportIsLoggedIn;
        private IEnumerable<string> _emailreceivers;
        private bool _localSetupsPathIsSet;
        /// <summary>
        /// Reused across clicks rather than resolved each time; see the try/catch in
        /// RightMouseButtonClicked and DownloadStartClick.
        /// </summary>
        private SyratoSupportLoginView _loginView;
        private EmailReceiverView _emailReceiverView;
        private List<InstalledApplicationDatasource> _installedInfoDatas;
        private List<LocalSetupInfo> _localSetupInfos;
        private List<OnlineSetupInfo> _onlineSetupInfos;
        private Thickness _marginDownloadGroupBox;
        private string _osaId;
        private bool _downloadGroupBoxIsClosed;

        /// <summary>
        /// Only ever set to true, by GetOnlineSetupsWithSupportLogin; while true, online lists are
        /// loaded and refreshed without comparison against installed and local setups.
        /// </summary>
        public bool SupportIsLoggedIn
        {
            get { return _supportIsLoggedIn; }
            set
            {
                _supportIsLoggedIn = value;
                OnPropertyChanged();
            }
        }

        public bool DownloadButtonIsEnabled
        {
            get { return _downloadButtonIsEnabled; }
            set
            {
                _downloadButtonIsEnabled = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<DownloadNotificationView> Notifications
        {
            get { return _notifications; }
            set
            {
                _notifications = value;
                OnPropertyChanged();
            }
        }

        private double _groupBoxDownloadMaxWidth;
        private bool _printButtonIsEnabled;
        private bool _downloadGroupBoxWindowSizeAdjusted;
        private ListCollectionView _onlineSetupInfosGrouped;
        private ObservableCollection<DownloadNotificationView> _notifications;
        private bool _downloadButtonIsEnabled;
        private bool _showAllCheckboxIsChecked;

        /// <summary>
        /// True after AdjustWidth widened the download panel and false after DejustWidth narrowed
        /// it; Window_SizeChanged uses it to reapply the matching width.
        /// </summary>
        public bool DownloadGroupBoxWindowSizeAdjusted
        {
            get { return _downloadGroupBoxWindowSizeAdjusted; }
            set
            {
                _downloadGroupBoxWindowSizeAdjusted = value;
                OnPropertyChanged();
            }
        }

        public bool PrintButtonIsEnabled
        {
            get { return _printButtonIsEnabled; }
            set
            {
                _printButtonIsEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Target width of the widened download panel, recomputed from the current window width on
        /// every AdjustWidth call.
        /// </summary>
        public double GroupBoxDownloadMaxWidth
        {
            get { return _groupBoxDownloadMaxWidth; }
            set
            {
                _groupBoxDownloadMaxWidth = value;
                OnPropertyChanged();
            }
        }

        public bool DownloadGroupBoxIsClosed
        {
            get { return _downloadGroupBoxIsClosed; }
            set
            {
                _downloadGroupBoxIsClosed = value;
                OnPropertyChanged();
            }
        }

        public string OsaId
        {
            get { return _osaId; }
            set
            {
                _osaId = value;
                OnPropertyChanged();
            }
        }
        public Thickness MarginDownloadGroupBox
        {
            get { return _marginDownloadGroupBox; }
            set
            {
                _marginDownloadGroupBox = value;
                OnPropertyChanged();
            }
        }

        public string LocalSetupsPath
        {
            get { return _localSetupsPath; }
            set
            {
                _localSetupsPath = value;

                OnPropertyChanged();
            }
        }

        public List<OnlineSetupInfo> OnlineSetupInfos
        {
            get { return _onlineSetupInfos; }
            set
            {
                _onlineSetupInfos = value;
                OnPropertyChanged();
            }
        }

        public List<LocalSetupInfo> LocalSetupInfos
        {
            get { return _localSetupInfos; }
            set
            {
                _localSetupInfos = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Bound list of installed applications; holds either the full set or, while filtering is
        /// on, only the entries whose installed version is empty or older than the local setup.
        /// </summary>
        public List<InstalledApplicationDatasource> InstalledInfoDatas
        {
            get { return _installedInfoDatas; }
            set
            {
                _installedInfoDatas = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Grouped view over OnlineSetupInfos; when its builders run from a pool thread they create
        /// it through the Dispatcher, because a collection view belongs to the thread that created
        /// it.
        /// </summary>
        public ListCollectionView OnlineSetupInfosGrouped
        {
            get { return _onlineSetupInfosGrouped; }
            set
            {
                _onlineSetupInfosGrouped = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// While true, UpdateLocalSetups and RefreshInstalledInfos reduce the installed list to
        /// outdated entries; while false they leave it complete.
        /// </summary>
        public bool ShowAllCheckboxIsChecked
        {
            get { return _showAllCheckboxIsChecked; }
            set
            {
                _showAllCheckboxIsChecked = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region InformationLoader

        public event PropertyChangedEventHandler PropertyChanged;
        public bool LocalSetupsPathIsSet
        {
            get { return _localSetupsPathIsSet; }
            set
            {
                _localSetupsPathIsSet = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters call this without
        /// arguments; copying the handler to a local first means a concurrent unsubscribe cannot
        /// null it between the check and the call. The setters raise the event even when the value
        /// is unchanged.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName="")
        {
            PropertyChangedEventHandler handler = PropertyChanged;
           handler?.Invoke(this,new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Runs the whole load on a pool thread, then the continuation swaps the loading circle for
        /// the online grid on the UI thread. ContinueWith without options runs whether the load
        /// completed or threw, and the await here observes only the continuation, so a load
        /// exception does not surface in this handler.
        /// </summary>
        private async void LoadAllData(Object sender, RoutedEventArgs e)
        {
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            CancellationToken cancellationToken =cancellationTokenSource.Token;
            await Task.Run(LoadAllApplicationInfos, cancellationToken).ContinueWith(x =>
            {
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    LoadingCircleOnline.Visibility = Visibility.Hidden;
                    OnlineSetupDataGrid.Visibility = Visibility.Visible;
                }));
            }, cancellationToken);
            cancellationTokenSource.Cancel();
        }

        /// <summary>
        /// The order matters: installed applications and local setups must be in place before the
        /// online setups, because CompareOnlineSetups joins against _allInstalledInfoData and
        /// OnlineHasHigherVersion looks up LocalSetupInfos. This runs on a pool thread, so any step
        /// that touches UI elements goes through the Dispatcher.
        /// </summary>
        private async Task LoadAllApplicationInfos()
        {
            await GetInstalledApplications();
            await UpdateLocalSetups();
            await CheckDownloadButtonIsenabled();
            await LoadOnlineSetups();
            await ReadDownloadPath();
            // Set only after all lists are loaded, so the UpdateLocalSetups call above filters the
            // installed list only if the flag was already true before this load.
            ShowAllCheckboxIsChecked = true;
        }

        /// <summary>
        /// A configured path that fails the write probe is reported and cleared, which also
        /// disables downloads; an empty or whitespace path skips the message and simply counts as
        /// not set. Otherwise the download button follows DownloadPathIsSelected from the unit of
        /// work.
        /// </summary>
        private async Task ReadDownloadPath()
        {
            LocalSetupsPath = _unitOfWork.GetDownloadPath();
            if (!TestPath(LocalSetupsPath) && !string.IsNullOrWhiteSpace(LocalSetupsPath))
            {
                System.Windows.Forms.MessageBox.Show("Keine ausreichenden Rechte Für das ausgewählte Verzeichnis, bitte wählen Sie ein Verzeichnis mit Schreibrechten.");
                DownloadButtonIsEnabled = false;
                LocalSetupsPath = "";
                LocalSetupsPathIsSet = !string.IsNullOrWhiteSpace(LocalSetupsPath);
            }
            else
            {
                DownloadButtonIsEnabled =await _unitOfWork.DownloadPathIsSelected();
                LocalSetupsPathIsSet = !string.IsNullOrWhiteSpace(LocalSetupsPath);
            }
            // Dispatcher.Invoke is needed because this method runs on a pool thread, started from
            // LoadAllData or CommandBinding_DeleteApplication, and the button is a UI element.
            Dispatcher.Invoke((Action)(() => ButtonDownloadStart.Visibility = DownloadButtonIsEnabled
                ? Visibility.Visible
                : Visibility.Hidden));
        }


        /// <summary>
        /// Sets the button state early in the load; ReadDownloadPath sets it again once the path
        /// has been checked.
        /// </summary>
        private async Task CheckDownloadButtonIsenabled()
        {
            bool isEnabled =await _unitOfWork.DownloadPathIsSelected();
            DownloadButtonIsEnabled = isEnabled;
        }

        /// <summary>
        /// The query runs on a pool thread. The result is kept both as the unfiltered
        /// _allInstalledInfoData and as a new list for binding, so filtering InstalledInfoDatas
        /// later leaves the full set intact.
        /// </summary>
        private async Task GetInstalledApplications()
        {
            IEnumerable<InstalledApplicationDatasource> installedInfoData = await Task.Run(() => _unitOfWork.GetInstalledApplicationInfos());
            _allInstalledInfoData = installedInfoData;
            InstalledInfoDatas = installedInfoData.ToList();
        }

        /// <summary>
        /// Filtering of installed entries happens only when at least one local setup exists and the
        /// filter flag is on; an empty local list leaves the installed list as it was. Printing is
        /// enabled exactly when local setups exist.
        /// </summary>
        private async Task UpdateLocalSetups()
        {
            IEnumerable<LocalSetupInfo> localsetupInfos = await Task.Run(() => _unitOfWork.GetLocalSetupInfos());
            LocalSetupInfos = localsetupInfos.ToList();
            if (LocalSetupInfos.Any() && ShowAllCheckboxIsChecked)
            {
                await ShowOnlyNeededInstalledInfos();
            }
            PrintButtonIsEnabled = LocalSetupInfos.Any();
        }

        /// <summary>
        /// Reloads the installed list first, so filtering always starts from the full set rather
        /// than an earlier filtered result. An entry whose comparison throws, for example because
        /// no local setup or more than one has the same name, or a version part is not a whole
        /// number, is written to the console and left out.
        /// </summary>
        private async Task ShowOnlyNeededInstalledInfos()
        {
            await GetInstalledApplications();
            List<InstalledApplicationDatasource> installedApplicationDatasources = InstalledInfoDatas;
            List<InstalledApplicationDatasource> toggled = new List<InstalledApplicationDatasource>();

            foreach (InstalledApplicationDatasource installedApplicationDatasource in installedApplicationDatasources)
            {
                try
                {
                    if (InstalledVersionIsOlder(installedApplicationDatasource))
                    {
                        toggled.Add(installedApplicationDatasource);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
            InstalledInfoDatas = toggled;
        }

        /// <summary>
        /// Returns true when the installed version is empty or whitespace, so entries without a
        /// version always count as outdated. Otherwise both versions are split on dots into
        /// integers. Example: local "2.1" against installed "2.1.3" ends the loop after two equal
        /// parts and returns false, because parts beyond the local setup's length are never
        /// compared.
        /// </summary>
        private bool InstalledVersionIsOlder(InstalledApplicationDatasource installedApplicationDatasource)
        {
            string appName;
            // hässlicher code weil Verzeichnis und Programname momentan leider seperat erfasst werden
            string installedVersion = installedApplicationDatasource.VersionId;
            if (string.IsNullOrWhiteSpace(installedVersion))
            {
                return true;
            }
            // Only the file name without extension is compared with
            // LocalSetupInfo.ApplicationName, and the match here is case-sensitive, unlike in
            // OnlineHasHigherVersion.
            appName= Path.GetFileNameWithoutExtension(installedApplicationDatasource.ApplicationName);
            string localVersion = LocalSetupInfos.Single(x => x.ApplicationName == appName).LocalSetupVersion;
            List<int> installedVersions = installedVersion.Split('.').Select(x => x.Trim()).Select(int.Parse).ToList();
            List<int> localVersions = localVersion.Split('.').Select(x => x.Trim()).Select(int.Parse).ToList();

            // The loop runs over the local setup's parts and compares them in order, e.g. local
            // "2.10.0" against installed "2.9.5" gives true at the second part, because 10 > 9 as
            // integers, not as text. A part the installed version lacks counts as 0.
            for (int i = 0; i < localVersions.Count; i++)
            {
                
                if (localVersions.ElementAt(i) > installedVersions.ElementAtOrDefault(i))
                {
                    return true;
                }
                if (localVersions.ElementAt(i) < installedVersions.ElementAtOrDefault(i))
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// With a support login the unfiltered list is fetched instead; otherwise the online list
        /// is fetched off the UI thread and compared.
        /// </summary>
        private async Task LoadOnlineSetups()
        {
            if (SupportIsLoggedIn)
            {
                await GetOnlineSetupsWithSupportLogin();
            }
            else
            {
                IEnumerable<OnlineSetupInfo> onlineSetupInfos = await Task.Run(() => _unitOfWork.GetOnlineSetupInfos());
                await CompareOnlineSetups(onlineSetupInfos);
            }
        }

        /// <summary>
        /// Pairs online setups with installed entries by ApplicationId through LeftJoin. A paired
        /// entry is replaced by a copy whose IsSelected is true when OnlineHasHigherVersion finds
        /// the online version newer, and whose Installed text is used for grouping; an entry with
        /// no installed partner passes through unchanged. The async check's Result is read
        /// synchronously inside the selector.
        /// </summary>
        private async Task CompareOnlineSetups(IEnumerable<OnlineSetupInfo> onlineSetupInfos)
        {
            IEnumerable<OnlineSetupInfo> comparedOnlineSetups = onlineSetupInfos.LeftJoin(_allInstalledInfoData,
                                                                                          installedInfo => installedInfo.ApplicationId,
                                                                                          localSetupInfo => localSetupInfo.ApplicationId,
                                                                                          (onlineSetupInfo, installedInfo) =>
                                                                                          {
                                                                                              if (installedInfo != null)
                                                                                              {
                                                                                                  return new OnlineSetupInfo()
                                                                                                  {
                                                                                                      ApplicationSetupName = onlineSetupInfo.ApplicationSetupName,
                                                                                                      ApplicationId = onlineSetupInfo.ApplicationId,
                                                                                                      DownloadUri = onlineSetupInfo.DownloadUri,
                                                                                                      OnlineSetupVersion = onlineSetupInfo.OnlineSetupVersion,
                                                                                                      IsSelected = OnlineHasHigherVersion(onlineSetupInfo, installedInfo).Result,
                                                                                                      Installed = "Lokales Setup vorhanden",
                                                                                                      AppName = onlineSetupInfo.AppName
                                                                                                  };
                                                                                              }
                                                                                              return onlineSetupInfo;
                                                                                          });
            // GetOnlineSetupInfoList first reduces the list to one entry per setup name for
            // installed applications; duplicates are then removed.
            OnlineSetupInfos = GetOnlineSetupInfoList(comparedOnlineSetups).Distinct().ToList();
            // Grouping by the Installed property puts paired and unpaired setups into separate
            // groups in the grid.
            await Dispatcher.BeginInvoke((Action)(() =>
            {
                OnlineSetupInfosGrouped = new ListCollectionView(OnlineSetupInfos);
                OnlineSetupInfosGrouped.GroupDescriptions?.Add(new PropertyGroupDescription("Installed"));
            }));
        }


        /// <summary>
        /// Keeps the first entry of each ApplicationSetupName group, then drops those whose
        /// ApplicationId is not among the installed applications. For example, two entries with the
        /// same setup name and IDs 7 and 8 become the one with ID 7, and it stays only if ID 7 is
        /// installed.
        /// </summary>
        private IEnumerable<OnlineSetupInfo> GetOnlineSetupInfoList(IEnumerable<OnlineSetupInfo> comparedOnlineSetups)
        {
            List<OnlineSetupInfo> comparedOnlineSetupsInfos = comparedOnlineSetups.ToList();
            IEnumerable<int> installedAppIds = _allInstalledInfoData.Select(installedApplicationDatasource => installedApplicationDatasource.ApplicationId);
            var groupByApplicationSetupName = comparedOnlineSetupsInfos.GroupBy(x => x.ApplicationSetupName);
            var firstElementsOfGroups = groupByApplicationSetupName.Select(x => x.First()).ToList();
            var filteredFirstElementsOfGroups = firstElementsOfGroups.Where(x => installedAppIds.Contains(x.ApplicationId)).ToList();
            IEnumerable<int> filteredFirstElementsIds = filteredFirstElementsOfGroups.Select(x => x.ApplicationId);
            // When the kept entries include ID 156000, the entries with IDs 156001 and 156002 are
            // taken from the full compared list, given the IsSelected value of the 156000 entry
            // and appended, even if they were filtered out above. First throws if either of them
            // is absent.
            if (filteredFirstElementsIds.Contains(156000))
            {
                OnlineSetupInfo x32 = comparedOnlineSetupsInfos.First(x => x.ApplicationId == 156001);
                x32.IsSelected = filteredFirstElementsOfGroups.First(x => x.ApplicationId == 156000).IsSelected;
                OnlineSetupInfo x64 = comparedOnlineSetupsInfos.First(x => x.ApplicationId == 156002);
                x64.IsSelected = filteredFirstElementsOfGroups.First(x => x.ApplicationId == 156000).IsSelected;
                filteredFirstElementsOfGroups.Add(x32);
                filteredFirstElementsOfGroups.Add(x64);
            }
            return filteredFirstElementsOfGroups;
        }

        /// <summary>
        /// Names are compared in lower case after the extension is stripped from the installed
        /// name. No matching local setup returns true, so the online setup is preselected;
        /// otherwise the comparison is delegated to the unit of work on a pool thread.
        /// ConfigureAwait(false) keeps the continuation off the captured context, which matters
        /// because the caller blocks on Result.
        /// </summary>
        private async Task<bool> OnlineHasHigherVersion(OnlineSetupInfo onlineSetupInfo, InstalledApplicationDatasource installedApplication)
        {
            string installedApplicationExeName = installedApplication.ApplicationName.ToLower();
            string installedApplicationName = Path.GetFileNameWithoutExtension(installedApplicationExeName);

            LocalSetupInfo localSetupInfo = LocalSetupInfos.FirstOrDefault(x => installedApplicationName.Equals(x.ApplicationName.ToLower()));
            if (localSetupInfo == null)
            {
                return true;
            }
            bool newVersion = await Task.Run(() => _unitOfWork.OnlineVersionIsHigherThanLocal(onlineSetupInfo.OnlineSetupVersion, localSetupInfo.LocalSetupVersion)).ConfigureAwait(false);
            return newVersion;
        }

        #endregion

        #region BottomRowOfWindow

        /// <summary>
        /// While earlier downloads are still tracked, new downloads start at once and reuse the
        /// previously submitted mail receivers; otherwise the receiver dialog opens and the
        /// downloads start from OnEmailReceiverSubmitted.
        /// </summary>
        private async void DownloadStartClick(Object sender, RoutedEventArgs e)
        {
            bool downloadsAreRunning;
            lock (_downloadTaskIds)
            {
                downloadsAreRunning = _downloadTaskIds.Any();
            }
            if (downloadsAreRunning)
            {
                await StartDownloadsAsync();
            }
            else
            {
                // The view field is null on the first click or may belong to a closed window; the
                // exception is caught and a new view is resolved. The Submitted handler is added
                // once per view.
                try
                {
                    _emailReceiverView.Show();
                    _emailReceiverView.Submitted -= OnEmailReceiverSubmitted;
                    _emailReceiverView.Submitted += OnEmailReceiverSubmitted;
                }
                catch
                {
                    // ReSharper disable once AssignNullToNotNullAttribute
                    _emailReceiverView = _unityContainer.Resolve<EmailReceiverView>();
                    _emailReceiverView.Show();
                    _emailReceiverView.Submitted += OnEmailReceiverSubmitted;
                }
                
            }
        }

        /// <summary>
        /// Stores the receivers before the downloads start, so OnDownloadElementViewFinished has
        /// them when the last download ends.
        /// </summary>
        private async void OnEmailReceiverSubmitted(object sender, OnSubmittedEventHandlerArgs args)
        {
            _emailreceivers = args.EmailReceivers;
            await StartDownloadsAsync();
        }

        /// <summary>
        /// Shows the download panel, hides the start button and creates one download element per
        /// selected online setup. Each setup is unselected in the list and handed over as an
        /// AutoMapper copy, so the list entry and the downloading item are separate objects; the
        /// static Mapper must already be configured.
        /// </summary>
        private async Task StartDownloadsAsync()
        {
            GroupBoxDownload.Visibility = Visibility.Visible;
            ButtonDownloadStart.Visibility = Visibility.Hidden;
            DownloadGroupBoxIsClosed = false;
            // Where is lazy; clearing IsSelected inside the loop changes item properties only, not
            // the list, so the enumeration is not disturbed.
            IEnumerable<OnlineSetupInfo> selectedOnlineSetupInfos = OnlineSetupInfos.Where(onlineSetupInfo => onlineSetupInfo.IsSelected);
            foreach (OnlineSetupInfo onlineSetupInfo in selectedOnlineSetupInfos)
            {
                onlineSetupInfo.IsSelected = false;
                OnlineSetupInfo downloadInfo = Mapper.Map<OnlineSetupInfo>(onlineSetupInfo);
                // The override names must match the constructor parameter names of the resolved
                // types: onlineSetupInfo for the view model and viewModel for the view.
                DownloadElementViewModel viewModel = _unityContainer.Resolve<DownloadElementViewModel>(new ParameterOverride("onlineSetupInfo", downloadInfo));
                viewModel.DownloadFinished += OnDownloadFinished;
                viewModel.NoSufficientRights += OnNoSufficientRights;
                viewModel.DownloadStarted += OnDownloadStarted;
                viewModel.DownloadElementViewFinished += OnDownloadElementViewFinished;
                DownloadStackPanel.Children.Add((UIElement)_unityContainer.Resolve<DownloadElementView>(new ParameterOverride("viewModel", viewModel)));
            }
            await AdjustWidth(500);
        }

        /// <summary>
        /// Removes the finished task ID and records its outcome, each under its own lock. When that
        /// was the last tracked task and receivers exist, the collected statuses are mailed on a
        /// pool thread and cleared only if sending succeeded. When it was the last task and the
        /// receiver list is empty, one general notice built from an empty OnlineSetupInfo is shown
        /// instead.
        /// </summary>
        private async void OnDownloadElementViewFinished(object sender, DownloadFinishedEventArgs downloadEventArgs)
        {
            bool noDownloadTasksLeft;
            lock (_downloadTaskIds)
            {
                _downloadTaskIds.Remove(downloadEventArgs.TaskId);
                noDownloadTasksLeft = !_downloadTaskIds.Any();
            }

            lock (_applicationWithDownloadStatuses)
            {
                _applicationWithDownloadStatuses.Add(new ApplicationWithDownloadStatus()
                {
                    ApplicationName = downloadEventArgs.ApplicationName,
                    DownloadStatus = downloadEventArgs.Success
                });
            }

            if (noDownloadTasksLeft && _emailreceivers.Any())
            {
                bool mailSend = await Task.Run(() => _unitOfWork.SendMail(_emailreceivers, "VelvoRo", _applicationWithDownloadStatuses.ToArray()));
                if (mailSend)
                {
                    lock (_applicationWithDownloadStatuses)
                    {
                        _applicationWithDownloadStatuses = new List<ApplicationWithDownloadStatus>();
                    }
                }
            }
            else if (noDownloadTasksLeft)
            {
                DownloadNotificationViewModel viewmodel = _unityContainer.Resolve<DownloadNotificationViewModel>(new ParameterOverride("onlineSetupInfo",new OnlineSetupInfo()));
                // The lambda is async and cast to Action, so the awaited dispatcher operation
                // completes once the notice is shown, not after the delay; this handler does not
                // wait for the removal.
                await Dispatcher.BeginInvoke((Action)(async () =>
                {
                    DownloadNotificationView notification = _unityContainer.Resolve<DownloadNotificationView>(new ParameterOverride("viewModel", viewmodel));
                    Notifications.Add(notification);
                    Rect desktopWorkArea = SystemParameters.WorkArea;
                    notification.Left = desktopWorkArea.Right - notification.Width;
                    // Notices stack upward from the bottom right of the work area, 10 pixels
                    // apart: with a notice height of 80 and two notices in the list, Top is Bottom
                    // minus 180.
                    notification.Top = desktopWorkArea.Bottom - ((Notifications.Count * notification.Height) + (Notifications.Count * 10));
                    notification.Show();
                    // After 10 s the notice is removed from the list and then closed, both on the
                    // UI thread.
                    await Task.Delay(10000);
                    Notifications.RemoveAt(Notifications.IndexOf(notification));
                    notification.Close();
                }));
            }
        }

        /// <summary>
        /// Each started download stays tracked until OnDownloadElementViewFinished removes its ID;
        /// while any is tracked, the start button skips the mail dialog.
        /// </summary>
        private void OnDownloadStarted(object sender, DownloadEventArgs downloadEventArgs)
        {
            lock (_downloadTaskIds)
            {
                _downloadTaskIds.Add(downloadEventArgs.TaskId);
            }

        }

        /// <summary>
        /// Only shows a message box about missing download rights; no state changes.
        /// </summary>
        private void OnNoSufficientRights(object sender, EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("Sie verfügen nicht über genügend Rechte für Downloads von SYRATO. Bitte wenden Sie sich an den Support von SYRATO.", "Hoppla!");
        }

        /// <summary>
        /// Reloads local setups so the new file counts as local and, unless a support login is
        /// active, reruns the online comparison on the current list so preselection reflects it.
        /// The sender must be a DownloadElementViewModel, because its OnlineSetupInfo feeds the
        /// notice.
        /// </summary>
        private async void OnDownloadFinished(Object sender, EventArgs e)
        {
            IEnumerable<LocalSetupInfo> localsetupInfos = await Task.Run(() => _unitOfWork.GetLocalSetupInfos());
            LocalSetupInfos = localsetupInfos.ToList();
            if (!SupportIsLoggedIn)
            {
                List<OnlineSetupInfo> onlineSetupInfos = OnlineSetupInfos;
                await CompareOnlineSetups(onlineSetupInfos);
            }
            DownloadElementViewModel downloadElementViewModel = (DownloadElementViewModel)sender;
            DownloadNotificationViewModel viewmodel = _unityContainer.Resolve<DownloadNotificationViewModel>(new ParameterOverride("onlineSetupInfo", downloadElementViewModel.OnlineSetupInfo));
            // Same stacking and 10-second lifetime as the notice in OnDownloadElementViewFinished.
            await Dispatcher.BeginInvoke((Action)(async () =>
            {
                DownloadNotificationView notification = _unityContainer.Resolve<DownloadNotificationView>(new ParameterOverride("viewModel", viewmodel));
                Notifications.Add(notification);
                Rect desktopWorkArea = SystemParameters.WorkArea;
                notification.Left = desktopWorkArea.Right - notification.Width;
                notification.Top = desktopWorkArea.Bottom - ((Notifications.Count * notification.Height) + (Notifications.Count * 10));
                notification.Show();
                await Task.Delay(10000);
                Notifications.RemoveAt(Notifications.IndexOf(notification));
                notification.Close();
            }));
        }

        /// <summary>
        /// Reopens the download panel at its wide width after the close button narrowed it.
        /// </summary>
        private async void ShowDownloadClick(Object sender, RoutedEventArgs e)
        {
            DownloadGroupBoxIsClosed = false;
            await AdjustWidth(500);
        }

        /// <summary>
        /// The wide width is three thirteenths of the window width minus 4, e.g. a 1300-pixel
        /// window gives 1300 / 13 * 3 - 4 = 296. The animation starts from the panel's current
        /// ActualWidth, and a duration of 0 sets the width at once. The method contains no await,
        /// so it finishes synchronously.
        /// </summary>
        private async Task AdjustWidth(int milliseconds)
        {
            Storyboard storyBoard = new Storyboard();
            GroupBoxDownloadMaxWidth = ((ActualWidth / 13) * 3) - 4;
            DoubleAnimation widen = new DoubleAnimation(GroupBoxDownload.ActualWidth, GroupBoxDownloadMaxWidth, new Duration(TimeSpan.FromMilliseconds(milliseconds)));
            Storyboard.SetTarget(widen, GroupBoxDownload);
            Storyboard.SetTargetProperty(widen, new PropertyPath(WidthProperty));
            storyBoard.Children.Add(widen);
            GroupBoxDownload.BeginStoryboard(storyBoard);
            MarginDownloadGroupBox = new Thickness(4, 0, 4, 0);
            DownloadGroupBoxWindowSizeAdjusted = true;
        }

        private async void DownloadButtonCloseClicked(Object sender, RoutedEventArgs e)
        {
            DownloadGroupBoxIsClosed = true;
            await DejustWidth(500);
        }

        /// <summary>
        /// Narrows the panel from its current width to 77 pixels and restores the 2-pixel margin
        /// also set in the constructor.
        /// </summary>
        private async Task DejustWidth(int milliseconds)
        {
            Storyboard storyBoard = new Storyboard();
            double maxWidth = GroupBoxDownload.ActualWidth;
            DoubleAnimation widen = new DoubleAnimation(maxWidth, 77, new Duration(TimeSpan.FromMilliseconds(milliseconds)));
            Storyboard.SetTarget(widen, GroupBoxDownload);
            Storyboard.SetTargetProperty(widen, new PropertyPath(WidthProperty));
            storyBoard.Children.Add(widen);
            GroupBoxDownload.BeginStoryboard(storyBoard);
            MarginDownloadGroupBox = new Thickness(2, 0, 2, 0);
            DownloadGroupBoxWindowSizeAdjusted = false;
        }

        /// <summary>
        /// After a folder is picked, the write probe decides the outcome. A failing folder clears
        /// the path in the window and in the stored settings, reloads local setups and disables
        /// downloads; a passing folder is saved, local setups are reloaded from it and, without
        /// support login, the online list is compared again and the button state read back. Any
        /// exception is logged, not shown.
        /// </summary>
        private async void SelectDownloadPathClicked(Object sender, RoutedEventArgs e)
        {
            try
            {
                using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
                {
                    CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                    CancellationToken cancellationToken = cancellationTokenSource.Token;
                    System.Windows.Forms.DialogResult dialogResult = folderBrowserDialog.ShowDialog();
                    if (dialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        string path = folderBrowserDialog.SelectedPath;
                        if (!TestPath(path))
                        {
                            System.Windows.Forms.MessageBox.Show("Keine ausreichenden Rechte Für das ausgewählte Verzeichnis, bitte wählen Sie ein Verzeichnis mit Schreibrechten.");
                            LocalSetupsPath = "";
                            CommonSettingsConfigItem commonSettings = new CommonSettingsConfigItem() { DownloadPath = "" };
                            var config = new VelvoRoConfig() { CommonSettings = commonSettings };
                            await Task.Run(() => _configurationWriter.SetSettings(config), cancellationToken);
                            await UpdateLocalSetups();
                            DownloadButtonIsEnabled = false;
                        }
                        else
                        {
                            LocalSetupsPath = path;
                            CommonSettingsConfigItem commonSettings = new CommonSettingsConfigItem() { DownloadPath = path };
                            var config = new VelvoRoConfig() { CommonSettings = commonSettings };
                            await Task.Run(() => _configurationWriter.SetSettings(config), cancellationToken);
                            await UpdateLocalSetups();
                            if (!SupportIsLoggedIn)
                            {
                                await LoadOnlineSetups();
                                DownloadButtonIsEnabled = await Task.Run(async () => await _unitOfWork.DownloadPathIsSelected(), cancellationToken);
                                ButtonDownloadStart.IsEnabled = DownloadButtonIsEnabled;
                            }
                        }
                    }
                    cancellationTokenSource.Cancel();
                }
                // Button visibility and the path flag are refreshed after every dialog outcome,
                // including Cancel.
                ButtonDownloadStart.Visibility = DownloadButtonIsEnabled
                    ? Visibility.Visible
                    : Visibility.Hidden;
                LocalSetupsPathIsSet = !string.IsNullOrWhiteSpace(LocalSetupsPath);
            }
            catch (Exception ex)
            {
                _log.Error(m => m(ex.Message), ex);
            }
        }

        /// <summary>
        /// Checks write access by creating a one-byte file named ksrtest.txt in the folder and
        /// deleting it again; an existing file of that name is removed first. Any exception, such
        /// as missing rights, an invalid path or a missing folder, yields false.
        /// </summary>
        private static bool TestPath(string path)
        {
            try
            {
                string testFile = Path.Combine(path, "ksrtest.txt");
                if (File.Exists(testFile))
                {
                    File.Delete(testFile);
                }
                using (FileStream fs = File.Create(testFile))
                {
                    fs.WriteByte(0x05);
                }
                File.Delete(testFile);
                return true;
            }
            catch
            { return false; }
        }


        /// <summary>
        /// Prints only when local setups exist, passing the installed list as currently shown,
        /// which may be the filtered one.
        /// </summary>
        private async void PrintClicked(Object sender, RoutedEventArgs e)
        {
            if (LocalSetupInfos.Any())
            {
                _dataPrinter.Print(LocalSetupInfos, InstalledInfoDatas);
            }
        }

        #endregion

        /// <summary>
        /// Reapplies the panel width with zero duration so it follows window resizing. At most one
        /// branch runs, because AdjustWidth leaves the flag true and the second branch needs it
        /// false; nothing happens while the panel is hidden.
        /// </summary>
        private async void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (GroupBoxDownload.Visibility == Visibility.Visible && DownloadGroupBoxWindowSizeAdjusted)
            {
                await AdjustWidth(0);
            }

            if (GroupBoxDownload.Visibility == Visibility.Visible && !DownloadGroupBoxWindowSizeAdjusted)
            {
                await DejustWidth(0);
            }
        }

        #region events

        /// <summary>
        /// Shows and enables the start button only when at least one online setup is selected and a
        /// download path is set; otherwise the button is only disabled and keeps its visibility.
        /// DownloadPathIsSelected is queried only when something is selected.
        /// </summary>
        private async void OnDownloadCheckBoxChecked(object sender, RoutedEventArgs e)
        {
            bool enabledDownloads = OnlineSetupInfos.Any(x => x.IsSelected);
            if (enabledDownloads)
                enabledDownloads = await _unitOfWork.DownloadPathIsSelected();
            if (enabledDownloads)
            {
                ButtonDownloadStart.Visibility = Visibility.Visible;
                ButtonDownloadStart.IsEnabled = true;
            }
            else
            {
                ButtonDownloadStart.IsEnabled = false;
            }
        }

        /// <summary>
        /// Opens the support login window, reusing it when possible; when Show fails on a null or
        /// closed window, a new one is resolved. Removing the handler before adding it keeps one
        /// subscription per window.
        /// </summary>
        private void RightMouseButtonClicked(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                _loginView.Show();
                _loginView.SuccessfullLogin -= OnSuccessfullLogin;
                _loginView.SuccessfullLogin += OnSuccessfullLogin;
            }
            catch
            {
                _loginView = _unityContainer.Resolve<SyratoSupportLoginView>();
                _loginView.Show();
                _loginView.SuccessfullLogin += OnSuccessfullLogin;
            }

        }




        private async void OnSuccessfullLogin(object sender, EventArgs e)
        {
            await GetOnlineSetupsWithSupportLogin();
        }

        /// <summary>
        /// Replaces the online list with the support list without comparing it to installed or
        /// local setups, so IsSelected values stay as returned and the new view has no grouping.
        /// The support flag is set only after the list is in place.
        /// </summary>
        private async Task GetOnlineSetupsWithSupportLogin()
        {
            IEnumerable<OnlineSetupInfo> onlineSetups = await Task.Run(() => _unitOfWork.GetOnlineSetupInfosWithSupportLogin());

            OnlineSetupInfos = onlineSetups.Distinct().ToList();
            await Dispatcher.BeginInvoke((Action)(() =>
            {
                OnlineSetupInfosGrouped = new ListCollectionView(OnlineSetupInfos);
            }));
            SupportIsLoggedIn = true;
        }

        #endregion



        /// <summary>
        /// Turns filtering on and applies it at once if local setups are loaded; the null check
        /// covers a click before the first load has filled the list.
        /// </summary>
        private async void ShowAllCheckBoxChecked(object sender, RoutedEventArgs e)
        {
            ShowAllCheckboxIsChecked = true;
            if (LocalSetupInfos != null && LocalSetupInfos.Any())
            {
                await ShowOnlyNeededInstalledInfos();
            }
        }

        /// <summary>
        /// Own record of the select-all state, flipped on every checkbox event rather than read
        /// from the checkbox.
        /// </summary>
        private bool _checkAllOnlineSetupCheckboxChecked;
        /// <summary>
        /// Turns filtering off and reloads the full installed list.
        /// </summary>
        private async void ShowAllCheckBoxUnChecked(object sender, RoutedEventArgs e)
        {
            ShowAllCheckboxIsChecked = false;
            await GetInstalledApplications();
        }

        /// <summary>
        /// Sets IsSelected on every online setup to the flipped state and rebuilds the view so the
        /// grid shows the change; the rebuilt view has no grouping. The download button follows the
        /// new state only when a download path is set.
        /// </summary>
        private async void OnlineSetupCheckAllCheckboxCheckChanged(object sender, RoutedEventArgs e)
        {
            _checkAllOnlineSetupCheckboxChecked = !_checkAllOnlineSetupCheckboxChecked;
            OnlineSetupInfos.ForEach(x => x.IsSelected = _checkAllOnlineSetupCheckboxChecked);
            OnlineSetupInfosGrouped = new ListCollectionView(OnlineSetupInfos);
            bool enabledDownloads = await _unitOfWork.DownloadPathIsSelected();
            if (enabledDownloads)
            {
                DownloadButtonIsEnabled = _checkAllOnlineSetupCheckboxChecked;
            }
        }


        private async void RefreshClicked(object sender, RoutedEventArgs e)
        {
            await RefreshInstalledInfos();
        }

        /// <summary>
        /// Chooses between the filtered and the full installed list by the same rule as
        /// UpdateLocalSetups.
        /// </summary>
        private async Task RefreshInstalledInfos()
        {
            if (LocalSetupInfos.Any() && ShowAllCheckboxIsChecked)
            {
                await ShowOnlyNeededInstalledInfos();
            }
            else
            {
                await GetInstalledApplications();
            }
        }

        private void CommandBinding_OnCanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Asks the unit of work, on a pool thread, to delete the current row's computer from the
        /// app log, then refreshes the installed list.
        /// </summary>
        private async void CommandBinding_DeleteComputer(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            System.Windows.Controls.DataGrid dataGrid = (System.Windows.Controls.DataGrid)sender;
            // CurrentItem may not be an InstalledApplicationDatasource, for example when no row is
            // current; selectedItem is then null and nothing is deleted.
            InstalledApplicationDatasource selectedItem = dataGrid.CurrentItem as InstalledApplicationDatasource;
            if (selectedItem == null)
            {
                return;
            }
            await Task.Run(() => _unitOfWork.DeletePcsFromAppLog(selectedItem.ComputerName));
            await RefreshInstalledInfos();
        }


        /// <summary>
        /// Deletes the current row's application by ID, then reruns the full load on a pool thread,
        /// which also refreshes local and online setups and rechecks the download path.
        /// </summary>
        private async void CommandBinding_DeleteApplication(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            System.Windows.Controls.DataGrid dataGrid = (System.Windows.Controls.DataGrid)sender;
            InstalledApplicationDatasource selectedItem = dataGrid.CurrentItem as InstalledApplicationDatasource;
            if (selectedItem == null)
            {
                return;
            }
            await Task.Run(() => _unitOfWork.DeleteApplicationFromAppLog(selectedItem.ApplicationId));
            await Task.Run(()=>LoadAllApplicationInfos());
        }
        /// <summary>
        /// Hands the folder path to Process.Start only when the directory exists.
        /// </summary>
        private void OpenDownloadPathFolder(object sender, RoutedEventArgs e)
        {
            if (Directory.Exists(LocalSetupsPath))
                Process.Start(LocalSetupsPath);
        }
    }
}
