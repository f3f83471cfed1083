/*
 * Event handler signature taking a sender and plain EventArgs.
 */
using System;

namespace VelvoRo.Executeables.VelvoRoMainWindow_.ViewModels
{
   public delegate void NoSufficientRightsForDownloadEvenHandler(object sender, EventArgs e);
}
