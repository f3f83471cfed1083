/*
 * The codes are explicit and not contiguous, so a default or cast value such as 0 or 2 names no
 * member.
 */
namespace VelvoRo.DataContracts.DataContracts_
{
    public enum Country
    {
        Germany = 1,
        Switzerland = 5,
        Austria = 8,
        Exa = 9,
    }
}
