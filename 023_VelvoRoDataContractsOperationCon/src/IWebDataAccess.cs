/*
 * Contract that fetches the latest online setup infos for a given DownloadUrlParameter.
 */
using System.Collections.Generic;
using VelvoRo.DataContracts.DataContracts_;

namespace VelvoRo.DataContracts.OperationContracts_
{
    public interface IWebDataAccess
    {
        IEnumerable<OnlineSetupInfo> GetLatestOnlineSetupInfos(DownloadUrlParameter downloadUrlParameter);
    }
}
