/*
 * Applies image transforms to one TiffFrame. Rotate-flip and crop go through a FrameRotator and a
 * TiffFrameCropper built from the constructor's frame. Resize and Rotate call the frame held in
 * frameHolder, passing false as the last argument, and Resize also resets the frame title with
 * NullStubs.NullText(). The double-size Resize always throws NotSupportedException.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Tiff;

internal sealed class TiffFrameWrapper : IImageTransform
{
    private ImageHolder<TiffFrame> frameHolder;
    private readonly FrameRotator rotator;
    private readonly TiffFrameCropper cropper;

    public TiffFrameWrapper(TiffFrame frame)
    {
        if (frame == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522754853));
        }

        // The helpers capture the constructor's frame, so a later SetFrame changes only what
        // Resize and Rotate act on.
        SetFrame(frame);
        rotator = new FrameRotator(frame);
        cropper = new TiffFrameCropper(frame);
    }

    protected TiffFrame GetFrame()
    {
        return frameHolder?.GetValue();
    }

    protected void SetFrame(TiffFrame frame)
    {
        frameHolder = new ImageHolder<TiffFrame>(frame);
    }

    public void RotateFlip(RotateFlipType rotateFlipType)
    {
        rotator.RotateFlip(rotateFlipType);
    }

    public void Resize(int newWidth, int newHeight, ResizeType resizeType)
    {
        GetFrame().Resize(newWidth, newHeight, resizeType, false);
        GetFrame().SetTitle(NullStubs.NullText());
    }

    public void Rotate(float angle, bool resizeProportionally, Color backgroundColor)
    {
        GetFrame().Rotate(angle, resizeProportionally, backgroundColor, false);
    }

    public void Crop(Rectangle rectangle)
    {
        cropper.CropTo(rectangle);
    }

    public void Resize(double newWidth, double newHeight, ResizeType resizeType)
    {
        throw new NotSupportedException();
    }
}
