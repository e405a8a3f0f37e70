using System.Linq;

/// <summary>
/// Sampler that takes the alpha of each pixel from an 8-bit mask placed within given bounds.
/// </summary>
internal sealed class AlphaMaskBrush : ClippedMaskSampler
{
    private byte[] _gray8BitImages;
    private int _imageWidth;
    private int _imageHeight;
    private int _imageLeft;
    private int _imageTop;
    private int _imageTransparent;

    /// <inheritdoc />
    public AlphaMaskBrush(byte[] data, byte[] alphaChannelData, byte[] gray8BitImages, ObjectHeader settings)
        : base(data, alphaChannelData, settings)
    {
        BoundedRecord bounds = (BoundedRecord)settings;
        this._gray8BitImages = gray8BitImages;
        this._imageLeft = bounds.GetLeft2();
        this._imageWidth = bounds.GetRight2() - this._imageLeft;
        this._imageTop = bounds.GetTop2();
        this._imageHeight = bounds.GetBottom2() - this._imageTop;
        // The flag value is shifted into the alpha byte, so 0xFF gives 0xFF000000.
        this._imageTransparent = bounds.GetFlags3() << 24;
    }

    /// <inheritdoc />
    public override int GetDefaultColor(int x, int y, int color)
    {
        // The arithmetic shift keeps the sign, so a high alpha becomes negative here. The & 0xff
        // below removes those sign bits.
        int modifier = base.GetDefaultColor(x, y, color) >> 24;
        int ix = x - this._imageLeft;
        int iy = y - this._imageTop;
        if ((ix < 0) || (iy < 0) || (ix >= this._imageWidth) || (iy >= this._imageHeight))
        {
            return this._imageTransparent;
        }

        int index = (iy * this._imageWidth) + ix;
        // This guards against a mask buffer that is shorter than width times height.
        if (index >= this._gray8BitImages.Length)
        {
            return this._imageTransparent;
        }

        // The alpha goes in the top byte and the RGB bits are zero. For example, 0xFF and 0x80 give
        // 0x80000000.
        return ((modifier & 0xff) * (this._gray8BitImages[index] & 0xff) / 255) << 24;
    }
}
