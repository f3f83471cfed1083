/*
 * Permission record with an integer id and a name.
 */
namespace SYRATO.PCSv2.SharedContracts
{
    public class Permission
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
