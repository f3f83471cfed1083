/*
 * Application-parameter counterpart of IAppCompanyParameters, except that GetList takes only a VCS
 * connection string; the other parameter types share names with those there but come from the
 * AppParameters namespace.
 */
using System.Collections.Generic;
using SYRATO.Vb6Foundation.DataContracts.AppParameters;

namespace SYRATO.Vb6Foundation.OperationContracts
{
    /// <summary>
    /// Stellt Methoden für die Anwendungsparameter bereit.
    /// </summary>
    public interface IAppParameters
    {
        IEnumerable<AppParameter> GetList(string vcsConnectionString);

        AppParameter GetFirstOrDefault(GetFirstOrDefaultParams getFirstOrDefaultParams);

        AppParameter GetFirstOrDefaultFromList(GetFirstOrDefaultFromListParams getFirstOrDefaultFromListParams);
    }
}
