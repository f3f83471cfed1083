/*
 * PCSv2 client contract that reads lists of products, connection types, permissions and app and
 * common configurations, and single configurations either by app id and version or by name.
 */
using System.Collections.Generic;
using SYRATO.PCSv2.SharedContracts;

namespace SYRATO.PCSv2.OperationContracts
{
    public interface IPCSv2Client
    {
        IEnumerable<AppConfiguration> GetAppConfigurations();

        AppConfiguration GetAppConfiguration(AppIdAndVersion appIdAndVersion);

        IEnumerable<CommonConfiguration> GetCommonConfigurations();

        CommonConfiguration GetCommonConfiguration(string name);

        IEnumerable<Product> GetProducts();

        IEnumerable<ConnectionType> GetConnectionTypes();

        IEnumerable<Permission> GetPermissions();
    }
}
