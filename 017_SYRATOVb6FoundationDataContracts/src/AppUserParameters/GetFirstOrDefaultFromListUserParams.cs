/*
 * Groups the two ids to match with the sequence of user parameters to search. All three are
 * read-only once the constructor has run.
 */
using System.Collections.Generic;

namespace SYRATO.Vb6Foundation.DataContracts.AppUserParameters
{
    public class GetFirstOrDefaultFromListUserParams
    {
        /// <summary>
        /// Gibt den ersten Eintrag der gesuchten Parameterliste des gegebenen Programms zurück.
        /// </summary>
        public GetFirstOrDefaultFromListUserParams(int applicationId, int parameterId,
            IEnumerable<AppUserParameter> appUserParameters)
        {
            ApplicationId = applicationId;
            ParameterId = parameterId;
            AppUserParameters = appUserParameters;
        }

        public int ApplicationId { get; private set; }

        public int ParameterId { get; private set; }

        /// <summary>
        /// The caller's sequence reference, kept unchanged, so a lazy query is not run here and
        /// null is accepted as is.
        /// </summary>
        public IEnumerable<AppUserParameter> AppUserParameters { get; private set; }
    }
}
