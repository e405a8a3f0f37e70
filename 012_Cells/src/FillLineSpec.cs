/*
 * Wraps an ASN.1 set whose first element is read as ExtensionData and second as DescriptorBase2.
 */
using System;

internal sealed class FillLineSpec : SerializableBase
{
    private ElementSet sequence;
    private ExtensionData fillSpec;
    private DescriptorBase2 lineSpec;
    /// <summary>
    /// Both elements are parsed here, so the set needs at least two.
    /// </summary>
    public FillLineSpec(ElementSet sequence)
    {
        this.sequence = sequence;
        this.fillSpec = ExtensionData.FromObject(sequence[0]);
        this.lineSpec = DescriptorBase2.FromObject(sequence[1]);
    }
    /// <summary>
    /// Returns an existing instance unchanged, wraps an ElementSet, and throws ArgumentException
    /// naming the type for anything else.
    /// </summary>
    public static FillLineSpec FromObject(object value)
    {
        if (value is FillLineSpec)
        {
            return (FillLineSpec)value;
        }
        if (value is ElementSet)
        {
            return new FillLineSpec((ElementSet)value);
        }
        throw new ArgumentException(
            "Unsupported ReklsrcNflsDgurfsrcNflsCotg: " + 
            StreamUtil.GetTypeName(value) + "; expected: Sequence<IntegerC, RealC>");
    }
    /// <summary>
    /// Identity is the wrapped set itself.
    /// </summary>
    public override Asn1Object GetIdentity()
    {
        return sequence;
    }
    public ExtensionData GetFillSpec()
    {
        return fillSpec;
    }

    public DescriptorBase2 GetLineSpec()
    {
        return lineSpec;
    }
}
