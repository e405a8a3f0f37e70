/*
 * Samples a function given as a table of 8-bit values over a domain. Process does its work once
 * per instance. It fills tempBuffer with size[0] equally spaced domain points and sampleBuffer
 * with normalized samples, and returns early once both are set. Any bits-per-sample value other
 * than 8 throws.
 */
using System;

using SelneNo;

internal sealed class TransferTable : FloatBufferProcessor
{
    private readonly SamplingMode samplingMode;
    private readonly int bitsPerSample;
    private readonly byte[] samples;
    private readonly float[] encodeRange;
    private readonly float[] decodeRange;
    private readonly int[] size;

    public TransferTable(
         float[] domain, float[] range, byte[] sampleData, int bits,
        int[] sizes, int mode, float[] encode, float[] decode)
        : base(domain, range)
    {
        samples = sampleData;
        bitsPerSample = bits;
        size = sizes;
        samplingMode = (SamplingMode)mode;
        encodeRange = encode;
        decodeRange = decode;
    }

    public override void Process(int index, float[] domainValues)
    {
        if (tempBuffer != null && sampleBuffer != null)
            return;

        float[] decode = new float[size[0]];
        // Points start one step past the domain start. Domain [0, 1] with size 4 gives a step of
        // 0.25 and points 0.25, 0.5, 0.75 and 1.0.
        float base0 = (domainValues[1] - domainValues[0]) / size[0];
        decode[0] = domainValues[0] + base0;
        for (int i = 1; i < decode.Length; i++)
            decode[i] = decode[i - 1] + base0;

        float[] sampleTable;
        if (bitsPerSample == 8)
            sampleTable = BuildSampleTable();
        else
            throw new Exception(bitsPerSample.ToString() + StringDecoder.DecodeString(312942682));

        tempBuffer = decode;
        sampleBuffer = sampleTable;
    }

    private float[] BuildSampleTable()
    {
        // Each sample row holds outputBuffer.Length / 2 values. Bytes are divided by 2^bits - 1,
        // so with 8 bits 255 maps to 1.0 and 51 to 0.2.
        int len = outputBuffer.Length / 2;
        float[] map = new float[size[0] * len];
        float max = (float)(System.Math.Pow(2, bitsPerSample) - 1);
        for (int n = 0; n < size[0]; n++)
        {
            for (int j = 0; j < len; j++)
            {
                map[n * len + j] = samples[n * len + j] / max;
            }
        }

        return map;
    }
}
