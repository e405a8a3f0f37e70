/*
 * Converts a single byte channel value into an RGB triple by running it through a colour pipeline
 * built from a source profile and then a target profile. Each result is memoised per byte value,
 * so at most 256 transforms are ever computed. The one-element input and three-element output
 * buffers are reused across calls.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class ColorTransformCache
{
    private ColorTransformPipeline pipeline;
    private readonly double[] input = new double[1];
    private readonly double[] output = new double[3];
    private readonly Dictionary<byte, byte[]> cache = new Dictionary<byte, byte[]>();

    public ColorTransformCache(Stream sourceProfile, Stream targetProfile, bool firstFlag, bool secondFlag)
    {
        pipeline = new ColorTransformPipeline(true, firstFlag, secondFlag);
        pipeline.AddProfileFromStream(sourceProfile);
        pipeline.AddProfileFromStream(targetProfile);
    }

    public void FillColor(byte value, byte[] rgb)
    {
        byte[] color;
        if (!cache.TryGetValue(value, out color))
        {
            color = new byte[3];
            // Maps 0–255 onto 0.0–1.0; for example, 128 becomes about 0.502.
            input[0] = value / 255d;
            pipeline.Transform(input, output);
            // Adding 0.5 before truncation rounds to nearest for non-negative results. For
            // example, 0.502 × 255 ≈ 128.0, plus 0.5, truncates to 128. Results outside the gamut
            // are clamped to 0–255 below.
            int red = (int)(output[0] * 255d + 0.5);
            int green = (int)(output[1] * 255d + 0.5);
            int blue = (int)(output[2] * 255d + 0.5);

            if (red > 255)
            {
                color[0] = 255;
            }
            else if (red < 0)
            {
                color[0] = 0;
            }
            else
            {
                color[0] = (byte)red;
            }

            if (green > 255)
            {
                color[1] = 255;
            }
            else if (green < 0)
            {
                color[1] = 0;
            }
            else
            {
                color[1] = (byte)green;
            }

            if (blue > 255)
            {
                color[2] = 255;
            }
            else if (blue < 0)
            {
                color[2] = 0;
            }
            else
            {
                color[2] = (byte)blue;
            }

            cache.Add(value, color);
        }

        // Copies into the caller's array, so the cached array itself is never handed out to be
        // modified.
        rgb[0] = color[0];
        rgb[1] = color[1];
        rgb[2] = color[2];
    }
}
