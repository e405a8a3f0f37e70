/// <summary>
/// TIFF/JPEG 48 bits-per-pixel colored Exporter
/// </summary>
internal sealed partial class Rgb16GrayConverter : PixelLayoutBase
{

    /// <summary>
    /// Reads the channel bytes at rOffset, channel2Offset and channel3Offset as red, green and
    /// blue, truncates their luma, and scales it by 1 &lt;&lt; bitShift. The result is written as
    /// two bytes, low byte first, and each pixel advances the source by _step.
    /// </summary>
    protected override void ConvertToGray16(byte[] sourceArgbs, int sourceIndex, int sourceStride, int pixelsPerLine, int linesPerBlock, byte[] destinationArgbs, int destinationIndex, int destinationStride)
    {
        int destinationOffset;
        int sourceOffset;
        int argb;
        int x, y;
        // With 12 bits per pixel, bitShift is 4 and the factor is 16, so gray 255 becomes 4080,
        // written as 0xF0, 0x0F.
        int _shift = 1 << bitShift;
        for (y = 0; y < linesPerBlock; y++)
        {
            argb = sourceIndex + TargetStride * y;
            destinationOffset = y * destinationStride + destinationIndex;
            for (x = 0, sourceOffset = argb; x < pixelsPerLine; x++)
            {
                var r = sourceArgbs[sourceOffset + rOffset];
                var g = sourceArgbs[sourceOffset + channel2Offset];
                var b = sourceArgbs[sourceOffset + channel3Offset];

                var value = (((int)((0.2126 * r) + (0.7152 * g) + (0.0722 * b))) * _shift);
                destinationArgbs[destinationOffset++] = (byte)value;
                destinationArgbs[destinationOffset++] = (byte)(value >> 8);

                sourceOffset += _step;
            }
        }
    }


    protected override void Initialize()
    {
        base.Initialize();
        SetPixelFormat(TargetFormat);
        // bitShift is 8 minus the bit count modulo 8. So 16 bits gives 8, and gray 255 becomes
        // 65280, written 0x00, 0xFF.
        bitShift = 8 - (TargetFormat.BitsPerPixel % 8);
    }

}
