using System;

/// <summary>
/// Encodes indexed pixel data into bytes.
/// </summary>
internal sealed partial class IndexedBytesWriter : ByteEncoderBase
{
    /// <summary>
    /// Palette of the encoded data.
    /// </summary>
    private readonly ColorProfile2 palette;

    /// <summary>
    /// Pixel encoder for the palette.
    /// </summary>
    private readonly PixelEncoder pixelEncoder;

    /// <summary>
    /// Initializes a new instance of the <see cref="IndexedBytesWriter"/> class.
    /// </summary>
    /// <param name="encoder">Buffer encoder.</param>
    /// <param name="palette">Palette of the encoded data.</param>
    public IndexedBytesWriter(IBufferEncoder encoder, ColorProfile2 palette)
        : base(encoder)
    {
        this.palette = palette;
        this.pixelEncoder = new PixelEncoder(palette);
    }

    /// <summary>
    /// Encodes pixels into bytes.
    /// </summary>
    /// <param name="pixels">Pixels to encode.</param>
    /// <returns>Encoded bytes.</returns>
    protected override byte[] EncodeToBytes(int[] pixels)
    {
        int count = pixels.Length;

        // One byte is allocated per pixel, taken from the buffer encoder.
        byte[] buffer = this.c.c(count);

        // Encodes all pixels from offset zero into the start of the buffer.
        PjiFd(pixels, 0, buffer, 0, count);

        return buffer;
    }
}
