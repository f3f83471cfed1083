/*
 * Contract with two parameterless reads: a variant id and a GCS id.
 */
namespace VelvoRo.DataContracts.OperationContracts_
{
    public interface IRegistryReader
    {
        int GetVariantId();

        int GetGcsId();
    }
}
