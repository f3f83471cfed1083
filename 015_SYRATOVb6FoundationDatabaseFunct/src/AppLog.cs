/*
 * Counts application runs per application name, host name, host IPv4 address and calendar month in
 * an AppLog table. WriteAppLog builds the host data and entry-assembly version through
 * GetWriteLogParams, opens the connection and does nothing if the table is missing. Otherwise
 * WriteAppLogRecord, inside one transaction, either raises the run count of this month's row or
 * inserts a new row numbered through GetNextNumbers. Failures during that write are rolled back
 * and swallowed, while a failed Open still reaches the caller.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Data;
using System.Data.SqlClient;
using SYRATO.Vb6Foundation.DataContracts.AppLog;
using SYRATO.Vb6Foundation.DataContracts.GetNextNumbers;

namespace SYRATO.Vb6Foundation.DatabaseFunctions_
{
	/// <summary>
	/// Hilfsklasse um über eine ConnectionString und eine ApplicationId einen AppLog Eintrag zu schreiben
	/// </summary>
	public static class AppLog
	{
		/// <summary>
		/// Schreibt einen AppLog Eintrag über einen ConnectionString und einer ApplicationId
		/// </summary>
		/// <param name="appLogParams"></param>
		public static void WriteAppLog(AppLogParams appLogParams)
		{
			if (appLogParams == null)
			{
				throw new ArgumentNullException(nameof(appLogParams));
			}

			var sqlConnection = new SqlConnection(appLogParams.SqlConnectionString);
			var writeAppLogParams = GetWriteLogParams(appLogParams);

			//NOTE: writeLogParams wird nie NULL sein
			if (writeAppLogParams == null)
			{
				throw new ArgumentNullException();
			}

			try
			{
				sqlConnection.Open();

				// A database without an AppLog table is accepted silently; nothing is written and
				// no error is raised.
				if (!DoesTableExist(sqlConnection, "AppLog"))
				{
					return;
				}

				WriteAppLogRecord(sqlConnection, writeAppLogParams);
			}
			finally
			{
				if (sqlConnection.State != ConnectionState.Closed)
					sqlConnection.Close();

				sqlConnection.Dispose();
			}
		}

		/// <summary>
		/// Ermittelt ob die Version in der ApLog Tabelle vorhanden ist
		/// </summary>
		/// <param name="sqlConnection"></param>
		/// <returns></returns>
		static bool FieldApLVersionExists(SqlConnection sqlConnection)
		{
			if (sqlConnection == null)
			{
				throw new ArgumentNullException(nameof(sqlConnection));
			}
			var returnValue = false;

			try
			{
				// Any exception during the lookup leaves the result false, so the ApLVersion
				// column is then left out of the UPDATE and INSERT.
				var dataReader = new SqlCommand("SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'AppLog' AND COLUMN_NAME = 'ApLVersion'", sqlConnection).ExecuteReader();

				returnValue = dataReader.HasRows;

				if (!dataReader.IsClosed)
					dataReader.Close();
			}
			catch
			{
			}

			return returnValue;
		}

		/// <summary>
		/// Schreibt den AppLog neu oder aktualisiert ihn
		/// </summary>
		/// <param name="sqlConnection"></param>
		/// <param name="writeAppLogParams"></param>
		internal static void WriteAppLogRecord(SqlConnection sqlConnection, WriteAppLogParams writeAppLogParams)
		{
			if (sqlConnection == null)
			{
				throw new ArgumentNullException(nameof(sqlConnection));
			}
			if (writeAppLogParams == null)
			{
				throw new ArgumentNullException(nameof(writeAppLogParams));
			}

			var fieldApLVersionExists = FieldApLVersionExists(sqlConnection);

			// The row is identified by name, host and IP plus a CreateDate inside the current
			// month. The lower bound is midnight on the first of this month and the upper bound is
			// the first of the next month, exclusive. AddMonths carries a December date into
			// January of the following year.
			var whereString = " WHERE ApLAppName = " + writeAppLogParams.AppName.GetConvertValue2Sql() + " AND ApLComputerName = " + writeAppLogParams.HostName.GetConvertValue2Sql() + " AND ApLComputerIP = " + writeAppLogParams.HostIp.GetConvertValue2Sql();
			whereString += " AND CreateDate >= " + new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).GetConvertValue2Sql();
			whereString += " AND CreateDate < " + new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(1).GetConvertValue2Sql();

			var cmdString = "SELECT ApLCountRun, ChangeDate FROM AppLog" + whereString;

			// The read and the following UPDATE or INSERT share this transaction, so the new count
			// is committed together with the read it was based on.
			var sqlTran = sqlConnection.BeginTransaction();
			SqlDataReader sqlExecuteReader;
			int operateRun;
			string commandString;
			SqlCommand sqlcommand;

			try
			{
				sqlExecuteReader = new SqlCommand(cmdString, sqlConnection, sqlTran).ExecuteReader();

				if (sqlExecuteReader.HasRows)
				{
					var changeDate = DateTime.MinValue;
					// A stored count of 5 becomes 6. A null or non-int ApLCountRun is treated as 1
					// and written back as 2.
					operateRun = 1;

					//NOTE: Es kann nur einen geben, aber der Kompiler weis das nicht
					while (sqlExecuteReader.Read())
					{
						operateRun = sqlExecuteReader["ApLCountRun"] as int? ?? 1;
						operateRun++;
						// A null ChangeDate becomes MinValue, which never equals today, so the
						// update below is not suppressed.
						changeDate = sqlExecuteReader["ChangeDate"] as DateTime? ?? DateTime.MinValue;

						break;
					}

					// The reader must be closed before another command runs on the same
					// connection.
					if (!sqlExecuteReader.IsClosed)
						sqlExecuteReader.Close();

					//NOTE: für den DLL Bereich nur einen Eintrag pro Tag
					if (writeAppLogParams.ApplicationType != ApplicationType.Vb6Dll || !changeDate.Date.Equals(DateTime.Now.Date))
					{
						// Reached on every run for non-DLL application types. For Vb6Dll it is
						// reached only when the row's ChangeDate is not today, so a DLL is counted
						// at most once per day.
						commandString = string.Empty;

						if (fieldApLVersionExists)
						{
							commandString = "UPDATE AppLog Set ApLCountRun = " + operateRun.GetConvertValue2Sql() + ", ChangeDate = " + DateTime.Now.GetConvertValue2Sql() + ", ChangeBy = 'AppLog' , ApLVersion = @version " + whereString;
						}
						else
						{
							commandString = "UPDATE AppLog Set ApLCountRun = " + operateRun.GetConvertValue2Sql() + ", ChangeDate = " + DateTime.Now.GetConvertValue2Sql() + ", ChangeBy = 'AppLog'" + whereString;
						}

						// The version is bound as a parameter and sent as an empty string when
						// null; the command is given only two seconds.
						sqlcommand = new SqlCommand(commandString, sqlConnection, sqlTran) { CommandTimeout = 2 };
						if (fieldApLVersionExists)
							sqlcommand.Parameters.AddWithValue("@version", writeAppLogParams.Version ?? string.Empty);
						sqlcommand.ExecuteScalar();
					}
				}
				else
				{
					//NOTE: Schliesst den ReadDate
					if (!sqlExecuteReader.IsClosed)
						sqlExecuteReader.Close();

					//NOTE: Holt die nächste RecordId
					var recordId = GetNextNumbers.GetNextNumber(new GetNextNumberParams(writeAppLogParams.SqlConnectionString, "AppLog", "RecordID")).Maximum;

					// A new month, or a new host or IP, starts a row with ApLCountRun 1,
					// CreateDate and ChangeDate set to now, and the RecordID taken from
					// GetNextNumber.
					commandString = "INSERT INTO AppLog ([ApLAppID], [ApLAppName], [ApLComputerName], [ApLComputerIP], [ApLCountRun], [CreateDate], [CreateBy],[ChangeDate],[ChangeBy], [RecordID] ";
					if (fieldApLVersionExists)
					{
						commandString += ", [ApLVersion] ";
					}
					commandString += ") VALUES (";
					commandString += writeAppLogParams.ApplicationId.GetConvertValue2Sql() + "," + writeAppLogParams.AppName.GetConvertValue2Sql() + "," + writeAppLogParams.HostName.GetConvertValue2Sql() + ",";
					commandString += writeAppLogParams.HostIp.GetConvertValue2Sql() + ",1," + DateTime.Now.GetConvertValue2Sql() + ",'AppLog'," + DateTime.Now.GetConvertValue2Sql() + ",'AppLog'," + recordId.GetConvertValue2Sql();

					if (fieldApLVersionExists)
						commandString += ",@version ";

					commandString += ")";

					sqlcommand = new SqlCommand(commandString, sqlConnection, sqlTran) { CommandTimeout = 2 };
					if (fieldApLVersionExists)
						sqlcommand.Parameters.AddWithValue("@version", writeAppLogParams.Version ?? string.Empty);
					sqlcommand.ExecuteScalar();
				}

				sqlTran.Commit();
			}
			catch
			{
				// Any failure in the read or write is rolled back and not rethrown, so logging
				// errors never reach the caller from here.
				sqlTran.Rollback();
			}
		}

		internal static WriteAppLogParams GetWriteLogParams(AppLogParams appLogParams)
		{
			if (appLogParams == null)
			{
				throw new ArgumentNullException(nameof(appLogParams));
			}

			var hostName = string.Empty;
			var ipAddressString = string.Empty;
			var assemblyVersion = string.Empty;

			try
			{
				// If the name or address lookup fails, the empty defaults are kept and the entry
				// is still written.
				hostName = Dns.GetHostName();
				ipAddressString = GetIpAddressesString(Dns.GetHostAddresses(hostName));
			}
			catch
			{
				// nothing to do on Error
			}

			// Host name and IP string are each cut to 50 characters.
			if (hostName.Length > 50)
			{
				hostName = hostName.Substring(0, 50);
			}

			try
			{
				// GetEntryAssembly can return null, for example when the caller is unmanaged code;
				// the catch then leaves the version empty.
				assemblyVersion = Assembly.GetEntryAssembly().GetName().Version.ToString();
			}
			catch
			{
				// nothing to do on Error
			}

			return new WriteAppLogParams(appLogParams.SqlConnectionString, appLogParams.ApplicationId, appLogParams.AppName, appLogParams.ApplicationType, hostName, ipAddressString, assemblyVersion);
		}

		internal static bool DoesTableExist(SqlConnection sqlConnection, string tableName)
		{
			if (sqlConnection == null)
			{
				throw new ArgumentNullException(nameof(sqlConnection));
			}
			if (tableName == null)
			{
				throw new ArgumentNullException(nameof(tableName));
			}

			try
			{
				// The restriction array is catalog, schema and table name, so a table with this
				// name in any schema counts. A schema query error is treated as the table not
				// existing.
				var schema = sqlConnection.GetSchema("Tables", new string[] { null, null, tableName });

				if (schema.Rows.Count == 0)
				{
					return false;
				}

				return true;
			}
			catch
			{
				// nothing to do on Error
			}

			return false;
		}

		internal static string GetIpAddressesString(IPAddress[] ipAddresses)
		{
			var returnValue = string.Empty;

			if (ipAddresses == null)
			{
				return returnValue;
			}
			if (ipAddresses.Length <= 0)
			{
				return returnValue;
			}

			// Only IPv4 addresses are kept, joined with semicolons: two addresses a and b give
			// "a;b". A host with only IPv6 addresses gives an empty string.
			foreach (var v4IpAddress in ipAddresses.Where(ipAddress => ipAddress.AddressFamily == AddressFamily.InterNetwork))
			{
				if (returnValue.Length > 0)
				{
					returnValue += ";";
				}
				returnValue += v4IpAddress.ToString();
			}

			// The cut can fall in the middle of an address when many addresses are present.
			if (returnValue.Length > 50)
			{
				returnValue = returnValue.Substring(0, 50);
			}

			return returnValue;
		}
	}
}
