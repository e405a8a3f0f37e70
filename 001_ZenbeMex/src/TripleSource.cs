/*
 * Holds three DerBitString values, either read one after another from a stream or built from three
 * BigNumbers. WriteTo writes them as a sequence in the same first, second, third order, and the
 * getters return each field's bits.
 */
using System;

internal sealed class TripleSource : Asn1Object, ILabeled
{
    internal DerBitString First;
    internal DerBitString Second;
    internal DerBitString Third;

    public TripleSource(PeekableStream stream)
    {
        // The read order here must match the write order in WriteTo, or the fields would swap.
        this.First = new DerBitString(stream);
        this.Second = new DerBitString(stream);
        this.Third = new DerBitString(stream);
    }

    public TripleSource(BigNumber first, BigNumber second, BigNumber third)
    {
        this.First = new DerBitString(first);
        this.Second = new DerBitString(second);
        this.Third = new DerBitString(third);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string Label()
    {
        return StringTable2.Lookup(-2077981620);
    }

    public override byte[] ToBytes()
    {
        try
        {
            // Any exception from the base encoding gives null instead of being thrown, so callers
            // must check for null.
            return base.ToBytes();
        }
        catch (Exception)
        {
            return null;
        }
    }

    public BigNumber GetFirst()
    {
        return this.First.GetBits();
    }

    public BigNumber GetSecond()
    {
        return this.Second.GetBits();
    }

    public BigNumber GetThird()
    {
        return this.Third.GetBits();
    }

    public override void WriteTo(BinaryObjectWriter writer)
    {
        writer.WriteSequence(new Asn1Object[] {
            this.First,
            this.Second,
            this.Third
        });
    }
}
