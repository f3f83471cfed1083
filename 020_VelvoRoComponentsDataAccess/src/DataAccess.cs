/*
 * Reads and deletes rows of the CylaDex context, where each call opens its own short-lived context
 * from the factory, and runs one raw scalar query through Dapper. Read methods use non-tracking
 * contexts, and the delete uses a tracking one. Failures in the delete and in the company-name
 * query are logged and swallowed, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data;
using System.Data.SqlClient;
using Common.Logging;
using Dapper;
using VelvoRo.Contexts.CylaDex_;
using VelvoRo.DataContracts.DataContracts_;
using VelvoRo.DataContracts.OperationContracts_;
using VelvoRo.Components.DataAccess.Properties;
using IConfigurationReader = VelvoRo.DataContracts.OperationContracts_.IConfigurationReader;

namespace VelvoRo.Components.DataAccess{public class DataAccess : IDataAccess{	private readonly IContextFactory _contextFactory;	private readonly IConfigurationReader _configurationReader;	private readonly ILog _log;	public DataAccess(IContextFactory contextFactory, IConfigurationReader configurationReader)
	{		_contextFactory = contextFactory;		_configurationReader = configurationReader;		_log = LogManager.GetLogger<DataAccess>();	}
	/// <summary>
	/// The projection is translated into a single SQL select, and ToList runs it while the context
	/// is still open; returning the unenumerated query would fail once the context is disposed.
	/// </summary>
	public IEnumerable<InstalledApplicationInfo> GetIntalledApplicationInfos() {		using (var context = _contextFactory.CreateNonTrackingContext<CylaDex>())		{			return context.AppLogs.Select(appLog => new InstalledApplicationInfo			{				ApplicationId = appLog.ApLAppId,				ComputerName = appLog.ApLComputerName,				ChangeDate = appLog.ChangeDate,				VersionId = appLog.ApLVersion,				CreateDate = appLog.CreateDate			}).ToList();	    }	}
	/// <summary>
	/// This returns the text value of the first parameter row with application id 1 and parameter
	/// id 141, or null when no row matches, because of the ?. operator.
	/// </summary>
	public string GetOsaId()
    {        using (var context = _contextFactory.CreateNonTrackingContext<CylaDex>())        {	        var selectedOsaId = context.ApplicationParameters.FirstOrDefault(applicationParameter => applicationParameter.ApPaApplicationId == 1 && applicationParameter.ApPaParameterId == 141)?.ApPaTextValue;	        return selectedOsaId;        }	}
	/// <summary>
	/// This reads the numeric value of the parameter row with application id 1 and parameter id
	/// 112.
	/// </summary>
	public double GetCurrentCountry()
	{        using (var context = _contextFactory.CreateNonTrackingContext<CylaDex>())        {            var selectedOsaId = context.ApplicationParameters.FirstOrDefault(applicationParameter => applicationParameter.ApPaApplicationId == 1 && applicationParameter.ApPaParameterId == 112);            return selectedOsaId.ApPaNumericValue;        }	}
	/// <summary>
	/// RemoveRange needs a tracking context because it marks the filtered entities as deleted, and
	/// one SaveChanges then deletes them all. Any exception is only logged, so callers can't tell
	/// whether rows were removed.
	/// </summary>
	public void DeleteEntityFromAppLog(Expression<Func<AppLog, bool>> filter) {	try	{		using (var context = _contextFactory.CreateTrackingContext<CylaDex>())		{			var entitiesToDelete = context.AppLogs.Where(filter);			context.AppLogs.RemoveRange(entitiesToDelete);			context.SaveChanges();		}	}	catch (Exception exc)	{		_log.Error(m => m("Der ausgewählte Computer konnte nicht gelöscht werden"), exc);	}	}
	public string GetCompanyNames()
	{
	    string companyNames;

        // An empty string is returned on failure, so a failed read looks the same as an empty
        // result.
        try
        {
            // This skips Entity Framework and opens a plain SqlConnection with the same configured
            // connection string.
            using (var conn = new SqlConnection(_configurationReader.ConnectionString))
            {
                // ExecuteScalar returns the first column of the first row of the query stored in
                // the resources, converted to a string.
                companyNames = conn.ExecuteScalar<string>(Resources.GetCompanyInfoQueryString  );
            }
        }
        catch (Exception exc)
        {
            _log.Error(m => m("Konnte die Mandantennamen nicht auslesen"), exc);
            companyNames = string.Empty;
        }

        return companyNames;}}}
