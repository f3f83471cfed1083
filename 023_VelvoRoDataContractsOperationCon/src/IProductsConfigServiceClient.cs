/*
 * Contract that exposes the SYRATO products with their setups as one read-only property.
 */
using VelvoRo.DataContracts.DataContracts_;

namespace VelvoRo.DataContracts.OperationContracts_
{
    public interface IProductsConfigServiceClient
    {
        SYRATOProductsWithSetups SyratoProductsWithSetups { get; }
    }
}
