namespace SYRATO.Vb6Foundation.DataContracts.AppCompanyParameters
{
    /// <summary>
    /// Locates a company parameter in the database: the connection string, CompanyId and AddressId
    /// select the company data, ApplicationId and ParameterId select the entry.
    /// </summary>
    public class GetFirstOrDefaultParams
    {
        /// <summary>
        /// Gibt den ersten Eintrag einer Parameterliste des gegebenen Programms zurück. Die Bedingungen für ApplicationId und ParameterId sind durch UND verbunden. 
        /// </summary>
        public GetFirstOrDefaultParams(string vxsConnectionString, int companyId, int addressId, int applicationId, int parameterId)
        {
            // No argument is validated here; a null connection string passes through unchanged.
            VxsConnectionString = vxsConnectionString;
            CompanyId = companyId;
            AddressId = addressId;
            ApplicationId = applicationId;
            ParameterId = parameterId;
        }

        public string VxsConnectionString { get; private set; }
        public int CompanyId { get; private set; }
        public int AddressId { get; private set; }
        public int ApplicationId { get; private set; }
        public int ParameterId { get; private set; }
    }
}
