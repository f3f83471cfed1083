/*
 * Contract that gives local setup infos, strips the extension from an executable's name and
 * compares two version strings.
 */
using System.Collections.Generic;
using VelvoRo.DataContracts.DataContracts_;

namespace VelvoRo.DataContracts.OperationContracts_
{
    public interface IFileDataAccess
    {
        IEnumerable<LocalSetupInfo> GetProductInfo();

        string DeleteExtension(string appNameExe);

        bool FirstVersionIsHigherThanSecond(string left, string right);
    }
}
