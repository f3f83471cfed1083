/*
 * Makes Entity Framework DbContexts of any type with a parameterless constructor, either tracking
 * or non-tracking.
 */
using System.Data.Entity;

namespace VelvoRo.DataContracts.OperationContracts_
{
    public interface IContextFactory
    {
        T CreateNonTrackingContext<T>() where T : DbContext, new();

        T CreateTrackingContext<T>() where T : DbContext, new();
    }
}
