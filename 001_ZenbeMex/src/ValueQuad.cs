/*
 * Holds an integer code and three big-number values, read from or turned back into a four-element
 * sequence whose first element carries the code. FromObject returns null for null, returns an
 * existing ValueQuad as is, and otherwise parses a sequence. The two source readers differ only in
 * which ArgumentList parser they use.
 */
using System;

internal sealed class ValueQuad : NodeBase2
{
    private readonly int code;
    private readonly HeaderBlock first;

    private readonly HeaderBlock second;

    private readonly HeaderBlock third;

    private ValueQuad(ArgumentList seq)
    {
        int count = seq.Count;

        // Exactly four elements are required; any other count throws an ArgumentException that
        // includes the actual count.
        if (count != 4)
            throw new ArgumentException(StringTable2.Lookup(-2077907819) + count, StringTable2.Lookup(-2077917439));

        // The first element is decoded to a plain int; the other three stay wrapped in
        // HeaderBlock.
        this.code = HeaderBlock.ewhj(seq[0]).ewhn();

        this.first = HeaderBlock.ewhj(seq[1]);
        this.second = HeaderBlock.ewhj(seq[2]);
        this.third = HeaderBlock.ewhj(seq[3]);
    }

    public ValueQuad(
        int code,
        BigNumber first,
        BigNumber second,
        BigNumber third)
    {
        this.code = code;
        this.first = new HeaderBlock(first);
        this.second = new HeaderBlock(second);
        this.third = new HeaderBlock(third);
    }

    public static ValueQuad FromObject(object obj)
    {
        if (obj == null)
            return null;

        if (obj is ValueQuad entry)
            return entry;

        return new ValueQuad(ArgumentList.amml(obj));
    }

    public static ValueQuad FromSource(SourceStream taggedObject, bool declaredExplicit)
    {
        return new ValueQuad(ArgumentList.amml(taggedObject, declaredExplicit));
    }

    public static ValueQuad FromAlternateSource(SourceStream taggedObject, bool declaredExplicit)
    {
        return new ValueQuad(ArgumentList.ammm(taggedObject, declaredExplicit));
    }

    public int GetCode()
    {
        return this.code;
    }

    public BigNumber GetFirst()
    {
        return this.first.ewhk();
    }

    public BigNumber GetSecond()
    {
        return this.second.ewhk();
    }

    public BigNumber GetThird()
    {
        return this.third.ewhk();
    }

    /// <summary>
    /// Writes the code back as a HeaderBlock in first place, in the same order the private
    /// constructor reads.
    /// </summary>
    public override AsnObject ToContainer()
    {
        var objs = new NodeBase2[] { new HeaderBlock(this.code), this.first, this.second, this.third };
        return new ValueCollection2(objs);
    }
}
