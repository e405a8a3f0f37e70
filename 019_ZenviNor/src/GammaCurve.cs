/*
 * Reads a tagged curve from a big-endian stream and maps values in 0 to 1 through it. Process
 * reads the tag, validates it through Initialize before anything else, then reads a cache key, a
 * sample count and the samples. Evaluate treats no samples as identity, one sample as an exponent
 * and more as a piecewise-linear table; IsConverged reports whether the curve acts as identity.
 */
using System;

internal sealed class GammaCurve : RootFinder
{
    public override void Process(BinaryStreamReader6 reader)
    {
        this.source = (ColorSpaceTag2)(int)reader.ReadBigEndianUInt32();
        this.Initialize();
        this.cacheKey = reader.ReadBigEndianUInt32();
        uint count = reader.ReadBigEndianUInt32();
        // Rejects counts whose two-byte-per-sample size would not fit in an int.
        if (count > int.MaxValue / sizeof(ushort))
            throw new InvalidFormatException();

        this.Samples = reader.ReadUInt16Fractions((int)count);
        return;
    }

    public override float Evaluate(float value)
    {
        value = ColorMath2.Clamp01(value);

        if (this.Samples.Length == 0)
            return value;

        // The exponent is sample × 65535 / 256; a sample of 563/65535 gives 563/256 ≈ 2.2.
        if (this.Samples.Length == 1)
            return (float)Math.Pow(value, (float)(this.Samples[0] * 65535d / 256d));

        int num1 = this.Samples.Length - 1;
        // With 5 samples and value 0.3, num1 = 4, num2 = 1 and num3 = 0.2, blending Samples[1] and
        // Samples[2]; value 1 returns the last sample directly, so Samples[num2 + 1] is never read
        // past the end.
        int num2 = (int)(value * num1);
        if (num2 == num1)
            return this.Samples[num2];

        float num3 = value * num1 - num2;
        float num4 = this.Samples[num2];
        float num5 = num4 + (this.Samples[num2 + 1] - num4) * num3;
        if (num5 > 1f)
            num5 = 1f;
        return num5;
    }

    public override bool IsConverged()
    {
        if (this.GetSamples().Length == 0)
            return true;

        if (this.GetSamples().Length == 1)
            return ColorMath2.IsApproximatelyOne(this.Samples[0] * 65535f / 256f);

        int num1 = this.Samples.Length - 1;
        for (int index = 0; index < this.Samples.Length; ++index)
        {
            if (Math.Abs(this.Samples[index] - index / (float)num1) > 1e-07f)
                return false;
        }
        return true;
    }

    protected override void Initialize()
    {
        if (this.source == ColorSpaceTag2.Curve)
            return;

        throw new InvalidFormatException();
    }
}
