/*
 * Declares the lookups for application user parameters: a filtered list and two first-or-default
 * lookups, one of them working from a list, each taking a single parameter object.
 */
namespace SYRATO.Vb6Foundation.DatabaseFunctions_
{
    using System.Collections.Generic;

    using SYRATO.Vb6Foundation.DataContracts;
    using SYRATO.Vb6Foundation.DataContracts.AppUserParameters;

    /// <summary>
    /// Stellt Methoden für die Anwendungsparameter-Abarbeitung bereit.
    /// </summary>
    public interface IAppUserParameters
    {
        IEnumerable<AppUserParameter> GetList(
            GetUserListParams getUserListParams);

        AppUserParameter GetFirstOrDefault(
            GetFirstOrDefaultUserParams getFirstOrDefaultUserParams);

        AppUserParameter GetFirstOrDefaultFromList(
            GetFirstOrDefaultFromListUserParams getFirstOrDefaultFromListUserParams);
    }
}
