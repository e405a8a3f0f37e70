/*
 * Buffers raw pixel bytes for a rectangle of an image, sized by the line size in the settings.
 * GetPixelCount gives the buffer size from that line size. Both Process overloads forward to the
 * same base routine, and the LoadOptions argument is ignored. CopyPixels writes loaded bytes into
 * the buffer at the destination rectangle, using the settings' bits per pixel.
 */
using SelneNo;

internal sealed class RawDataLoader : RectangleBuffer<byte[]>, IPartialRawDataLoader
{
    private readonly RawDataSettings rawDataSettings;

    public RawDataLoader(Rectangle bounds, RawDataSettings rawDataSettings) : base(bounds, new Point())
    {
        // Settings are required because every size and copy below reads from them.
        if (rawDataSettings == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312821344));
        }

        this.rawDataSettings = rawDataSettings;
    }

    protected override long GetPixelCount()
    {
        // Widening to long before multiplying avoids int overflow: 100000 bytes per line × 30000
        // lines = 3,000,000,000, which is above int.MaxValue.
        return (long)this.rawDataSettings.LineSize * this.GetBounds().Height;
    }

    public void Process(Rectangle destRect, byte[] buffer, Point from, Point to)
    {
        this.__ncde202f9ef21f9d6f31775b1(destRect, buffer, from, to);
    }

    public void Process(Rectangle destRect, byte[] buffer, Point from, Point to, LoadOptions loadOptions)
    {
        this.Process(destRect, buffer, from, to);
    }

    protected override void CopyPixels(System.Array loading, Rectangle destinationRectangle)
    {
        ArrayUtils2.CopyRectangleToStream(new BitUtils((byte[])loading), destinationRectangle, this.GetBuffer(), this.GetBounds(), this.rawDataSettings.PixelDataFormat.BitsPerPixel);
    }
}
