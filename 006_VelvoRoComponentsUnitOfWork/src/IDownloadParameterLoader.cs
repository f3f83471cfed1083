/*
 * Contract for obtaining the settings needed to request download URLs.
 */
using VelvoRo.DataContracts.DataContracts_;

namespace VelvoRo.Components.UnitOfWork
{
    public interface IDownloadParameterLoader
    {
        DownloadUrlParameter GetSettingsForDownloadUrl();
    }
}
