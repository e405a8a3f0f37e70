/*
 * An image type that passes a new RGB ColorSpec to uav after base construction, with a shared
 * three-entry depth table of 8s.
 */
using System.Xml.Serialization;

internal sealed partial class RgbBitDepthModel : ImageBase
{
    public RgbBitDepthModel(
        ImageContext context,
    ColorSpec spec,
    FrameInfo frame) : base(
        context, spec, frame)
    {
        // This runs after the base constructor has already received the caller's spec.
        uav(new ColorSpec(ColorModelKind.Rgb));
    }

    static RgbBitDepthModel()
    {
        ushort[] depths;
        depths = new ushort[3]{8,8,8};
        jpn = depths;
    }
}
