/// <summary>
/// Holds a length unit and an array of doubles and writes them as a big-endian payload. The payload
/// is a fixed 32-bit constant (the one GetPayloadSize returns), the unit as a 32-bit integer, the
/// sample count, then each sample as an 8-byte double. The public constructor and SetSamples reject
/// null arrays.
/// </summary>
[ConfigurationAttribute(FormatKind.Psd)]
[LabelAttribute]
internal sealed class NumericArrayBlock : WmfObjectBase
{
    [SerializedAttribute]
    LengthUnit unit;
    [SerializedAttribute]
    double[] samples;
    /// <summary>
    /// Leaves samples null; GetSampleCount reports that as zero, and ReadPayload then writes a zero
    /// count and no samples.
    /// </summary>
    [DefaultConstructorAttribute]
    private protected NumericArrayBlock()
    {
    }
    public NumericArrayBlock(
    PrefixedValue prefix,
    LengthUnit unit,
    double[] samples) : base(prefix)
    {
        if (samples == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522930929));
        }
        this.unit = unit;
        this.samples = samples;
    }
    public LengthUnit GetTransformData()
    {
        return this.unit;
    }
    public void SetTransformData(LengthUnit value)
    {
        this.unit = value;
    }
    public int GetSampleCount()
    {
        int result = 0;
        if (this.GetSamples() != null)
        {
            result = this.GetSamples().Length;
        }
        return result;
    }
    public double[] GetSamples()
    {
        return this.samples;
    }
    public void SetSamples(double[] value)
    {
        if (value == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522729159));
        }
        this.samples = value;
    }
    public override int GetPayloadSize()
    {
        return 1433290348;
    }
    public override int GetMinPayloadSize()
    {
        // Adds two 4-byte fields and 8 bytes per sample to GetSize(), so three samples add 32.
        return this.GetSize() + 4 + 4 + 8 * this.samples.Length;
    }
    protected override void ReadPayload(SelneNo.StreamContainer stream)
    {
        // The write order fixes the layout: constant, unit, count and samples, all big-endian.
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(1433290348));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32((int)this.GetTransformData()));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.GetSampleCount()));
        if (this.samples != null)
        {
            foreach (double value in this.samples)
            {
                stream.Write(BigEndianConverter.GetBytesBigEndianDouble(value));
            }
        }
    }
}
