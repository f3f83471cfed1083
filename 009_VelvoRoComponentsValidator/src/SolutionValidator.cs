/*
 * Maps a solution ID parameter to a ValidationState code, returned as an int. It first picks a
 * per-country rule by CountryId: Germany decides by VariantId and Switzerland by GcsId. Any other
 * country gets ValidationNotImplementedYet.
 */
namespace VelvoRo.Components.Validator_
{
    using DataContracts.OperationContracts_;
    using DataContracts.DataContracts_;

    public class SolutionValidator : ISolutionValidator
    {
        public int ValidateSolutionId(SolutionIdParameter solutionId)
        {
            if (solutionId.CountryId == Country.Germany)
            {
                return ValidateForGermany(solutionId);
            }
            else if (solutionId.CountryId == Country.Switzerland)
            {
                return ValidateForSwitzerland(solutionId);
            }
            // Any country without its own branch above ends here.
            return (int)ValidationState.ValidationNotImplementedYet;
        }

        /// <summary>
        /// Only the Problem workflow passes. ChangeRequest gives FukNotSupported, and any other
        /// GcsId gives WorkflownotAvailable.
        /// </summary>
        private int ValidateForSwitzerland(SolutionIdParameter solutionId)
        {
            //Globale Community Solutions ändern die WorkflowID im Solutionidparameter!
            if (solutionId.GcsId == (int)WorkflowGcs.ChangeRequest)
            {
                return (int)ValidationState.FukNotSupported;
            }
            else if (solutionId.GcsId == (int)WorkflowGcs.Problem)
            {
                return (int)ValidationState.ValidationOk;
            }

            return (int)ValidationState.WorkflownotAvailable;
        }

        /// <summary>
        /// Germany passes by default and only rejects variants 5 and 3, so a VariantId of 4 returns
        /// ValidationOk.
        /// </summary>
        private int ValidateForGermany(SolutionIdParameter solutionId)
        {
            if (solutionId.VariantId == 5)
            {
                return (int)ValidationState.FukNotSupported;
            }
            else if (solutionId.VariantId == 3)
            {
                return (int)ValidationState.WorkflownotAvailable;
            }
            return (int)ValidationState.ValidationOk;
        }
    }
}
