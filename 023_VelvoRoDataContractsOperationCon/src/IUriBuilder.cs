/*
 * Contract that builds a sequence of AppNameWithUri entries for setup infos from a
 * DownloadUrlParameter.
 */
using System.Collections.Generic;
using VelvoRo.DataContracts.DataContracts_;

namespace VelvoRo.DataContracts.OperationContracts_
{
    public interface IUriBuilder
    {
        IEnumerable<AppNameWithUri> BuildUrisForSetupInfos(DownloadUrlParameter downloadUrlParameter);
    }
}
