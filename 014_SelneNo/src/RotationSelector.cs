/*
 * Maps each rotate-flip value to a page factory. The factory then either creates a page of the
 * given size or returns its default transform. Values that give the same geometric result share a
 * factory: Rotate180FlipXY goes with RotateNoneFlipNone, and Rotate90FlipXY with
 * Rotate270FlipNone. Apply always throws NotSupportedException.
 */
using System;
using SelneNo;

[LabelAttribute]
internal sealed class RotationSelector : IPageTransform
{
    public RotationSelector()
    {
    }

    public void Apply(RotateFlipType rotateFlipType, ImageBase image)
    {
        throw new NotSupportedException();
    }

    public Aspose.Rendering.GarmenixPage Transform(RotateFlipType rotateFlipType, float width, float height)
    {
        IPageFactory factory = SelectFactory(rotateFlipType);
        return factory.CreatePage(width, height);
    }

    public Transform2D GetPath(RotateFlipType rotateFlipType)
    {
        IPageFactory factory = SelectFactory(rotateFlipType);
        return factory.GetDefaults();
    }

    /// <summary>
    /// A new factory instance is created on every call; nothing is cached between calls.
    /// </summary>
    private static IPageFactory SelectFactory(RotateFlipType rotateFlipType)
    {
        switch (rotateFlipType)
        {
            case RotateFlipType.RotateNoneFlipNone:
            case RotateFlipType.Rotate180FlipXY:
                return new PageLayout();
            case RotateFlipType.Rotate180FlipNone:
            case RotateFlipType.RotateNoneFlipXY:
                return new PageFactory2();
            case RotateFlipType.Rotate180FlipX:
            case RotateFlipType.RotateNoneFlipY:
                return new PageFactory();
            case RotateFlipType.RotateNoneFlipX:
            case RotateFlipType.Rotate180FlipY:
                return new RenderingPageFactory();
            case RotateFlipType.Rotate270FlipNone:
            case RotateFlipType.Rotate90FlipXY:
                return new Rotate270Rotator();
            case RotateFlipType.Rotate270FlipX:
            case RotateFlipType.Rotate90FlipY:
                return new Rotate270FlipXRotator();
            case RotateFlipType.Rotate90FlipNone:
            case RotateFlipType.Rotate270FlipXY:
                return new RotatedPageLayout();
            case RotateFlipType.Rotate90FlipX:
            case RotateFlipType.Rotate270FlipY:
                return new PageFactory3();
            // Any value not listed falls back to the same factory as no rotation.
            default:
                return new PageLayout();
        }
    }
}
