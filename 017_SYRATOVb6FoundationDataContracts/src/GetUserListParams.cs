/*
 * Same shape as GetListParams but keyed by user id instead of address id. Values are stored
 * unchecked and cannot change after construction.
 */
namespace SYRATO.Vb6Foundation.DataContracts {
    public class GetUserListParams {
        public GetUserListParams(string vxsConnectionString, int companyId, int userId) {
            VxsConnectionString = vxsConnectionString;
            CompanyId = companyId;
            UserId = userId;
        }

        public string VxsConnectionString { get; private set; }
        public int CompanyId { get; private set; }
        public int UserId { get; private set; }
    }
}
