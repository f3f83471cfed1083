/*
 * Product record with an integer id and a name, as GetProducts lists it.
 */
namespace SYRATO.PCSv2.SharedContracts
{
    public class Product
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
