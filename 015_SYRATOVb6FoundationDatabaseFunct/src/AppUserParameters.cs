/*
 * Reads UserSpecParameters rows for one company and user from SQL Server and maps each row to an
 * AppUserParameter. GetList returns every row for the pair. GetFirstOrDefault also filters by
 * application and parameter id and returns the first row or null. GetFirstOrDefaultFromList
 * searches a list that is already loaded, such as one returned by GetList, without a query. Every
 * database call opens its own connection and releases it in a finally block, so no state is kept
 * between calls.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using SYRATO.Vb6Foundation.OperationContracts;
using SYRATO.Vb6Foundation.DataContracts.AppUserParameters;
using SYRATO.Vb6Foundation.DataContracts;

namespace SYRATO.Vb6Foundation.DatabaseFunctions_
{
    /// <summary>
    /// Diese Klasse funktioniert nur mit <see cref="SqlClient"/>
    /// </summary>
    public class AppUserParameters : IAppUserParameters
    {
        #region Methods

        /// <summary>
        /// Ruft die Liste mit den AppUserParameter ab
        /// </summary>
        /// <param name="getUserListParams"></param>
        /// <returns></returns>
        public IEnumerable<AppUserParameter> GetList(GetUserListParams getUserListParams)
        {
            // A null argument or a blank connection string is rejected before a connection is
            // created.
            if (getUserListParams == null)
                throw new ArgumentNullException(nameof(getUserListParams));

            if (string.IsNullOrWhiteSpace(getUserListParams.VxsConnectionString))
                throw new ArgumentException("VxsConnectionString ist leer");

            var returnList = new List<AppUserParameter>();
            // The connection is local to this call and always disposed in the finally block below.
            var sqlConnection = new SqlConnection(getUserListParams.VxsConnectionString);

            try
            {
                sqlConnection.Open();

                // Company and user are bound as parameters rather than concatenated into the SQL
                // text.
                var sqlCommand = new SqlCommand("Select UsPaApplicationID, UsPaParameterID, UsPaTextValue, UsPaNumericValue, UsPaDateValue  FROM UserSpecParameters WHERE UsPaCompanyID=@companyId AND UsPaUserID=@userId", sqlConnection);
                sqlCommand.Parameters.AddWithValue("@companyId", getUserListParams.CompanyId);
                sqlCommand.Parameters.AddWithValue("@userId", getUserListParams.UserId);

                var sqlExecuteReader = sqlCommand.ExecuteReader();

                // Without matching rows the result is an empty list, never null.
                if (sqlExecuteReader.HasRows)
                {
                    while (sqlExecuteReader.Read())
                    {
                        // DBNull values, and values whose database type does not cast exactly to
                        // the target, become 0 for ids and the numeric value and null for text and
                        // date. For example, a bigint id reads as 0.
                        returnList.Add(new AppUserParameter()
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
                // Close runs only for a connection that actually opened, and Dispose runs in every
                // case.
                if (sqlConnection.State != System.Data.ConnectionState.Closed)
                    sqlConnection.Close();

                sqlConnection.Dispose();
            }

            return returnList;
        }

        /// <summary>
        /// Ruft den Parameter ab falls vorhanden
        /// </summary>
        /// <param name="getFirstOrDefaultUserParams"></param>
        /// <returns></returns>
        public AppUserParameter GetFirstOrDefault(GetFirstOrDefaultUserParams getFirstOrDefaultUserParams)
        {
            if (getFirstOrDefaultUserParams == null)
                throw new ArgumentNullException(nameof(getFirstOrDefaultUserParams));

            if (string.IsNullOrWhiteSpace(getFirstOrDefaultUserParams.VxsConnectionString))
                throw new ArgumentException("VxsConnectionString ist leer");

            AppUserParameter returnParam = null;
            var sqlConnection = new SqlConnection(getFirstOrDefaultUserParams.VxsConnectionString);

            try
            {
                sqlConnection.Open();

                // Adds application and parameter id to the company and user filter.
                var sqlCommand = new SqlCommand("Select UsPaApplicationID, UsPaParameterID, UsPaTextValue, UsPaNumericValue, UsPaDateValue  FROM UserSpecParameters WHERE UsPaCompanyID=@companyId AND UsPaUserID=@userId AND UsPaApplicationID = @applicationId AND UsPaParameterID = @parameterId", sqlConnection);
                sqlCommand.Parameters.AddWithValue("@companyId", getFirstOrDefaultUserParams.CompanyId);
                sqlCommand.Parameters.AddWithValue("@userId", getFirstOrDefaultUserParams.UserId);
                sqlCommand.Parameters.AddWithValue("@applicationId", getFirstOrDefaultUserParams.ApplicationId);
                sqlCommand.Parameters.AddWithValue("@parameterId", getFirstOrDefaultUserParams.ParameterId);

                var sqlExecuteReader = sqlCommand.ExecuteReader();

                // Only the first returned row is mapped; the break ends the loop.
                if (sqlExecuteReader.HasRows)
                {
                    while (sqlExecuteReader.Read())
                    {
                        returnParam = new AppUserParameter()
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

            // Null when the user has no such parameter.
            return returnParam;
        }

        /// <summary>
        /// Holt den Parameter aus einer bestehenden Liste
        /// </summary>
        /// <param name="getFirstOrDefaultFromListUserParams"></param>
        /// <returns></returns>
        public AppUserParameter GetFirstOrDefaultFromList(GetFirstOrDefaultFromListUserParams getFirstOrDefaultFromListUserParams)
        {
            if (getFirstOrDefaultFromListUserParams == null)
                throw new ArgumentNullException(nameof(getFirstOrDefaultFromListUserParams));

            if (getFirstOrDefaultFromListUserParams.AppUserParameters == null)
                throw new ArgumentException("AppUserParameters ist NULL");

            // Compares application and parameter id only, not company or user, so the list must
            // already belong to the intended user, as GetList returns it. The result is null for
            // an empty list or when nothing matches.
            return getFirstOrDefaultFromListUserParams.AppUserParameters.FirstOrDefault(param => param.ApplicationId == getFirstOrDefaultFromListUserParams.ApplicationId && param.ParameterId == getFirstOrDefaultFromListUserParams.ParameterId);
        }

        #endregion
    }
}
