/*
 * Read-only set of connection string, company id and address id, fixed by the constructor. Nothing
 * is validated, so a null string or zero id is stored as given.
 */
namespace SYRATO.Vb6Foundation.DataContracts {
    public class GetListParams {
        public GetListParams(string vxsConnectionString, int companyId, int addressId) {
            VxsConnectionString = vxsConnectionString;
            CompanyId = companyId;
            AddressId = addressId;
        }

        public string VxsConnectionString { get; private set; }
        public int CompanyId { get; private set; }
        public int AddressId { get; private set; }
    }
}
