/*
 * Holds the display state of one download as a bindable object: each property stores its value and
 * then raises PropertyChanged with its own name, so WPF bindings refresh. The raw byte counts,
 * their text forms, the speed, the remaining time and the percentage are separate properties that
 * the class never derives from one another, so whoever updates a download must set each one.
 * Setters raise the event even when the new value equals the old one.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace VelvoRo.Executeables.VelvoRoMainWindow_.Views.Data
{
    public class DownloadingElement : INotifyPropertyChanged
    {
        private string _applicationName;
        private double _bytesReceived;
        private double _totalBytesToReceive;
        private string _currentSpeed;
        private string _bytesReceivedAsString;
        private string _totalBytesToReceiveAsString;
        private string _remainingTime;
        private double _progressPercentage;
        private string _downloadPath;

        public string DownloadPath
        {
            get { return _downloadPath; }
            set
            {
                _downloadPath = value;
                OnPropertyChanged("DownloadPath");
            }
        }

        /// <summary>
        /// Not computed from BytesReceived and TotalBytesToReceive; it changes only when a caller
        /// assigns it.
        /// </summary>
        public double ProgressPercentage
        {
            get
            {
                return _progressPercentage;
            }
            set
            {
                _progressPercentage = value;
                OnPropertyChanged("ProgressPercentage");
            }
        }

        public string RemainingTime
        {
            get
            {
                return _remainingTime;
            }
            set
            {
                _remainingTime = value;
                OnPropertyChanged("RemainingTime");
            }
        }

        public string ApplicationName
        {
            get
            {
                return _applicationName;
            }
            set
            {
                _applicationName = value;
                OnPropertyChanged("ApplicationName");
            }
        }

        public double BytesReceived
        {
            get
            {
                return _bytesReceived;
            }
            set
            {
                _bytesReceived = value;
                OnPropertyChanged("BytesReceived");
            }
        }

        public double TotalBytesToReceive
        {
            get
            {
                return _totalBytesToReceive;
            }
            set
            {
                _totalBytesToReceive = value;
                OnPropertyChanged("TotalBytesToReceive");
            }
        }

        public string CurrentSpeed
        {
            get
            {
                return _currentSpeed;
            }
            set
            {
                _currentSpeed = value;
                OnPropertyChanged("CurrentSpeed");
            }
        }

        /// <summary>
        /// Set independently of BytesReceived, so changing the numeric count alone leaves this text
        /// unchanged.
        /// </summary>
        public string BytesReceivedAsString
        {
            get
            {
                return _bytesReceivedAsString;
            }
            set
            {
                _bytesReceivedAsString = value;
                OnPropertyChanged("BytesReceivedAsString");
            }
        }
        public string TotalBytesToReceiveAsString
        {
            get
            {
                return _totalBytesToReceiveAsString;
            }
            set
            {
                _totalBytesToReceiveAsString = value;
                OnPropertyChanged("TotalBytesToReceiveAsString");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The CallerMemberName default would fill in the calling property's name when the argument
        /// is omitted, but every setter here passes the name as a literal anyway.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the delegate to a local first means a handler removed by another thread
            // between the null check and the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            // With no subscribers the change notification is simply dropped.
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
