using System;
using System.Collections.Generic;
using VelvoRo.DataContracts.DataContracts_;

namespace VelvoRo.Libraries.Constants_
{
    public static class MainUrlParts
    {
        /// <summary>
        /// Only three countries have entries, so reading any other Country through the indexer
        /// throws KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<Country, string> MainUrlBeginnings = new Dictionary<Country, string>
        {
            { Country.Austria, "http://download.updates.example/VelvoRo/" },
            { Country.Exa, "http://download.exa.updates.example/VelvoRo/" },
            { Country.Germany, "http://de.updates.example/VelvoRo/" },
        };

        /// <summary>
        /// Keys pair the country's integer enum value with a second number, and Tuple compares by
        /// value, so a newly built tuple finds the entry.
        /// </summary>
        public static readonly Dictionary<Tuple<int, int>, string> UrlAppFolderNamesForVcs = new Dictionary<Tuple<int, int>, string>
        {
            { new Tuple<int, int>((int)Country.Austria, 2), "Carat/" },
            { new Tuple<int, int>((int)Country.Austria, 3), "SBP_Germany/" },
            { new Tuple<int, int>((int)Country.Austria, 1), "VCS_Germany/" },
            { new Tuple<int, int>((int)Country.Exa, 0), "AC32/" },
            { new Tuple<int, int>((int)Country.Exa, 1), "NotfallAC32/" }
        };
        /// <summary>
        /// Several keys share one folder, such as 9900 and 9901 both giving "Dashboard/", and the
        /// negative key -100 maps to "ServiceSetup/".
        /// </summary>
        public static readonly Dictionary<int, string> UrlAppFolderNamesGermany = new Dictionary<int, string>
        {
            { 110000, "EKS_Germany/" },
            { 150000, "JPS2_Germany/"  },
            { 137000, "REM/"  },
            { 46000, "FEX/"  },
            { 132000, "TIS/" },
            { 9900, "Dashboard/" },
            { 9901, "Dashboard/" },
            { 156000, "TCSV2/" },
            { 156001, "TCSV2/" },
            { 156002, "TCSV2/" },
            { 160000, "DocImporter/" },
            { 166000, "ConnectionManager/"  },
            { 167000, "ProcessInfo2Web/" },
            { 170000, "VME/"},
            { 172000, "Drop2SYRATO/"},
            { 176000, "EAS/" },
            { 177000, "FormularManager/" },
            { 180000, "KSA/" },
            { 175000, "MOW/" },
            { 174000, "SMC/" },
            { 184000, "SMC/" },
            { 178000, "TMT/" },
            { -100, "ServiceSetup/" },
        };
        /// <summary>
        /// The same key can give another folder than in the Germany table, as 156000 gives "TCS/"
        /// here, and 79000 appears only in this table.
        /// </summary>
        public static readonly Dictionary<int, string> UrlAppFolderNamesAustria = new Dictionary<int, string>
        {
            { 79000, "JPS/"  },
            { 110000, "EKS/"  },
            { 150000, "JPS2/"  },
            { 137000, "REM/"  },
            { 46000, "FEX/"  },
            { 132000, "TIS/" },
            { 156000, "TCS/" },
            { 156001, "TCS/" },
            { 156002, "TCS/" },
            { 160000, "DocImporter/" },
            { 166000, "ConnectionManager/"  },
            { 167000, "ProcessInfo2Web/" },
            { 170000, "VME/"},
            { -100, "ServiceSetup/" },
        };
    }
}
