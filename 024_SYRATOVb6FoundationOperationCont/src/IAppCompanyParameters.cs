/*
 * Company parameters come either as a list or as a single entry, and each of the three lookups
 * takes its own parameter type from the AppCompanyParameters namespace.
 */
using System.Collections.Generic;
using SYRATO.Vb6Foundation.DataContracts;
using SYRATO.Vb6Foundation.DataContracts.AppCompanyParameters;

namespace SYRATO.Vb6Foundation.OperationContracts
{
    /// <summary>
    /// Stellt Methoden für die Mandantenparameter bereit.
    /// </summary>
    public interface IAppCompanyParameters
    {
        IEnumerable<AppCompanyParameter> GetList(GetListParams getListParams);

        AppCompanyParameter GetFirstOrDefault(GetFirstOrDefaultParams getFirstOrDefaultParams);

        AppCompanyParameter GetFirstOrDefaultFromList(GetFirstOrDefaultFromListParams getFirstOrDefaultFromListParams);
    }
}
