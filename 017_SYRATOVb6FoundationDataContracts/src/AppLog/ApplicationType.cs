/*
 * Application is 0, so Service is 1 and Vb6Dll is 2.
 */
namespace SYRATO.Vb6Foundation.DataContracts.AppLog {
    public enum ApplicationType {
        Application = 0,
        Service,
        Vb6Dll
    }
}
