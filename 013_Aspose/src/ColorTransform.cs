/*
 * Converts RGB pixels, given either as packed byte triples or as ARGB integers, into four bytes
 * per pixel. Each pixel is scaled to 0..1 and passed through a pipeline built from a source and a
 * target profile stream. The pipeline's first three outputs are then inverted and recombined with
 * the JPEG (JFIF) RGB-to-YCbCr formula. The results and the fourth output are inverted again
 * before they are stored. Both conversion methods share the pipeline built once in the constructor
 * and repeat the same per-pixel math.
 */
using System.IO;

internal sealed class ColorTransform : ColorTransformBase {

    private readonly ColorPipeline pipeline;
    /// <summary>
    /// The pipeline receives two pairs of stages: the source profile with one default profile, then
    /// the target profile with another.
    /// </summary>
    public ColorTransform(IBufferEncoder encoder, Stream sourceProfile, Stream targetProfile) {
        ehn = encoder;
        eho = ColorFormat.Ycck32Format();
        pipeline = new ColorPipeline();
        ProfileStage sourceStage = new ProfileStage(sourceProfile);
        pipeline.d(sourceStage, new ProfileStage(DefaultColorProfile.v().mfh()));
        ProfileStage targetStage = new ProfileStage(targetProfile);
        pipeline.d(targetStage, new ProfileStage(DefaultColorProfile.d().mfh()));
    }
    /// <summary>
    /// Four output bytes per pixel, which matches the targetIndex += 4 stride in both conversion
    /// methods.
    /// </summary>
    protected override byte ChannelCount() {return 4;}
    /// <summary>
    /// Reads three bytes and writes four per pixel, so target must hold at least source.Length / 3
    /// * 4 bytes; for example, 6 source bytes fill 8 target bytes.
    /// </summary>
    protected override void ConvertToFourChannel(byte[] source, byte[] target) {
        int targetIndex = 0;
        // Throws when the source length is not a multiple of 3, so the loop never reads past its
        // end.
        if((source.Length % 3) != (0))
        {
            throw new InvalidPixelDataException();
        }
        float[] rgb = new float[3];
        float[] converted = new float[4];
        int i = 0;
        while (i < source.Length)
        {
            // Scales each byte to 0..1 for the pipeline, so 255 becomes 1.0.
            rgb[0] = source[i] / 255f;
            rgb[1] = source[i + 1] / 255f;
            rgb[2] = source[i + 2] / 255f;
            pipeline.d(rgb, converted);
            // Scales the pipeline results back to 0..255. Out-of-range values are clamped only in
            // the steps below.
            double first = converted[0] * 255f;
            double second = converted[1] * 255f;
            double third = converted[2] * 255f;
            double black = converted[3] * 255f;
            double red;
            double green;
            double blue;
            // Clamps, then inverts the first three channels; a result of 255 becomes 0.
            red = 255 - MathClamp.d(first, 0, 255);
            green = 255 - MathClamp.d(second, 0, 255);
            blue = 255 - MathClamp.d(third, 0, 255);
            // For equal inputs of 200, luma is 200 and both chroma values are 128, because each
            // chroma row's coefficients sum to zero.
            double luma = (red * 0.299) + (green * 0.587) + (blue * 0.114);
            double chromaBlue = 128 - (0.16874 * red) - (0.33126 * green) + (0.5 * blue);
            double chromaRed = 128 + (0.5 * red) - (0.41869 * green) - (0.08131 * blue);
            // Every stored byte is inverted once more, so that example stores 55, 127, 127. The
            // fourth channel is only clamped and inverted.
            target[targetIndex] = (byte)(255 - MathClamp.d(luma, 0, 255));
            target[targetIndex + 1] = (byte)(255 - MathClamp.d(chromaBlue, 0, 255));
            target[targetIndex + 2] = (byte)(255 - MathClamp.d(chromaRed, 0, 255));
            target[targetIndex + 3] = (byte)(255 - MathClamp.d(black, 0, 255));
            targetIndex += 4;
            i += 3;
        }
    }
    /// <summary>
    /// Converts count pixels starting at source[start] and writes four bytes per pixel from
    /// targetOffset. Bits 24..31 (alpha) are ignored.
    /// </summary>
    protected override void ConvertArgbToFourChannel(int[] source, int start, int count, byte[] target, int targetOffset = 0) {
        int targetIndex = targetOffset;
        var output = target;
        float[] rgb = new float[3];
        float[] converted = new float[4];
        for(int i = start; i < start + count; ++i) {
            int argb = source[i];
            // Red comes from bits 16..23, green from 8..15 and blue from 0..7; 0xFF336699 gives
            // 51, 102, 153 before scaling.
            rgb[0] = ((argb >> 16) & 255) / 255f;
            rgb[1] = ((argb >> 8) & 255) / 255f;
            rgb[2] = (argb & 255) / 255f;
            pipeline.d(rgb, converted);
            double first = converted[0] * 255f;
            double second = converted[1] * 255f;
            double third = converted[2] * 255f;
            double black = converted[3] * 255f;
            double red;
            double green;
            double blue;
            red = 255 - MathClamp.d(first, 0, 255);
            green = 255 - MathClamp.d(second, 0, 255);
            blue = 255 - MathClamp.d(third, 0, 255);
            double luma = (red * 0.299) + (green * 0.587) + (blue * 0.114);
            double chromaBlue = 128 - (0.16874 * red) - (0.33126 * green) + (0.5 * blue);
            double chromaRed = 128 + (0.5 * red) - (0.41869 * green) - (0.08131 * blue);
            // Stored exactly as in ConvertToFourChannel: the luma, chroma and fourth-channel
            // values are each clamped and inverted.
            output[targetIndex] = (byte)(255 - MathClamp.d(luma, 0, 255));
            output[targetIndex + 1] = (byte)(255 - MathClamp.d(chromaBlue, 0, 255));
            output[targetIndex + 2] = (byte)(255 - MathClamp.d(chromaRed, 0, 255));
            output[targetIndex + 3] = (byte)(255 - MathClamp.d(black, 0, 255));
            targetIndex += 4;
        }
    }
}
