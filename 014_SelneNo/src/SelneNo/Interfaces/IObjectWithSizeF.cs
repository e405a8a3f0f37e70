/*
 * Contract for objects that expose a floating-point size, both as a SizeF and as separate width
 * and height values.
 */
namespace SelneNo.Interfaces
{
    public interface IObjectWithSizeF
    {
        SizeF SizeF { get; }

        float WidthF { get; }

        float HeightF { get; }
    }
}
