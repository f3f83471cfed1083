/*
 * Builds a fixed, in-memory catalog of products and returns it as one serialized string. The
 * constructor fills a single private object with three tables that describe the same products in
 * different ways: product name to setup file, numeric application id to executable name, and a
 * list of records that joins id, executable, name and setup together. GetSerializedConfig is the
 * only public way to read that catalog. It passes the whole object to a generic serializer and
 * returns the resulting text, or the exception message if serialization fails. Nothing changes the
 * catalog after construction, so repeated calls serialize the same content.
 */
using System;
using System.Collections.Generic;
using SYRATO.DHSerializer_;
using VelvoRo.DataContracts.DataContracts_;

namespace VelvoRo.Libraries.ConfigGenerator_
{
	/// <summary>
	/// The class takes no input, and every instance carries the same hard-coded catalog, so
	/// changing the output means editing the constructor's tables.
	/// </summary>
	public class ConfigGenerator
	{
		/// <summary>
		/// Assigned once in the constructor and read only by GetSerializedConfig; no member of this
		/// class replaces or edits it afterwards.
		/// </summary>
		SYRATOProductsWithSetups SyratoProductsWithSetups { get; set; }

		/// <summary>
		/// The three tables are kept in step by hand, and nothing links an entry in one to the
		/// others, so adding or renaming a product usually means touching all three. For example,
		/// TCS Service appears as key "TCS Service" in the name table, as id 156001 in the id
		/// table, and as a list record carrying both values.
		/// </summary>
		public ConfigGenerator()
		{
			// Collection initializers call Add, so a repeated key makes the constructor throw. The
			// name table compares keys case-insensitively with invariant culture, so a lookup of
			// "tcs" finds "TCS", but keys that differ only in case, such as "VCS" and "vcs", would
			// throw. The id table throws the same way on a repeated number, including the negative
			// -100. The list accepts repeats: JPS2 and APS2 both use id 150000 and setup
			// Update_JPS2.exe, while the id table can hold 150000 only once.
			SyratoProductsWithSetups = new SYRATOProductsWithSetups
			{
				ProductsWithSetups = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase)
		        {
		        	{ "VCS", "Update_VCS.exe" },
		        	{ "JPS2", "Update_JPS2.exe" },
		        	{ "APS2", "Update_JPS2.exe" },
		        	{ "APS", "Update_JPS.exe" },
		        	{ "TCS", "Update_TCS.exe" },
		        	{ "TCS Service", "Update_TCS Service Console.exe" },
		        	{ "TCS Terminal", "Update_TCS Terminal Service Console.exe" },
		        	{ "FEX", "Update_FEX.exe" },
		        	{ "REM", "Update_REM.exe" },
		        	{ "EKS", "Update_EKS.exe" },
		        	{ "TIS", "Update_TIS.exe" },
		        	{ "syrato docimporter console", "Update_SYRATO DOCIMPORTER CONSOLE.exe" },
		        	{ "VME", "Update_VME.exe" },
		        	{ "Syrato.ProcessInfo2Web", "Update_SYRATO.ProcessInfo2Web.exe" },
		        	{ "Syrato.ConnectionManager", "Update_SYRATO.Connectionmanager.exe" },
		        	{ "servicesetup", "Update_ServiceSetup.exe" },
					{ "MOW", "SYRATO.MOW_Setup.exe" },
					{ "EAS", "SYRATO.EAS_Setup.exe" },
					{ "FM", "SYRATO.FM_Setup.exe" },
					{ "TMT", "SYRATO.TMT_Setup.exe" },
					{ "SMC Client", "SYRATO.SMC.Client_Setup.exe" },
					{ "SMC Server", "SYRATO.SMC.Server_Setup.exe" },
					{ "Drop2SYRATO", "Update_Drop2SYRATO.exe" },
                    { "Dashboard", "Update_Dashboard.exe" },
					{ "Dashboard Data Service", "Update_Dashboard Data Service.exe" },
					{ "KSA", "SYRATO.KSA_Setup.exe" }
			},
				AppIdWithAppName = new Dictionary<int, string>
				{
					{ 9000, "vcs.exe" },
					{ 9900, "dashboard.exe" },
					{ 9901, "dashboard data service.exe" },
					{ 110000, "eks.exe" },
					{ 150000, "jps2.exe" },
					{ 137000, "rem.exe" },
					{ 46000, "fex.exe" },
					{ 132000, "tis.exe" },
					{ 156000, "tcs.exe" },
					{ 156001, "tcs service console.exe" },
					{ 156002, "tcs terminal service console.exe" },
					{ 160000, "syrato docimporter console.exe" },
					{ 166000, "syrato.connectionmanager.exe" },
					{ 167000, "syrato.processinfo2web.exe" },
					{ 170000, "vme.exe" },
					{ 172000, "drop2ksr.exe" },
					{ 175000, "mow.exe" },
					{ 176000, "eas.exe" },
					{ 177000, "fm.exe" },
					{ 178000, "tmt.exe" },
					{ 174000, "smcclient.exe" },
					{ 184000, "smcserver.exe" },
					{ 180000, "syrato.exe" },
					{ -100, "servicesetup.exe" }
				},
				ProductInfos = new List<SyratoProductInfo>
				{
					new SyratoProductInfo{ApplicationId = 9000, ApplicationExecuteable = "vcs.exe", ApplicationName = "VCS", ApplicationSetup = "Update_VCS.exe"},
					new SyratoProductInfo { ApplicationId = 9900, ApplicationExecuteable = "dashboard.exe", ApplicationName = "Dashboard", ApplicationSetup = "Update_Dashboard.exe" },
					new SyratoProductInfo{ApplicationId = 9901, ApplicationExecuteable = "dashboard data service.exe", ApplicationName = "Dashboard Data Service", ApplicationSetup = "Update_Dashboard Data Service.exe"},
					new SyratoProductInfo { ApplicationId = 110000, ApplicationExecuteable = "eks.exe", ApplicationName = "EKS", ApplicationSetup = "Update_EKS.exe" },
					new SyratoProductInfo{ApplicationId = 150000, ApplicationExecuteable = "jps2.exe", ApplicationName = "JPS2", ApplicationSetup = "Update_JPS2.exe"},
					new SyratoProductInfo{ApplicationId = 150000, ApplicationExecuteable = "jps2.exe", ApplicationName = "APS2", ApplicationSetup = "Update_JPS2.exe"},
					new SyratoProductInfo { ApplicationId = 137000, ApplicationExecuteable = "rem.exe", ApplicationName = "REM", ApplicationSetup = "Update_REM.exe" },
					new SyratoProductInfo { ApplicationId = 46000, ApplicationExecuteable = "fex.exe", ApplicationName = "FEX", ApplicationSetup = "Update_FEX.exe" },
					new SyratoProductInfo { ApplicationId = 132000, ApplicationExecuteable = "tis.exe", ApplicationName = "TIS", ApplicationSetup = "Update_TIS.exe" },
					new SyratoProductInfo{ApplicationId = 156000, ApplicationExecuteable = "tcs.exe", ApplicationName = "TCS", ApplicationSetup = "Update_TCS.exe"},
					new SyratoProductInfo{ApplicationId = 156001, ApplicationExecuteable = "tcs service console.exe", ApplicationName = "TCS Service", ApplicationSetup = "Update_TCS Service Console.exe"},
					new SyratoProductInfo{ApplicationId = 156002, ApplicationExecuteable = "tcs terminal service console.exe", ApplicationName = "TCS Terminal", ApplicationSetup = "Update_TCS Terminal Service Console.exe"},
					new SyratoProductInfo{ApplicationId = 160000, ApplicationExecuteable = "syrato docimporter console.exe", ApplicationName = "syrato docimporter console", ApplicationSetup = "Update_SYRATO DOCIMPORTER CONSOLE.exe"},
					new SyratoProductInfo{ApplicationId = 166000, ApplicationExecuteable = "syrato.connectionmanager.exe", ApplicationName = "Syrato.ConnectionManager", ApplicationSetup = "Update_SYRATO.Connectionmanager.exe"},
					new SyratoProductInfo{ApplicationId = 167000, ApplicationExecuteable = "syrato.processinfo2web.exe", ApplicationName = "Syrato.ProcessInfo2Web", ApplicationSetup = "Update_SYRATO.ProcessInfo2Web.exe"},
					new SyratoProductInfo { ApplicationId = 170000, ApplicationExecuteable = "vme.exe", ApplicationName = "VME", ApplicationSetup = "Update_VME.exe" },
					new SyratoProductInfo { ApplicationId = 172000, ApplicationExecuteable = "drop2ksr.exe", ApplicationName = "Drop2SYRATO", ApplicationSetup = "Update_Drop2SYRATO.exe" },
					new SyratoProductInfo { ApplicationId = 175000, ApplicationExecuteable = "mow.exe", ApplicationName = "MOW", ApplicationSetup = "SYRATO.MOW_Setup.exe" },
					new SyratoProductInfo { ApplicationId = 176000, ApplicationExecuteable = "eas.exe", ApplicationName = "EAS", ApplicationSetup = "SYRATO.EAS_Setup.exe" },
					new SyratoProductInfo { ApplicationId = 177000, ApplicationExecuteable = "fm.exe", ApplicationName = "FM", ApplicationSetup = "SYRATO.FM_Setup.exe" },
					new SyratoProductInfo { ApplicationId = 178000, ApplicationExecuteable = "tmt.exe", ApplicationName = "TMT", ApplicationSetup = "SYRATO.TMT_Setup.exe" },
					new SyratoProductInfo { ApplicationId = 174000, ApplicationExecuteable = "smcclient.exe", ApplicationName = "SMC Client", ApplicationSetup = "SYRATO.SMC.Client_Setup.exe" },
					new SyratoProductInfo { ApplicationId = 184000, ApplicationExecuteable = "smcserver.exe", ApplicationName = "SMC Server", ApplicationSetup = "SYRATO.SMC.Server_Setup.exe" },
					new SyratoProductInfo{ApplicationId = 180000, ApplicationExecuteable = "ksa.exe", ApplicationName = "KSA", ApplicationSetup = "SYRATO.KSA_Setup.exe"},
					new SyratoProductInfo{ApplicationId = -100, ApplicationExecuteable = "servicesetup.exe", ApplicationName = "servicesetup", ApplicationSetup = "Update_ServiceSetup.exe"}					
				}
			};
		}

		/// <summary>
		/// Serializes the whole catalog object in one call, naming the root type explicitly through
		/// the generic argument so the serializer works from that declared type.
		/// </summary>
		public string GetSerializedConfig()
		{
			try
			{
				// The catalog is never null here, because the constructor always assigns it before
				// any instance method can run.
				return DataContractSerialization.Serialize<SYRATOProductsWithSetups>(SyratoProductsWithSetups);
			}
			catch (Exception ex)
			{
				// Any exception is caught and its message is returned in place of the serialized
				// data. Callers therefore always get a string and never an exception, and they
				// must tell a failure apart from a valid result by looking at the content.
				return ex.Message;
			}
		}
	}
}
