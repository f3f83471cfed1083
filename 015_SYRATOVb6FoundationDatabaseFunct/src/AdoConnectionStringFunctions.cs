/*
 * Reduces an ADO connection string to the login, server and database settings and drops every
 * other key, such as Provider.
 */
using System;
using System.Linq;

namespace SYRATO.Vb6Foundation.DatabaseFunctions_
{
	/// <summary>
	/// Hilfsklasse um mit einem AD0 ConnectionString zu arbeiten
	/// </summary>
	public static class AdoConnectionStringFunctions
	{
		/// <summary>
		/// Dekodiert einen LinkProviderString wie "Data Link Properties" in "Data Source Name (DSN)" =True
		/// und gibt einen gültigen AdoConnectionString zurück
		/// </summary>
		/// <param name="connection"></param>
		/// <returns></returns>
		public static string ConvertToAdoConnectionString(string connection)
		{
			if (connection == null)
			{
				throw new ArgumentNullException(nameof(connection));
			}

			string returnString = string.Empty;
			string[] token;
			bool keepIt;

			if (string.IsNullOrWhiteSpace(connection))
			{
				throw new ArgumentException("Kein ADO Connectionstring übergeben", nameof(connection));
			}

			if (!connection.Contains(";"))
			{
				throw new ArgumentException("Ungültiger ADO Connectionstring übergeben", nameof(connection));
			}
			// Empty segments from doubled or trailing semicolons are skipped. Example:
			// "Provider=SQLOLEDB;Data Source=srv;User ID=sa;" yields "Data Source=srv;User ID=sa".
			foreach (string parameter in connection.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
			{
				token = parameter.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
				keepIt = false;
				// The key is lower-cased and its spaces removed, so "User ID", "userid" and "USER
				// ID" all reach the same case.
				switch (token[0].ToLower().Replace(" ", ""))
				{
					case "userid":
						keepIt = true;
						break;
					case "password":
						keepIt = true;
						break;
					case "integratedsecurity":
						keepIt = true;
						break;
					case "persistsecurityinfo":
						keepIt = true;
						break;
					case "initialcatalog":
						keepIt = true;
						break;
					case "datasource":
						keepIt = true;
						break;
					case "server":
						keepIt = true;
						break;
					case "database":
						keepIt = true;
						break;
					case "uid":
						keepIt = true;
						break;
					case "pwd":
						keepIt = true;
						break;
					default:
						break;
				}
				if (keepIt)
				{
					// A kept segment is appended unchanged, with its original key spelling and
					// value.
					returnString += parameter + ";";
				}
			}
			// Removes the trailing semicolon. If no key matched, the result is an empty string
			// rather than an error.
			return returnString.Length > 0 ? returnString.Substring(0, returnString.Length - 1) : returnString;
		}
	}
}
