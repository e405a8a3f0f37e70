using System;

[Configuration(FormatKind.Binary)]
internal sealed class GammaCurve : IDigestSource
{
    /// <summary>
    /// Gamma value
    /// </summary>
    [Serialized]
    public float Gamma;
    /// <summary>
    /// Look Up Table data
    /// </summary>
    [Serialized]
    public Byte[] LookupTable;
    /// <summary>
    /// Bias Value
    /// </summary>
    [Serialized]
    public float Bias;
    /// <summary>
    /// Gain Value
    /// </summary>
    [Serialized]
    public float Gain;

    [DefaultConstructor]
    private GammaCurve()
    {

    }

    public GammaCurve(float bias, float gamma, float gain)
    {
        this.Bias = bias;
        this.Gamma = gamma;
        this.Gain = gain;
    }

    /// <summary>
    /// Gets the look up table.
    /// </summary>
    /// <value>The look up table.</value>
    [System.Runtime.CompilerServices.SpecialName]
    public byte[] GetDigest()
    {
        this.BuildLookupTable();
        return this.LookupTable;
    }

    /// <summary>
    /// Rebuilt in full on every GetDigest call, so changes to Bias, Gamma or Gain take effect at
    /// once.
    /// </summary>
    private void BuildLookupTable()
    {
        this.LookupTable = new byte[256];

        for (int i = 0; i <= 255; i++)
        {
            // Result is 255 * (Bias * (i/255)^Gamma + Gain), rounded. With Bias 1, Gamma 2 and
            // Gain 0, i = 128 gives 255 * 0.252 = 64.
            var tmpValue = (int)System.Math.Round(255d * (Bias * System.Math.Pow((i / 255f), Gamma) + Gain));

            // Clamped to the byte range so that a negative Gain or a large Bias cannot wrap when
            // cast.
            if (tmpValue > 255)
                tmpValue = 255;
            else if (tmpValue < 0)
                tmpValue = 0;

            this.LookupTable[i] = (byte)tmpValue;
        }
    }
}
