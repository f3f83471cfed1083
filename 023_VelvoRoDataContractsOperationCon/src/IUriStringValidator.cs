/*
 * Contract that takes one URL parameter string and returns it cleaned.
 */
namespace VelvoRo.DataContracts.OperationContracts_
{
    public interface IUriStringValidator
    {
        string CleanUrlParameter(string parameter);
    }
}
