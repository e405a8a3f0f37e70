/*
 * Inverts 16-bit samples in place, replacing each value v with 65535 minus v. The constructor
 * works out bytes and samples per pixel from the bit depth and records the byte order.
 * InvertSamples then walks count pixels starting at offset. It reads each sample's two bytes in
 * that order, writes the inverted value back in the same order, and advances position by the
 * number of pixels handled.
 */
using Aspose.Drawing.Imaging.Internal;
using System.Collections.Generic;
namespace Aspose.Drawing.Imaging.Internal;
internal sealed class InvertedUInt16Filter : AdvancerBase
{
    private readonly int bytesPerPixel;
    private readonly int samplesPerPixel;
    private readonly bool isLittleEndian;
    public InvertedUInt16Filter(int bitsPerPixel, int rowLength, int rowCount, ImageRegion region, ByteOrder byteOrder) : base(bitsPerPixel, rowLength, rowCount, region)
    {
        this.bytesPerPixel = bitsPerPixel / 8;
        this.isLittleEndian = byteOrder == ByteOrder.LittleEndian;
        // For example, 24 bits per pixel gives 3 bytes and 1 sample, so each pixel's third byte is
        // stepped over without being changed.
        this.samplesPerPixel = this.bytesPerPixel / 2;
    }
    protected override void InvertSamples(ref int position, IList<byte> buffer, int offset, int length, int count)
    {
        int pixel, sample;
        ushort value;
        if (this.isLittleEndian)
        {
            for (pixel = 0; pixel < count; pixel++)
            {
                sample = 0;
                for (; sample < this.samplesPerPixel; sample++)
                {
                    value = (ushort)(buffer[offset + 2 * sample + 1] << 8 | buffer[offset + 2 * sample]);
                    // For example, little-endian bytes 0x34, 0x12 read as 4660, which becomes
                    // 60875 and is written back as 0xCB, 0xED.
                    value = (ushort)(65535 - value);
                    buffer[offset + 2 * sample + 1] = (byte)(value >> 8);
                    buffer[offset + 2 * sample] = (byte)value;
                }
                offset += this.bytesPerPixel;
            }
        }
        else
        {
            for (int pixelIndex = 0; pixelIndex < count; pixelIndex++)
            {
                sample = 0;
                for (; sample < this.samplesPerPixel; sample++)
                {
                    value = (ushort)(buffer[offset + 2 * sample] << 8 | buffer[offset + 2 * sample + 1]);
                    value = (ushort)(65535 - value);
                    buffer[offset + 2 * sample] = (byte)(value >> 8);
                    buffer[offset + 2 * sample + 1] = (byte)value;
                }
                offset += this.bytesPerPixel;
            }
        }
        position = position + count;
    }
}
