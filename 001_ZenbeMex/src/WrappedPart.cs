/*
 * Wraps a DerBitString built from either a PeekableStream or a BigNumber. WriteTo hands the inner
 * bit string to the writer's czdi method, GetInnerSource returns the inner bits, and GetEncoded
 * turns any exception from base encoding into a null result.
 */
using System;
using ZenbeMex.Lists;

internal sealed class WrappedPart : Asn1Object, ILabeled
{
    public WrappedPart(PeekableStream saveOptions)
    {
        inner = new DerBitString(saveOptions);
    }

    public WrappedPart(BigNumber saveOptions)
    {
        inner = new DerBitString(saveOptions);
    }

    public string Label()
    {
        return StringTable2.Lookup(-2077981620);
    }

    /// <summary>
    /// Returns the encoded bytes, or null when encoding fails.
    /// </summary>
    public override byte[] GetEncoded()
    {
        try
        {
            return base.GetEncoded();
        }
        catch (Exception)
        {
            return null;
        }
    }

    public override void WriteTo(BinaryObjectWriter writer)
    {
        writer.czdi(inner);
    }

    public BigNumber GetInnerSource()
    {
        return inner.GetBits();
    }
    internal readonly DerBitString inner;
}
