/*
 * Bundles two lookup dictionaries and a sequence of SyratoProductInfo, and all three stay null
 * until assigned.
 */
namespace VelvoRo.DataContracts.DataContracts_
{
    using System.Collections.Generic;

    public class SYRATOProductsWithSetups
    {
        public Dictionary<string, string> ProductsWithSetups { get; set; }

        /// <summary>
        /// Despite its name this is a dictionary, not the AppIdWithAppName class.
        /// </summary>
        public Dictionary<int, string> AppIdWithAppName { get; set; }

        public IEnumerable<SyratoProductInfo> ProductInfos { get; set; }
    }
}
