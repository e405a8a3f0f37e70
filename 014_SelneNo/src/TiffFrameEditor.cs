using System;
using SelneNo;

/// <summary>
/// Applies transformations to a TIFF frame.
/// </summary>
internal sealed class TiffFrameEditor : IImageTransform
{
    // TIFF FRAME

    /// <summary>
    /// The frame
    /// </summary>
    private TypedWeakReference<SelneNo.FileFormats.Tiff.TiffFrame> frame;

    /// <summary>
    /// The frame flip
    /// </summary>
    private readonly TiffFrameRotator frameFlip;

    /// <summary>
    /// The frame cropper
    /// </summary>
    private readonly VectorPathNormalizer frameCropper;

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffFrameEditor" /> class.
    /// </summary>
    /// <param name="bitmap">The bitmap.</param>
    /// <exception cref="System.ArgumentNullException">TIFF bitmap</exception>
    public TiffFrameEditor(SelneNo.FileFormats.Tiff.TiffFrame bitmap)
    {
        if (bitmap == null)
        {
            throw new System.ArgumentNullException("TIFF bitmap");
        }

        SetFrameReference(bitmap);
        this.frameFlip = new TiffFrameRotator(bitmap);
        this.frameCropper = new VectorPathNormalizer(bitmap);
    }

    /// <summary>
    /// Gets the frame.
    /// </summary>
    /// <returns>The frame.</returns>
    protected SelneNo.FileFormats.Tiff.TiffFrame GetCurrentFrame()
    {
        return this.frame == null ? null : this.frame.Target;
    }

    /// <summary>
    /// Sets the frame.
    /// </summary>
    /// <param name="value">The frame.</param>
    protected void SetFrameReference(SelneNo.FileFormats.Tiff.TiffFrame value)
    {
        this.frame = new TypedWeakReference<SelneNo.FileFormats.Tiff.TiffFrame>(value);
    }

    /// <summary>
    /// Rotate the specified value.
    /// </summary>
    /// <param name="value">Rotation value.</param>
    public void Rotate(RotateFlipType value)
    {
        this.frameFlip.RotateFlip(value);
    }

    /// <summary>
    /// Resize image
    /// </summary>
    /// <param name="width">New width.</param>
    /// <param name="height">New height.</param>
    /// <param name="resizeType">Type of the resize.</param>
    public void Resize(int width, int height, ResizeType resizeType)
    {
        GetCurrentFrame().ResizeInternal(width, height, resizeType, false);
        GetCurrentFrame().CacheData(NullStubs.GetNullText());
    }

    /// <summary>
    /// Applies the specified value to the frame using the given background color.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="proportional">Whether to keep proportions.</param>
    /// <param name="backgroundColor">The background color.</param>
    public void SetBackground(float value, bool proportional, SelneNo.Color backgroundColor)
    {
        GetCurrentFrame().ResizeWidthProportionally(value, proportional, backgroundColor, false);
    }

    /// <summary>
    /// Crops the frame.
    /// </summary>
    /// <param name="fromScale">The crop rectangle.</param>
    public void Crop(Rectangle fromScale)
    {
        this.frameCropper.ApplyCrop(fromScale);
    }
}
