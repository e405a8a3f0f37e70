/*
 * Implements IImageTransformer for a TIFF image by passing each call on. Rotate-flip and cropping
 * go to two helper objects that the constructor builds once for the image. Resizing and rotation
 * by an angle call the image's own internal methods.
 */
using System;
using Aspose.PSD;

internal sealed partial class ImageTransformer : IImageTransformer
{
    private readonly TiffImage image;
    private readonly RotateFlipTransform2 rotateFlipTransform;
    private readonly ImageCropper cropper;

    public ImageTransformer(TiffImage image)
    {
        // The image is checked before the helpers are built, because both helpers are constructed
        // from it.
        if (image == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109701074));
        }

        this.image = image;
        this.rotateFlipTransform = new RotateFlipTransform2(image);
        this.cropper = new ImageCropper(image);
    }

    public void RotateFlip(RotateFlipType rotateFlipType)
    {
        this.rotateFlipTransform.RotateFlip(rotateFlipType);
    }

    public void ResizeToPixels(int newWidth, int newHeight, ResizeType resizeType)
    {
        this.image.ResizeInternal(newWidth, newHeight, resizeType);
    }

    public void FillBackground(float angle, bool resizeProportionally, Color backgroundColor)
    {
        // The work is done by the image's RotateInternal with the angle, resize flag and
        // background color, so the call rotates the image.
        this.image.RotateInternal(angle, resizeProportionally, backgroundColor);
    }

    public void CropTo(Rectangle rectangle)
    {
        this.cropper.Crop(rectangle);
    }
}
