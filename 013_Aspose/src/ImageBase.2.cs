/*
 * An image layer over ImageCore that forwards context, spec and frame unchanged.
 */
using System.Xml.Serialization;

internal class ImageBase : ImageCore
{
    public ImageBase(
        ImageContext context,
    ColorSpec spec,
    FrameInfo frame) : base(
        context, spec, frame)
    {
    }
}
