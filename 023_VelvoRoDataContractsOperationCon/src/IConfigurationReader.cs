/*
 * Contract that exposes CommonSettings and a connection string, plus a parameterless Initialize
 * method.
 */
using VelvoRo.DataContracts.DataContracts_;

namespace VelvoRo.DataContracts.OperationContracts_
{
    public interface IConfigurationReader
    {
        void Initialize();

        CommonSettings CommonSettings { get; }

        string ConnectionString { get; }
    }
}
