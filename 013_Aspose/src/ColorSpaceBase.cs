/*
 * A sealed image type that passes its context, spec and frame straight to ImageBase.
 */
using System.Xml.Serialization;

internal sealed class ColorSpaceBase : ImageBase
{
    public ColorSpaceBase(
        ImageContext context,
    ColorSpec spec,
    FrameInfo frame) : base(
        context, spec, frame)
    {
    }
}
