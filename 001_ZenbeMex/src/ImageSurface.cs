/*
 * Renderer whose Contains accepts every item kind. Its Toggle returns the isForward flag for
 * Multiply, Screen, Overlay, Darken and Lighten, and returns false for every other blend mode
 * whatever the direction.
 */
using System.Drawing;

internal sealed class ImageSurface : MathImageRenderer
{
    public ImageSurface(PageImageInfo info, Size desiredSize, ILayoutContext region) : base(info, desiredSize, region)
    {
    }

    public override bool Toggle(BlendMode mode, bool isForward)
    {
        switch (mode)
        {
            case BlendMode.Multiply:
            case BlendMode.Screen:
            case BlendMode.Overlay:
            case BlendMode.Darken:
            case BlendMode.Lighten:
                return isForward;
            default:
                return false;
        }
    }

    public override bool Contains(ItemKind3 kind)
    {
        return true;
    }
}
