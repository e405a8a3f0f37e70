/*
 * Maps 8-bit single-channel values to 8-bit RGB through a colour transform pipeline built from two
 * streams. Each result is cached, so at most 256 distinct inputs are ever transformed.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class ColorLookupCache
{
    /// <summary>
    /// Scratch buffers reused on every cache miss, so one instance cannot serve concurrent callers.
    /// </summary>
    private readonly double[] input = new double[1];
    private readonly double[] output = new double[3];
    private readonly Dictionary<byte, byte[]> cache = new Dictionary<byte, byte[]>();
    private ColorTransformPipeline pipeline;

    public ColorLookupCache(Stream a, Stream b, bool c, bool g)
    {
        this.pipeline = new ColorTransformPipeline(true, c, g);
        // The streams are loaded in argument order, a then b.
        this.pipeline.Load(a);
        this.pipeline.Load(b);
    }

    public void MapToRgb(byte a, byte[] b)
    {
        byte[] numArray;
        if (!this.cache.TryGetValue(a, out numArray))
        {
            numArray = new byte[3];
            // Scales the byte to 0..1; for example, 51 becomes 0.2.
            this.input[0] = (double)a / (double)byte.MaxValue;
            this.pipeline.Transform(this.input, this.output);
            // Adds 0.5 before truncating, so 0.5 maps to 128. Channels outside the byte range are
            // then clamped to 0 or 255.
            int num1 = (int)(this.output[0] * (double)byte.MaxValue + 0.5);
            int num2 = (int)(this.output[1] * (double)byte.MaxValue + 0.5);
            int num3 = (int)(this.output[2] * (double)byte.MaxValue + 0.5);
            numArray[0] = num1 <= (int)byte.MaxValue ? (num1 >= 0 ? (byte)num1 : (byte)0) : byte.MaxValue;
            numArray[1] = num2 <= (int)byte.MaxValue ? (num2 >= 0 ? (byte)num2 : (byte)0) : byte.MaxValue;
            numArray[2] = num3 <= (int)byte.MaxValue ? (num3 >= 0 ? (byte)num3 : (byte)0) : byte.MaxValue;
            this.cache.Add(a, numArray);
        }
        b[0] = numArray[0];
        b[1] = numArray[1];
        b[2] = numArray[2];
    }
}
