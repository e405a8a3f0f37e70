/*
 * Holds two BigNumbers. They are read either from an ArgumentList of exactly two elements, or from
 * two values that must be non-null with axjm() greater than 0. ToSequence writes them back as a
 * ValueCollection2 of two HeaderBlock nodes. The list-based path applies no axjm() check to the
 * values it reads.
 */
using System;

internal sealed class SegmentPair : NodeBase2
{
    readonly BigNumber first;
    readonly BigNumber second;

    private SegmentPair(ArgumentList sequence)
    {
        int count;

        // Any other element count throws ArgumentException, with the actual count appended to the
        // message.
        if ((count = sequence.Count) != 2)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077907819) + count, StringTable2.Lookup(-2077952841));
        }
        // Each element is turned into a BigNumber through HeaderBlock.ewhj(...).ewhk().
        first = HeaderBlock.ewhj((object)sequence[0]).ewhk();
        second = HeaderBlock.ewhj((object)sequence[1]).ewhk();
    }

    public SegmentPair(BigNumber firstNumber, BigNumber secondNumber)
    {
        if (firstNumber == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077952852));
        }

        if (secondNumber == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077952807));
        }

        // A value whose axjm() is zero or negative is rejected, as is the second value on the same
        // test.
        if (firstNumber.axjm() <= 0)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077952810), StringTable2.Lookup(-2077952784));
        }

        if (secondNumber.axjm() <= 0)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077952787), StringTable2.Lookup(-2077952249));
        }

        first = firstNumber;
        second = secondNumber;
    }

    public static SegmentPair FromObject(object obj)
    {
        // Null yields null, an existing SegmentPair is returned itself, and anything else is read
        // as an ArgumentList.
        if (obj == null)
        {
            return null;
        }
        SegmentPair pair;

        if ((pair = obj as SegmentPair) != null)
        {
            return pair;
        }

        return new SegmentPair(ArgumentList.FromObject(obj));
    }

    public static SegmentPair FromStream(SourceStream obj, bool explicitly)
    {
        // Both stream factories pass explicitly through and differ only in which ArgumentList
        // reader they call.
        return new SegmentPair(ArgumentList.FromStream(obj, explicitly));
    }

    public static SegmentPair FromStreamRaw(SourceStream obj, bool explicitly)
    {
        return new SegmentPair(ArgumentList.ReadFromStream(obj, explicitly));
    }

    public BigNumber First()
    {
        return first;
    }

    public BigNumber Second()
    {
        return second;
    }

    public override AsnObject ToSequence()
    {
        return new ValueCollection2((NodeBase2)new HeaderBlock(first), (NodeBase2)new HeaderBlock(second));
    }
}
