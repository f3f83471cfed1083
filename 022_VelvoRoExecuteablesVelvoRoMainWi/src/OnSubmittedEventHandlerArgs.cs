namespace VelvoRo.Executeables.VelvoRoMainWindow_
{
    using System.Collections.Generic;

    /// <summary>
    ///     Defines properties which are needed for the Submitted Event Handler.
    /// </summary>
    public class OnSubmittedEventHandlerArgs
    {
        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="OnSubmittedEventHandlerArgs" /> class.
        /// </summary>
        /// <param name="emailReceivers">
        ///     Email Receiver which have to take place into Array items of the database column
        ///     EmailReceiver.
        /// </param>
        public OnSubmittedEventHandlerArgs(IEnumerable<string> emailReceivers)
        {
            // The sequence is stored as given, not copied or checked; a null or lazily evaluated
            // sequence reaches every handler unchanged.
            this.EmailReceivers = emailReceivers;
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets the Email Receivers which has to take place into Array items of the database column EmailReceiver.
        /// </summary>
        public IEnumerable<string> EmailReceivers { get; }

        #endregion
    }
}
