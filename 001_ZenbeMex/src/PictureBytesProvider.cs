using System.Drawing;

/// <summary>
/// Supplies the image bytes of a picture shape.
/// </summary>
internal class PictureBytesProvider : PictureShapeBase
{
    public PictureBytesProvider(PageImageInfo imageInfo, Size size)
        : base(imageInfo, size)
    {
    }

    protected override byte[] GetImageBytes(int index)
    {
        // Bytes are decoded on every call. Nothing is cached here.
        return ImageDecoder.cjmj(this.efhm, index);
    }
}
