/*
 * A stream pixel loader for 24-bit RGB data with three bytes per pixel, in the order red, green,
 * blue. It turns packed ARGB integers into these bytes, and puts bytes back into the integers
 * while keeping each integer's alpha.
 */
using System.IO;
using Aspose.PSD;

internal sealed class RgbRawLoader : StreamPixelLoader
{
    public RgbRawLoader(Stream stream, LoadOptions options, Rectangle bounds, bool flag)
  : base(stream, options, bounds, flag)
{
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override PixelDataFormat GetPixelFormat() => PixelDataFormat.Rgb24Bpp;

    protected override byte[] ReadPixelBytes(int[] pixels)
    {
        byte[] bytes = new byte[pixels.Length * this.GetPixelFormat().ChannelsCount];
        for (int index = 0; index < pixels.Length; ++index)
        {
            // Shifts select bits 16-23, 8-15 and 0-7, so 0xFF112233 becomes 0x11, 0x22, 0x33 and
            // the alpha is dropped.
            bytes[3 * index] = (byte)(pixels[index] >> 16);
            bytes[3 * index + 1] = (byte)(pixels[index] >> 8);
            bytes[3 * index + 2] = (byte)pixels[index];
        }
        return bytes;
    }

    protected override bool ProbeStream(Stream stream) => StreamHelper.IsTiledData(stream);

    protected override void ConvertToArgb(int[] pixels, byte[] bytes, int stride)
    {
        for (int index = 0; index < pixels.Length; ++index)
            pixels[index] = pixels[index] & -16777216 | bytes[index * stride] << 16 | bytes[index * stride + 1] << 8 | bytes[index * stride + 2];
    }
}
