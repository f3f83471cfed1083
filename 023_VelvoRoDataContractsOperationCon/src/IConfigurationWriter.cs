/*
 * Contract with one method that takes a whole VelvoRoConfig and returns nothing.
 */
using VelvoRo.DataContracts.DataContracts_;

namespace VelvoRo.DataContracts.OperationContracts_
{
    public interface IConfigurationWriter
    {
        void SetSettings(VelvoRoConfig settingsConfig);
    }
}
