using System.Collections.Generic;
using System.IO;

/// <summary>
/// Converts gray values to RGB through color profiles and caches the results.
/// </summary>
internal sealed class ColorTransformCache
{
    /// <summary>
    /// The transform pipeline
    /// </summary>
    private ColorTransformPipeline pipeline;

    /// <summary>
    /// The input buffer
    /// </summary>
    private readonly double[] input = new double[1];

    /// <summary>
    /// The output buffer
    /// </summary>
    private readonly double[] output = new double[3];

    /// <summary>
    /// The converted values
    /// </summary>
    private readonly Dictionary<byte, byte[]> cache = new Dictionary<byte, byte[]>();

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorTransformCache"/> class.
    /// </summary>
    /// <param name="sourceProfile">The source profile.</param>
    /// <param name="targetProfile">The target profile.</param>
    /// <param name="primaryOption">The first pipeline option.</param>
    /// <param name="secondaryOption">The second pipeline option.</param>
    public ColorTransformCache(Stream sourceProfile, Stream targetProfile, bool primaryOption, bool secondaryOption)
    {
        this.pipeline = new ColorTransformPipeline(true, primaryOption, secondaryOption);
        this.pipeline.AddProfileStream(sourceProfile);
        this.pipeline.AddProfileStream(targetProfile);
    }

    /// <summary>
    /// Maps the gray value to RGB.
    /// </summary>
    /// <param name="gray">The gray value.</param>
    /// <param name="target">The target receiving three bytes.</param>
    public void MapGrayToRgb(byte gray, byte[] target)
    {
        // The shared input and output buffers and the cache make an instance usable from one
        // thread at a time.
        byte[] rgb;
        // There are only 256 gray levels, so each level is transformed at most once and the cache
        // never grows past 256 entries.
        if (!this.cache.TryGetValue(gray, out rgb))
        {
            rgb = new byte[3];
            // The pipeline works on values from 0 to 1. For example, 128 becomes about 0.502.
            this.input[0] = gray / 255d;
            this.pipeline.Transform(this.input, this.output);
            for (int i = 0; i < 3; i++)
            {
                // Rounds to nearest and clamps. An output of 0.5 gives 128, 1.02 gives 255 and
                // -0.01 gives 0.
                int value = (int)(this.output[i] * 255d + 0.5);
                rgb[i] = (byte)(value > 255 ? 255 : value < 0 ? 0 : value);
            }

            this.cache.Add(gray, rgb);
        }

        // The bytes are copied, so the cached array is never handed out. The target needs at least
        // three bytes.
        target[0] = rgb[0];
        target[1] = rgb[1];
        target[2] = rgb[2];
    }
}
