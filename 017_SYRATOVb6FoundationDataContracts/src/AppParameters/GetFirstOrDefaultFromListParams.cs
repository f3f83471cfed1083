/*
 * Carries an application id, a parameter id and a sequence of application parameters as the inputs
 * for selecting one entry from a list already in hand.
 */
using System.Collections.Generic;

namespace SYRATO.Vb6Foundation.DataContracts.AppParameters
{
    public class GetFirstOrDefaultFromListParams
    {
        /// <summary>
        /// Gibt den ersten Eintrag der gesuchten Parameterliste des gegebenen Programms zurück. 
        /// </summary>
        public GetFirstOrDefaultFromListParams(int applicationId, int parameterId,
            IEnumerable<AppParameter> appParameters)
        {
            ApplicationId = applicationId;
            ParameterId = parameterId;
            AppParameters = appParameters;
        }

        public int ApplicationId { get; private set; }

        public int ParameterId { get; private set; }

        /// <summary>
        /// Kept as the very reference passed in; a null sequence is accepted here without
        /// complaint.
        /// </summary>
        public IEnumerable<AppParameter> AppParameters { get; private set; }
    }
}
