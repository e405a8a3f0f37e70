/*
 * Colorant colour spaces and process or spot types. Both are numbered from 1, so a default value
 * of either enum matches no member.
 */
namespace SelneNo.Xmp.Types.Complex.Colorant
{
    public enum ColorMode
    {
        Cmyk = 1,
        Rgb = 2,
        Lab = 3
    }

    public enum ColorType
    {
        Process = 1,
        Spot = 2
    }
}
