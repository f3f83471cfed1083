namespace SYRATO.Vb6Foundation.DataContracts.AppUserParameters
{
    /// <summary>
    /// User-specific lookup: CompanyId and UserId select whose preferences are read, ApplicationId
    /// and ParameterId the entry.
    /// </summary>
    public class GetFirstOrDefaultUserParams
    {
        /// <summary>
        /// Gibt den ersten Eintrag einer Parameterliste des gegebenen Programms zurück. Die Bedingungen für ApplicationId und ParameterId sind durch UND verbunden. 
        /// </summary>
        public GetFirstOrDefaultUserParams(string vxsConnectionString, int companyId, int userId, int applicationId, int parameterId)
        {
            // Nothing is validated; invalid ids or a null connection string reach the lookup
            // unchanged.
            VxsConnectionString = vxsConnectionString;
            CompanyId = companyId;
            UserId = userId;
            ApplicationId = applicationId;
            ParameterId = parameterId;
        }

        public string VxsConnectionString { get; private set; }
        public int CompanyId { get; private set; }
        public int UserId { get; private set; }
        public int ApplicationId { get; private set; }
        public int ParameterId { get; private set; }
    }
}
