/*
 * Holds a text value and two integers, built from a three-item list or given directly, and emits
 * them as a three-element list handle.
 */
using System;
internal sealed class TripleValue : DocumentHandleBase
{
    private readonly DateNode text;
    private readonly IntegerValue start;
    private readonly IntegerValue end;
    /// <summary>
    /// Null gives null and an existing TripleValue is returned as is; anything else is converted to
    /// a list first.
    /// </summary>
    public static TripleValue Create(object value)
    {
        if (value == null)
        {
            return null;
        }
        TripleValue existing = value as TripleValue;
        if (existing != null)
        {
            return existing;
        }
        return new TripleValue(ValueList2.brye(value));
    }

    public static TripleValue Create(ValueSource2 source, bool strict)
    {
        return new TripleValue(ValueList2.brye(source, strict));
    }

    /// <summary>
    /// Differs from Create only by listing through bryf instead of brye.
    /// </summary>
    public static TripleValue CreateRaw(ValueSource2 source, bool strict)
    {
        return new TripleValue(ValueList2.bryf(source, strict));
    }

    /// <summary>
    /// A list without exactly three items throws ArgumentException that includes the actual count;
    /// item 0 becomes the text and items 1 and 2 the integers.
    /// </summary>
    private TripleValue(ValueList2 items)
    {
        int count = items.Count;
        if (count != 3)
        {
            throw new ArgumentException(StringTable.cgza(1246002690) + count, StringTable.cgza(1245983115));
        }
        text = DateNode.asho(items[0]);
        start = IntegerValue.dbxi(items[1]);
        end = IntegerValue.dbxi(items[2]);
    }

    public TripleValue(string text, int start, int end)
    {
        this.text = new DateNode(text, true);
        this.start = new IntegerValue(start);
        this.end = new IntegerValue(end);
    }

    public string GetText()
    {
        return text.zfd();
    }

    public BigNumber2 GetStart()
    {
        return start.dbxk();
    }

    public BigNumber2 GetEnd()
    {
        return end.dbxk();
    }

    public override Asn1Object GetDataHandle()
    {
        return new ItemList2(new DocumentHandleBase[]
        {
            text,
            start,
            end
        });
    }
}
