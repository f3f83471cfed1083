/*
 * Holds an application id, a parameter id and a sequence of company parameters. Together these are
 * the inputs for picking one entry from a list the caller already has.
 */
using System.Collections.Generic;

namespace SYRATO.Vb6Foundation.DataContracts.AppCompanyParameters
{
    public class GetFirstOrDefaultFromListParams
    {
        /// <summary>
        /// Gibt den ersten Eintrag der gesuchten Parameterliste des gegebenen Programms zurück. 
        /// </summary>
        public GetFirstOrDefaultFromListParams(int applicationId, int parameterId,
            IEnumerable<AppCompanyParameter> appCompanyParameters)
        {
            ApplicationId = applicationId;
            ParameterId = parameterId;
            AppCompanyParameters = appCompanyParameters;
        }

        public int ApplicationId { get; private set; }

        public int ParameterId { get; private set; }

        /// <summary>
        /// Stored as the same reference the caller passed in, without a null check. A lazy sequence
        /// is therefore not evaluated here.
        /// </summary>
        public IEnumerable<AppCompanyParameter> AppCompanyParameters { get; private set; }
    }
}
