/*
 * Reads rows of ApplicationParaComp for one company and address from SQL Server and maps each row
 * to an AppCompanyParameter. GetList returns every row for the pair. GetFirstOrDefault also
 * filters by application and parameter id and returns one row or null. GetFirstOrDefaultFromList
 * searches a list that is already loaded, for example one from GetList, without touching the
 * database. Each database method opens its own connection and closes and disposes it in a finally
 * block, so calls share no state.
 */
#region Using Directives

using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using SYRATO.Vb6Foundation.DataContracts.AppCompanyParameters;
using SYRATO.Vb6Foundation.OperationContracts;
using SYRATO.Vb6Foundation.DataContracts;

#endregion

namespace SYRATO.Vb6Foundation.DatabaseFunctions_
{
    /// <summary>
    /// Diese Klasse funktioniert nur mit <see cref="SqlClient"/>
    /// </summary>
    public class AppCompanyParameters : IAppCompanyParameters
    {
        #region Methods

        /// <summary>
        /// Ruft die Liste mit den AppCompanyParameters ab
        /// </summary>
        /// <param name="getListParams"></param>
        /// <returns></returns>
        public IEnumerable<AppCompanyParameter> GetList(GetListParams getListParams)
        {
            // A null argument and a blank connection string are rejected before any connection is
            // created.
            if (getListParams == null)
                throw new ArgumentNullException(nameof(getListParams));

            if (string.IsNullOrWhiteSpace(getListParams.VxsConnectionString))
                throw new ArgumentException("VxsConnectionString ist leer");

            var returnList = new List<AppCompanyParameter>();
            // The connection lives only for this call; the finally block below releases it even
            // when Open or the query throws.
            var sqlConnection = new SqlConnection(getListParams.VxsConnectionString);

            try
            {
                sqlConnection.Open();

                // Company and address are bound as parameters, so their values are not spliced
                // into the SQL text.
                var sqlCommand = new SqlCommand("SELECT APaCApplicationID, APaCParameterID, APaCTextValue, APaCNumericValue, APaCDateValue FROM ApplicationParaComp WHERE APaCCompanyId = @companyId AND APaCAddrID = @addressId", sqlConnection);
                sqlCommand.Parameters.AddWithValue("@companyId", getListParams.CompanyId);
                sqlCommand.Parameters.AddWithValue("@addressId", getListParams.AddressId);

                var sqlExecuteReader = sqlCommand.ExecuteReader();

                // With no matching rows the loop is skipped and an empty list is returned, never
                // null.
                if (sqlExecuteReader.HasRows)
                {
                    while (sqlExecuteReader.Read())
                    {
                        // The "as" casts turn DBNull into a default: a null id or numeric value
                        // becomes 0, and a null text or date stays null. A column whose type does
                        // not match the cast exactly (for example bigint instead of int, or
                        // decimal instead of float) also becomes 0 or null instead of throwing.
                        returnList.Add(new AppCompanyParameter()
                        {
                            ApplicationId = sqlExecuteReader[0] as int? ?? 0,
                            ParameterId = sqlExecuteReader[1] as int? ?? 0,
                            TextValue = sqlExecuteReader[2] as string,
                            NumericValue = sqlExecuteReader[3] as double? ?? 0,
                            DateValue = sqlExecuteReader[4] as DateTime?
                        });
                    }
                }
            }
            finally
            {
                // Close is skipped for a connection that never opened, for example when Open
                // failed.
                if (sqlConnection.State != System.Data.ConnectionState.Closed)
                    sqlConnection.Close();

                sqlConnection.Dispose();
            }

            return returnList;
        }

        /// <summary>
        /// Ruft den Parameter ab falls vorhanden
        /// </summary>
        /// <param name="getFirstOrDefaultParams"></param>
        /// <returns></returns>
        public AppCompanyParameter GetFirstOrDefault(GetFirstOrDefaultParams getFirstOrDefaultParams)
        {
            if (getFirstOrDefaultParams == null)
                throw new ArgumentNullException(nameof(getFirstOrDefaultParams));

            if (string.IsNullOrWhiteSpace(getFirstOrDefaultParams.VxsConnectionString))
                throw new ArgumentException("VxsConnectionString ist leer");

            AppCompanyParameter returnParam = null;
            var sqlConnection = new SqlConnection(getFirstOrDefaultParams.VxsConnectionString);

            try
            {
                sqlConnection.Open();

                // Adds application and parameter id to the company and address filter, so at most
                // one logical parameter is matched.
                var sqlCommand = new SqlCommand("SELECT APaCApplicationID, APaCParameterID, APaCTextValue, APaCNumericValue, APaCDateValue FROM ApplicationParaComp WHERE APaCCompanyId = @companyId AND APaCAddrID = @addressId AND APaCApplicationID = @applicationId AND APaCParameterID = @parameterId", sqlConnection);
                sqlCommand.Parameters.AddWithValue("@companyId", getFirstOrDefaultParams.CompanyId);
                sqlCommand.Parameters.AddWithValue("@addressId", getFirstOrDefaultParams.AddressId);
                sqlCommand.Parameters.AddWithValue("@applicationId", getFirstOrDefaultParams.ApplicationId);
                sqlCommand.Parameters.AddWithValue("@parameterId", getFirstOrDefaultParams.ParameterId);

                var sqlExecuteReader = sqlCommand.ExecuteReader();

                // Only the first row is mapped; the break stops reading any further rows.
                if (sqlExecuteReader.HasRows)
                {
                    while (sqlExecuteReader.Read())
                    {
                        returnParam = new AppCompanyParameter()
                        {
                            ApplicationId = sqlExecuteReader[0] as int? ?? 0,
                            ParameterId = sqlExecuteReader[1] as int? ?? 0,
                            TextValue = sqlExecuteReader[2] as string,
                            NumericValue = sqlExecuteReader[3] as double? ?? 0,
                            DateValue = sqlExecuteReader[4] as DateTime?
                        };

                        break;
                    }
                }
            }
            finally
            {
                if (sqlConnection.State != System.Data.ConnectionState.Closed)
                    sqlConnection.Close();

                sqlConnection.Dispose();
            }

            // Null when no row matched.
            return returnParam;
        }

        /// <summary>
        /// Holt den Parameter aus einer bestehenden Liste
        /// </summary>
        /// <param name="getFirstOrDefaultFromListParams"></param>
        /// <returns></returns>
        public AppCompanyParameter GetFirstOrDefaultFromList(GetFirstOrDefaultFromListParams getFirstOrDefaultFromListParams)
        {
            if (getFirstOrDefaultFromListParams == null)
                throw new ArgumentNullException(nameof(getFirstOrDefaultFromListParams));

            if (getFirstOrDefaultFromListParams.AppCompanyParameters == null)
                throw new ArgumentException("AppCompanyParameters ist NULL");

            // Matches on application and parameter id only. The list's company or address is not
            // checked, so the list should already be filtered, as GetList returns it. On an empty
            // list, or when nothing matches, the result is null.
            return getFirstOrDefaultFromListParams.AppCompanyParameters.FirstOrDefault(appParam => appParam.ApplicationId == getFirstOrDefaultFromListParams.ApplicationId && appParam.ParameterId == getFirstOrDefaultFromListParams.ParameterId);
        }

        #endregion
    }
}
