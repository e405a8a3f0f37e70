/*
 * Holds an integer kind and three big-number values that travel as a four-item sequence ordered
 * kind, first, second, third. Instances come from a ValueList2 read out of an object or a
 * ValueSource2, or from the four parts directly. GetDataHandle writes them back as an ItemList2 in
 * the same order.
 */
using System;

internal sealed class QuadValue : DocumentHandleBase
{
    /// <summary>
    /// A sequence without exactly four items is rejected with ArgumentException. Item 0 is reduced
    /// to an int through dbxm(), and the others are kept as IntegerValue.
    /// </summary>
    private QuadValue(ValueList2 sequence)
    {
        int count = sequence.Count;
        if (count != 4)
        {
            throw new ArgumentException("Bad sequence size: " + count, "seq");
        }
        this.kind = IntegerValue.dbxi(sequence[0]).dbxm();
        this.first = IntegerValue.dbxi(sequence[1]);
        this.second = IntegerValue.dbxi(sequence[2]);
        this.third = IntegerValue.dbxi(sequence[3]);
    }

    public QuadValue(int kind, BigNumber2 first, BigNumber2 second, BigNumber2 third)
    {
        this.kind = kind;
        this.first = new IntegerValue(first);
        this.second = new IntegerValue(second);
        this.third = new IntegerValue(third);
    }

    /// <summary>
    /// null gives null, and an existing QuadValue is returned as the same instance. Anything else
    /// goes through ValueList2.brye and the four-item check.
    /// </summary>
    public static QuadValue FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }
        QuadValue quadValue = value as QuadValue;
        if (quadValue != null)
        {
            return quadValue;
        }
        return new QuadValue(ValueList2.brye(value));
    }

    public static QuadValue FromReader(ValueSource2 source, bool isExplicit)
    {
        return new QuadValue(ValueList2.brye(source, isExplicit));
    }

    /// <summary>
    /// Differs from FromReader only in reading the list through bryf instead of brye.
    /// </summary>
    public static QuadValue FromStreamSource(ValueSource2 source, bool isExplicit)
    {
        return new QuadValue(ValueList2.bryf(source, isExplicit));
    }

    public int GetKind()
    {
        return this.kind;
    }

    public BigNumber2 GetFirstValue()
    {
        return this.first.dbxj();
    }

    public BigNumber2 GetSecondValue()
    {
        return this.second.dbxj();
    }

    public BigNumber2 GetThirdValue()
    {
        return this.third.dbxj();
    }

    /// <summary>
    /// A new list is built on each call. The kind gets a fresh IntegerValue, while the three stored
    /// IntegerValue objects are reused.
    /// </summary>
    public override Asn1Object GetDataHandle()
    {
        return new ItemList2(new DocumentHandleBase[]
        {
            new IntegerValue(this.kind),
            this.first,
            this.second,
            this.third
        });
    }

    private readonly int kind;

    private readonly IntegerValue first;

    private readonly IntegerValue second;

    private readonly IntegerValue third;
}
