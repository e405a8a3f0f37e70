/*
 * Holds two integers, taken either from arguments checked to be non-null and above zero or from a
 * list of exactly two integer items. GetDataHandle turns them back into a two-item list of integer
 * values.
 */
using System;

/// <summary>
/// Holds a pair of positive integers.
/// </summary>
internal sealed class DataPair : DocumentHandleBase
{
    private readonly BigNumber2 first;
    private readonly BigNumber2 second;

    private DataPair(ValueList2 values)
    {
        int count = values.Count;
        // A list of any other length throws, with the actual count appended to the message.
        if (count != 2)
        {
            throw new ArgumentException(StringTable.Get(1246002690) + count.ToString(), StringTable.Get(1246088684));
        }

        first = IntegerValue.FromObject(values[0]).GetValue();
        second = IntegerValue.FromObject(values[1]).GetValue();
    }

    public DataPair(BigNumber2 first, BigNumber2 second)
    {
        if (first == null)
        {
            throw new ArgumentNullException(StringTable.Get(1246088665));
        }

        if (second == null)
        {
            throw new ArgumentNullException(StringTable.Get(1246088662));
        }

        // A sign of 0 or below is rejected, so zero fails just like a negative value.
        if (first.GetSign() <= 0)
        {
            throw new ArgumentException(StringTable.Get(1246088643), StringTable.Get(1246088621));
        }

        if (second.GetSign() <= 0)
        {
            throw new ArgumentException(StringTable.Get(1246088602), StringTable.Get(1246088572));
        }

        this.first = first;
        this.second = second;
    }

    public static DataPair FromObject(object value)
    {
        // Null gives null, and an existing pair is returned as the same object. Any other value is
        // converted into a value list, which must then hold exactly two items.
        if (value == null)
        {
            return null;
        }

        DataPair pair = value as DataPair;
        if (pair != null)
        {
            return pair;
        }

        return new DataPair(ValueList2.FromObject(value));
    }

    public static DataPair FromSourceRange(ValueSource2 source, bool explicitTag)
    {
        return new DataPair(ValueList2.FromSource(source, explicitTag));
    }

    public static DataPair FromSourceReversed(ValueSource2 source, bool explicitTag)
    {
        return new DataPair(ValueList2.FromSourceReversed(source, explicitTag));
    }

    public BigNumber2 GetFirst()
    {
        return first;
    }

    public BigNumber2 GetSecond()
    {
        return second;
    }

    public override Asn1Object GetDataHandle()
    {
        return new ItemList2(new IntegerValue(first), new IntegerValue(second));
    }
}
