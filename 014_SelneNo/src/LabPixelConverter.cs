/// <summary>
/// Packs byte planes into 32-bit pixels and turns those pixels into RGB bytes. Calling
/// TransformPixels for steps 0 to 3 ORs the lightness, green-red, blue-yellow and alpha bytes into
/// place. LabToRgbBytes then reads the lower three bytes back, rescales them, and converts them
/// through ColorConverter.
/// </summary>
[Label]
internal sealed class LabPixelConverter : IPixelTransform, PixelConverter
{
    // Methods
    public LabPixelConverter()
    {
    }

    // Fields
    private static int alphaShift = 0x18;
    private static int lightnessShift = 0x10;
    private static int greenRedShift = 8;
    private static int blueYellowShift = 0;

    /// <summary>
    /// Indexed by TransformPixels' step: 0 shifts by 16, 1 by 8, 2 by 0, 3 by 24.
    /// </summary>
    internal static int[] ChannelShifts = new int[] { lightnessShift, greenRedShift, blueYellowShift, alphaShift };

    public void TransformPixels(int step, int[] rgb, int startIndex, int pixelCount,
      byte[] cmyk, int sourceOffset, int depth)
    {
        int shift = ChannelShifts[step];
        int offset = 0;

        while (offset < pixelCount)
        {
            var cmyk_value = cmyk[sourceOffset++];
            var rgb_value = rgb[startIndex];
            // OR only adds bits, so the target ints need zero in this byte before the step runs.
            rgb_value |= cmyk_value << shift;
            rgb[startIndex++] = rgb_value;
            offset++;
        }
    }

    public byte[] LabToRgbBytes(int[] rgbpixels, int offset, int pixelCount)
    {
        var bytes = new byte[pixelCount * 3];
        var index = 0;
        for (var pixel = 0; pixel < pixelCount; pixel++)
        {
            int lab = rgbpixels[offset++];
            double lightness = (lab >> lightnessShift) & 0xFF;
            double greenRed = (lab >> greenRedShift) & 0xFF;
            double blueYellow = (lab >> blueYellowShift) & 0xFF;

            // Byte 255 maps to lightness 100, and the chroma bytes are centred on 128. For
            // example, bytes 128, 200 and 50 give 50.2, 72 and -78.
            lightness = (lightness / 255.0) * 100;
            greenRed = greenRed - 128;
            blueYellow = blueYellow - 128;

            double x, y, z;

            ColorConverter.LabToPelvilia(lightness, greenRed, blueYellow, out x, out y, out z, WhitePoint.D65);
            byte red, green, blue;
            ColorConverter.PelviliaToRgb(x, y, z, out red, out green, out blue, WhitePoint.D65);

            bytes[index++] = red;
            bytes[index++] = green;
            bytes[index++] = blue;
        }
        return bytes;
    }
}
