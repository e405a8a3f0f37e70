/*
 * Reads a tone-curve chunk and evaluates it. ReadData loads a big-endian tag that ValidateTag must
 * accept, a second word, a sample count and that many normalized 16-bit samples. EvaluateAt
 * returns the input for an empty curve, uses a single sample as an exponent, and otherwise
 * interpolates between samples. Reset reports true for an empty curve or for samples lying on the
 * straight line from 0 to 1.
 */
using System;

internal sealed class ToneCurve : BisectionSolver
{
    public ToneCurve()
    {
    }

    public override void ReadData(BinaryStreamReader reader)
    {
        eco = (ChunkId)reader.ReadUInt32Be();
        ValidateTag();
        ecp = reader.ReadUInt32Be();

        uint count = reader.ReadUInt32Be();
        // The count is cast to int for the read, so a larger value is rejected rather than turning
        // negative.
        if (count > int.MaxValue)
        {
            throw new ChunkFormatException2();
        }

        samples = reader.ReadNormalizedUInt16s((int)count);
    }

    public override float EvaluateAt(float value)
    {
        value = CurveMath.v(value);
        int length = samples.Length;
        if (length == 0)
        {
            return value;
        }

        if (length == 1)
        {
            // A single sample acts as a power exponent after scaling by 255.99609375.
            return (float)Math.Pow(value, samples[0] * 255.99609375);
        }

        float[] table = samples;

        int last = length - 1;
        // With 5 samples and value 0.6, last is 4, index is 2 and fraction is 0.4, so the result
        // is table[2] plus 0.4 of the step to table[3], capped at 1.
        int index = (int)(value * last);
        if (index != last)
        {
            float fraction = value * last - index;
            float lower = table[index];
            float result = lower + (table[index + 1] - lower) * fraction;
            if (result > 1f)
            {
                result = 1f;
            }

            return result;
        }

        // When index equals last there is no next sample, so the last entry is returned as is.
        return table[index];
    }

    public override bool Reset()
    {
        if (GetSamples().Length == 0)
        {
            return true;
        }

        if (GetSamples().Length == 1)
        {
            return CurveMath.d(samples[0] * 255.9961f);
        }

        float last = samples.Length - 1;
        for (int i = 0; i < samples.Length; i++)
        {
            // Each sample must lie within 1e-7 of i/last, so three samples must be 0, 0.5 and 1.
            if (Math.Abs(samples[i] - i / last) > 1e-07f)
            {
                return false;
            }
        }

        return true;
    }

    protected override void ValidateTag()
    {
        if (eco != ChunkId.gtv)
        {
            throw new ChunkFormatException2();
        }
    }
}
