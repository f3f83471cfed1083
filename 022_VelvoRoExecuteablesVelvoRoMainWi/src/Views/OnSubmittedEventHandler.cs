/*
 * Handler signature carrying the sender and OnSubmittedEventHandlerArgs.
 */
namespace VelvoRo.Executeables.VelvoRoMainWindow_.Views
{
    public delegate void OnSubmittedEventHandler(object sender, OnSubmittedEventHandlerArgs args);
}
