namespace VelvoRo.Executeables.VelvoRoMainWindow_
{
    #region

    using System.Windows;

    using Gibraltar.Agent;

    #endregion

    /// <summary>
    ///     Interaktionslogik für "App.xaml".
    /// </summary>
    public partial class App : Application
    {
        #region Methods

        /// <summary>
        ///     Raises the <see cref="AppDomain.ProcessExit" /> event for an application after the Windows session is ending.
        /// </summary>
        /// <param name="e">
        ///     An <see cref="ExitEventArgs" /> that contains the event data.
        /// </param>
        protected override void OnExit(ExitEventArgs e)
        {
            // The Loupe session is ended before the base exit runs, so the closing reason is
            // recorded before the application shuts down.
            Log.EndSession("Application Close");
            base.OnExit(e);
        }

        /// <summary>
        ///     Handles launching the bootstrapper after the Windows application is loaded.
        /// </summary>
        /// <param name="e">
        ///     The <see cref="StartupEventArgs" /> instance containing the event data.
        /// </param>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // The bootstrapper is only started after the base startup has run; it builds the
            // container, the shell and the regions.
            var bootstrapper = new Bootstrapper();
            bootstrapper.Run();
        }

        #endregion
    }
}
