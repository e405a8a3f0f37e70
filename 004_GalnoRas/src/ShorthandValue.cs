/*
 * Holds one required ValuePair4 and two optional DerOctets2 values, and converts between them and
 * an encoded sequence. The sequence constructor reads the first element as the main value and then
 * takes entries numbered 0 and 2 as the two sides. GetContent writes them back in that layout.
 */
using System.Collections;

internal sealed class ShorthandValue : AsnEncodable
{
    private readonly ValuePair4 mainValue;
    private readonly DerOctets2 firstSide;
    private readonly DerOctets2 secondSide;

    public ShorthandValue(ValuePair4 mainValue, DerOctets2 firstSide, DerOctets2 secondSide)
    {
        this.mainValue = mainValue;
        this.firstSide = firstSide;
        this.secondSide = secondSide;
    }

    /// <summary>
    /// Elements after the first must be ByteValueEntry or the cast throws. Entries sized other than
    /// 0 or 2 are ignored, a repeated number overwrites the earlier side, and absent sides stay
    /// null.
    /// </summary>
    public ShorthandValue(EncodableSequence collection)
    {
        IEnumerator enumerator = collection.GetEnumerator();
        enumerator.MoveNext();
        mainValue = new ValuePair4((EncodableSequence)enumerator.Current);

        while (enumerator.MoveNext())
        {
            ByteValueEntry entry = (ByteValueEntry)enumerator.Current;
            switch (entry.Size())
            {
                case 0:
                    firstSide = (DerOctets2)(object)entry.GetBaseObject();
                    break;
                case 2:
                    secondSide = (DerOctets2)(object)entry.GetBaseObject();
                    break;
            }
        }
    }

    public ValuePair4 GetMainValue()
    {
        return mainValue;
    }

    public DerOctets2 GetFirstSide()
    {
        return firstSide;
    }

    public DerOctets2 GetSecondSide()
    {
        return secondSide;
    }

    public override PdfObject GetContent()
    {
        // The main value always comes first in the written sequence.
        ItemList items = new ItemList(new AsnEncodable[] { mainValue });

        // firstSide is optional and omitted when null. secondSide is likewise optional and, when
        // present, written after it, numbered 2.
        if (firstSide != null)
        {
            items.AddRange(new AsnEncodable[] { new ByteValueEntry(0, (AsnEncodable)firstSide) });
        }

        if (secondSide != null)
        {
            items.AddRange(new AsnEncodable[] { new ByteValueEntry(2, (AsnEncodable)secondSide) });
        }

        return new DerSequence(items);
    }
}
