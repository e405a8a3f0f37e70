/*
 * Specification modes coded 0 to 3; ABS is zero and the default.
 */
namespace ZenviNor.FileFormats.Cgm.Enums
{
    /// <summary>
    /// Specification types.
    /// </summary>
    public enum SpecificationMode
    {
        ABS = 0,
        SCALED = 1,
        FRACTIONAL = 2,
        MM = 3
    }
}
