/*
 * Lists download outcomes; Undefined is 0, so it is the value of any unset field of this type.
 */
namespace VelvoRo.DataContracts.DataContracts_
{
    public enum DownloadStatus
    {
        Success = 1,
        Failed = 2,
        Aborted = 3,
        Undefined = 0
    }
}
