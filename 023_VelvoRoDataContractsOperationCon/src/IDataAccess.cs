/*
 * Contract that returns installed application infos, the OSA id, the current country as a double
 * and the company names as one string, and deletes the AppLog entries an expression filter
 * matches.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using VelvoRo.DataContracts.DataContracts_;

namespace VelvoRo.DataContracts.OperationContracts_
{
    public interface IDataAccess
    {
        IEnumerable<InstalledApplicationInfo> GetIntalledApplicationInfos();

        string GetOsaId();

        double GetCurrentCountry();

        void DeleteEntityFromAppLog(Expression<Func<AppLog, bool>> filter);

        string GetCompanyNames();
    }
}
