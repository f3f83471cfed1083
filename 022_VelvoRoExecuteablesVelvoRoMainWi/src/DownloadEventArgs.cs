namespace VelvoRo.Executeables.VelvoRoMainWindow_
{
    #region

    using System;

    #endregion

    /// <summary>
    ///     Defines properties which are needed for Download Event Handler.
    /// </summary>
    public class DownloadEventArgs
    {
        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="DownloadEventArgs" /> class.
        /// </summary>
        /// <param name="taskId"> The task Id. </param>
        public DownloadEventArgs(Guid taskId)
        {
            // The id is fixed at construction and has no setter, so handlers can use it to match
            // the event to the download task it came from.
            this.TaskId = taskId;
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets the task Id.
        /// </summary>
        public Guid TaskId { get; }
        
        #endregion
    }
}
