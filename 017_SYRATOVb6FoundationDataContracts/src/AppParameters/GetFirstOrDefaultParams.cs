namespace SYRATO.Vb6Foundation.DataContracts.AppParameters
{
    /// <summary>
    /// Database lookup of a program parameter; unlike the company variant it takes no company or
    /// address, only the program and parameter keys.
    /// </summary>
    public class GetFirstOrDefaultParams
    {
        /// <summary>
        /// Gibt den ersten Eintrag einer Parameterliste des gegebenen Programms zurück. Die Bedingungen für ApplicationId und ParameterId sind durch UND verbunden. 
        /// </summary>
        public GetFirstOrDefaultParams(string vxsConnectionString, int applicationId, int parameterId)
        {
            VxsConnectionString = vxsConnectionString;
            ApplicationId = applicationId;
            ParameterId = parameterId;
        }

        public string VxsConnectionString { get; private set; }
        public int ApplicationId { get; private set; }
        public int ParameterId { get; private set; }
    }
}
