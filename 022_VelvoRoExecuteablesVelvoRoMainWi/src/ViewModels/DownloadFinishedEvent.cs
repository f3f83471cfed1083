/*
 * Event handler signature taking a sender and plain EventArgs.
 */
using System;
using VelvoRo.DataContracts.DataContracts_;

namespace VelvoRo.Executeables.VelvoRoMainWindow_.ViewModels
{
    public delegate void DownloadFinishedEventHandler(object sender, EventArgs e);
}
