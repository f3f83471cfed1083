/*
 * Immutable holder of the connection string, application id, name and type that describe a running
 * application. The constructor validates and shortens the name before any field is set, so an
 * instance never holds a null connection string or a blank name.
 */
using System;

namespace SYRATO.Vb6Foundation.DataContracts.AppLog {
    public class AppLogParams {
        private readonly string _sqlConnectionString;
        private readonly int _applicationId;
        private readonly string _appName;
        private readonly ApplicationType _applicationType;

        public AppLogParams(string sqlConnectionString, int applicationId, string appName
            , ApplicationType applicationType) {
            // Only null is rejected; an empty connection string passes.
            if(sqlConnectionString == null) {
                throw new ArgumentNullException("sqlConnectionString");
            }
            if(String.IsNullOrWhiteSpace(appName)) {
                throw new ArgumentException("Ein Applikations-Name muss angegeben werden.", "appName");
            }

            _sqlConnectionString = sqlConnectionString;
            _applicationId = applicationId;
            //Applikations-Name auf 50 Zeichen begrenzen  (laut Vorlage StoreAstLog)
            if(appName.Length > 50) {
                appName = appName.Substring(0, 50);
            }
            _appName = appName;
            _applicationType = applicationType;
        }

        public string SqlConnectionString {
            get { return _sqlConnectionString; }
        }
        public int ApplicationId {
            get { return _applicationId; }
        }
        public string AppName {
            get { return _appName; }
        }
        public ApplicationType ApplicationType {
            get { return _applicationType; }
        }
    }
}
