/*
 * Checks a solution id and returns a ValidationState as its int value, so 0 means ValidationOk.
 */
using VelvoRo.DataContracts.DataContracts_;

namespace VelvoRo.DataContracts.OperationContracts_
{
    public interface ISolutionValidator
    {
        int ValidateSolutionId(SolutionIdParameter solutionId);
    }
}
