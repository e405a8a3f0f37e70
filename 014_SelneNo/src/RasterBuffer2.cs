/*
 * Base for raster buffers with a fixed pixel size and stride, where the bytes per row are derived
 * once from both and subclasses supply the actual encoding. GetBytes and SetBytes both work on a
 * whole image of row bytes times height, delegating to Encode and Decode.
 */
using System;
using SelneNo;

/// <summary>
/// Base for raw raster buffers of a fixed size.
/// </summary>
internal abstract class RasterBuffer2
{
    private int stride;
    private int rowBytes;
    private Size size;

    protected abstract bool UsesHorizontalPredictor();

    public abstract byte[] GetPixelData();

    internal abstract void Decode(byte[] data);

    internal abstract void Encode(byte[] data);

    protected RasterBuffer2(Size size, int stride)
    {
        SetSize(size);
        SetStride(stride);
        // Computed once from size and stride; later size or stride changes are not possible
        // because the setters are private.
        SetRowBytes(PsdIoHelpers.GetRowStride(size, stride));
    }

    public int GetStride()
    {
        return stride;
    }

    private void SetStride(int value)
    {
        stride = value;
    }

    public int GetRowBytes()
    {
        return rowBytes;
    }

    private void SetRowBytes(int value)
    {
        rowBytes = value;
    }

    public Size GetSize()
    {
        return size;
    }

    private void SetSize(Size value)
    {
        size = value;
    }

    /// <summary>
    /// Encodes the buffer into a new byte array.
    /// </summary>
    public virtual byte[] GetBytes()
    {
        // The product is taken in long so that large images do not overflow int. Example: 1200 row
        // bytes times 5000 rows is 6,000,000.
        long length = (long)GetRowBytes() * GetSize().Height;
        // Checked before allocation so a size that is too large fails here, not in the array
        // constructor.
        PsdIoHelpers.ValidateAllocationSize(length);
        byte[] bytes = new byte[length];
        Encode(bytes);
        return bytes;
    }

    /// <summary>
    /// Decodes the buffer from the given bytes.
    /// </summary>
    public void SetBytes(byte[] data)
    {
        long expected = (long)GetRowBytes() * GetSize().Height;
        // The input must be exactly one image of rows; shorter or longer data throws
        // ArgumentException.
        if (data.Length != expected)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312869733), StringDecoder.DecodeString(312869650));
        }
        if (UsesHorizontalPredictor())
        {
            // With a horizontal predictor Decode gets a copy, so any changes it makes in place do
            // not reach the caller's array.
            data = (byte[])data.Clone();
        }
        Decode(data);
    }
}
