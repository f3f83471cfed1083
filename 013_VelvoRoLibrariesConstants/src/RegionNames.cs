/*
 * Names the view regions for downloads, download notifications, support login and email receivers,
 * each value matching its field name.
 */
namespace VelvoRo.Libraries.Constants_
{
    public static class RegionNames
    {
        /// <summary>
        /// These are static readonly rather than const, so other assemblies read the values at run
        /// time.
        /// </summary>
        public static readonly string DownloadsOpenedViewRegion = "DownloadsOpenedViewRegion";
        public static readonly string DownloadElementViewRegion = "DownloadElementViewRegion";
        public static readonly string DownloadNotificationViewRegion = "DownloadNotificationViewRegion";
        public static readonly string SupportLoginViewRegion = "SupportLoginViewRegion";
        public static readonly string EmailReceiverViewRegion = "EmailReceiverViewRegion";
    }
}
