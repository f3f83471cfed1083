/*
 * Groups an id, a country, a variant and a solution; unset, OsaId is Guid.Empty and CurrentCountry
 * is 0, which is no named Country.
 */
namespace VelvoRo.DataContracts.DataContracts_
{
    using System;

    public class DownloadUrlParameter
    {
        public Guid OsaId { get; set; }

        public Country CurrentCountry { get; set; }

        public int VariantId { get; set; }

        public int SolutionId { get; set; }
    }
}
