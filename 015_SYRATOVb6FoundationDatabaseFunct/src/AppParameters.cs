/*
 * Reads the global ApplicationParameters table from SQL Server and maps each row to an
 * AppParameter. GetList loads the whole table without any filter. GetFirstOrDefault queries one
 * application and parameter id pair and returns that row or null. GetFirstOrDefaultFromList finds
 * the same pair in a list already loaded, usually by GetList, without a database round trip. Each
 * database method opens and disposes its own connection, so calls share no state.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using SYRATO.Vb6Foundation.DataContracts.AppParameters;
using SYRATO.Vb6Foundation.OperationContracts;

namespace SYRATO.Vb6Foundation.DatabaseFunctions_
{
    /// <summary>
    /// Diese Klasse funktioniert nur mit <see cref="SqlClient"/>
    /// </summary>
    public class AppParameters : IAppParameters
    {
        #region Methods

        /// <summary>
        /// Ruft die Liste mit den AppParameter ab 
        /// </summary>
        /// <param name="vcsConnectionString"></param>
        /// <returns></returns>
		public IEnumerable<AppParameter> GetList(string vcsConnectionString)
        {
            // Empty and whitespace strings are also reported as ArgumentNullException here, unlike
            // GetFirstOrDefault, which uses ArgumentException.
            if (string.IsNullOrWhiteSpace(vcsConnectionString))
                throw new ArgumentNullException(nameof(vcsConnectionString));

            var returnList = new List<AppParameter>();
            var sqlConnection = new SqlConnection(vcsConnectionString);

            try
            {
                sqlConnection.Open();

                // There is no WHERE clause: every application's parameters are loaded in one
                // query.
                var sqlExecuteReader = new SqlCommand("SELECT ApPaApplicationID, ApPaParameterID, ApPaTextValue, ApPaNumericValue, ApPaDateValue FROM ApplicationParameters", sqlConnection).ExecuteReader();

                // An empty table yields an empty list, not null.
                if (sqlExecuteReader.HasRows)
                {
                    while (sqlExecuteReader.Read())
                    {
                        // DBNull and type mismatches become 0 for ids and the numeric value, and
                        // null for text and date, through the "as" casts. For example, a numeric
                        // column stored as decimal reads as 0.
                        returnList.Add(new AppParameter()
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
                // The finally block releases the connection even when Open or the query throws;
                // Close is skipped if Open never succeeded.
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
		public AppParameter GetFirstOrDefault(GetFirstOrDefaultParams getFirstOrDefaultParams)
        {
            if (getFirstOrDefaultParams == null)
                throw new ArgumentNullException(nameof(getFirstOrDefaultParams));

            if (string.IsNullOrWhiteSpace(getFirstOrDefaultParams.VxsConnectionString))
                throw new ArgumentException("VxsConnectionString ist leer");

            AppParameter returnParam = null;
            var sqlConnection = new SqlConnection(getFirstOrDefaultParams.VxsConnectionString);

            try
            {
                sqlConnection.Open();

                // Both ids are bound as parameters. Only the first returned row is used.
                var sqlCommand = new SqlCommand("SELECT ApPaApplicationID, ApPaParameterID, ApPaTextValue, ApPaNumericValue, ApPaDateValue FROM ApplicationParameters WHERE ApPaApplicationID = @applicationId AND ApPaParameterID = @parameterId", sqlConnection);
                sqlCommand.Parameters.AddWithValue("@applicationId", getFirstOrDefaultParams.ApplicationId);
                sqlCommand.Parameters.AddWithValue("@parameterId", getFirstOrDefaultParams.ParameterId);

                var sqlExecuteReader = sqlCommand.ExecuteReader();

                if (sqlExecuteReader.HasRows)
                {
                    while (sqlExecuteReader.Read())
                    {
                        returnParam = new AppParameter()
                        {
                            ApplicationId = sqlExecuteReader[0] as int? ?? 0,
                            ParameterId = sqlExecuteReader[1] as int? ?? 0,
                            TextValue = sqlExecuteReader[2] as string,
                            NumericValue = sqlExecuteReader[3] as double? ?? 0,
                            DateValue = sqlExecuteReader[4] as DateTime?
                        };

                        // Stops after the first row, so duplicates in the table do not change the
                        // result.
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
		public AppParameter GetFirstOrDefaultFromList(GetFirstOrDefaultFromListParams getFirstOrDefaultFromListParams)
        {
            if (getFirstOrDefaultFromListParams == null)
                throw new ArgumentNullException(nameof(getFirstOrDefaultFromListParams));
            if (getFirstOrDefaultFromListParams.AppParameters == null)
                throw new ArgumentException("AppParameters ist NULL");

            // Returns the first element in list order that matches both ids, or null for an empty
            // list or no match.
            return getFirstOrDefaultFromListParams.AppParameters.FirstOrDefault(appParam => appParam.ApplicationId == getFirstOrDefaultFromListParams.ApplicationId && appParam.ParameterId == getFirstOrDefaultFromListParams.ParameterId);
        }
        #endregion
    }
}
