/*
 * Named configuration value, which GetCommonConfiguration returns by its name.
 */
namespace SYRATO.PCSv2.SharedContracts
{
    public class CommonConfiguration
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
