/*
 * Event handler signature with a sender and plain EventArgs.
 */
using System;

namespace VelvoRo.Executeables.VelvoRoMainWindow_.Views
{
    public delegate void OnSuccessfullLoginEventHandler(object sender, EventArgs e);
}
