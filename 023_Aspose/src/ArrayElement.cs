/*
 * Exposes one element of a System.Array, picked by an index vector, through the value-adapter
 * interface. Reads and writes go straight to Array.GetValue and Array.SetValue. Clone and CopyFrom
 * hand over the same array and index-array references rather than copies, plus the inherited d()
 * value and value type.
 */
using System;

internal sealed class ArrayElement : ArrayBase
{
    private Array sourceArray;

    private int[] indices;

    public ArrayElement()
        : base(11)
    {
    }

    public Array SourceArray()
    {
        return sourceArray;
    }

    public void SourceArray(Array value)
    {
        sourceArray = value;
    }

    public int[] Indices()
    {
        return indices;
    }

    public void Indices(int[] value)
    {
        indices = value;
    }

    public override object Value()
    {
        return SourceArray().GetValue(Indices());
    }

    public override void Value(object value)
    {
        SourceArray().SetValue(value, Indices());
    }

    public override ValueAdapter Clone()
    {
        ArrayElement obj = new ArrayElement();
        obj.SourceArray(SourceArray());
        obj.Indices(Indices());
        ((ArrayBase)obj).d(base.d());
        ((ValueAdapter)obj).SetValueType(GetValueType());
        return obj;
    }

    public override ValueAdapter CopyFrom(ValueAdapter other)
    {
        ((ValueAdapter)this).SetValueType(other.GetValueType());
        // The value type is already taken from other before this check, so it stays changed even
        // when the exception is thrown.
        if (other.Code() != 11)
        {
            throw new ArgumentOutOfRangeException();
        }

        ArrayElement obj = (ArrayElement)other;
        SourceArray(obj.SourceArray());
        Indices(obj.Indices());
        base.d(((ArrayBase)obj).d());
        return this;
    }

    public override bool IsEqualTo(ArrayBase other)
    {
        ArrayElement val = (ArrayElement)other;
        // The very same array instance is required; an equal array at another reference does not
        // match.
        return object.ReferenceEquals(SourceArray(), val.SourceArray()) && ArrayComparer.ArraysEqual(Indices(), val.Indices());
    }
}
