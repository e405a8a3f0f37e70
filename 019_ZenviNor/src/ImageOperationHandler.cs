using System;
using ZenviNor;

/// <summary>
/// Applies image operations to a raster image
/// </summary>
internal class ImageOperationHandler : ImageOperation2
{
    /// <summary>
    /// The image
    /// </summary>
    private readonly TiffRasterImage _image;

    /// <summary>
    /// The rotate and flip effect
    /// </summary>
    private readonly RotateFlipEffect _rotateFlipEffect;

    /// <summary>
    /// The tile renderer
    /// </summary>
    private readonly TileRenderer4 _tileRenderer;

    /// <summary>
    ///     Initializes a new instance of the <see cref="ImageOperationHandler" /> class.
    /// </summary>
    /// <param name="image">The image</param>
    public ImageOperationHandler(TiffRasterImage image)
    {
        // Rejects a null image before the effect and renderer are built around it.
        if (image == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923763332));
        }

        _image = image;
        // The effect and renderer both wrap the same image, so rotation and crop act on that
        // instance.
        _rotateFlipEffect = new RotateFlipEffect(image);
        _tileRenderer = new TileRenderer4(image);
    }

    /// <param name="rotateFlipType">The transformation to apply</param>
    public void Rotate(RotateFlipType rotateFlipType)
    {
        _rotateFlipEffect.RotateFlip(rotateFlipType);
    }

    /// <param name="x">The x position</param>
    /// <param name="y">The y position</param>
    /// <param name="transform">The transform</param>
    public void DrawRegion(int x, int y, ImageTransform transform)
    {
        // The last argument is always passed as false here.
        _image.DrawRegion(x, y, transform, false);
    }

    /// <param name="amount">The amount</param>
    /// <param name="flag">The flag</param>
    /// <param name="color">The color</param>
    public void Fill(float amount, bool flag, Color color)
    {
        _image.DrawStrokeInternal(amount, flag, color, false);
    }

    /// <param name="rectangle">The area to crop to</param>
    public void Crop(Rectangle rectangle)
    {
        // Cropping is delegated to the tile renderer for the given rectangle.
        _tileRenderer.Render(rectangle);
    }
}
