/*
 * Holds country, variant and GcsId inputs; an unset CountryId reads 0, which names no Country
 * member.
 */
namespace VelvoRo.DataContracts.DataContracts_
{
    public class SolutionIdParameter
    {
        public Country CountryId { get; set; }

        public int VariantId { get; set; }

        public int GcsId { get; set; }
    }
}
