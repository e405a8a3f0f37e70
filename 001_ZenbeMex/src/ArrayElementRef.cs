/*
 * Exposes one element of a System.Array as a TypedNode with kind code 24. GetValue and SetValue go
 * straight to array[index] through Array.GetValue and Array.SetValue with a long index, so writes
 * change the referenced array itself.
 */
using System;
using Document = ZenbeMex.Document;
using Section = ZenbeMex.Section;

/// <summary>
/// Reference to an element of an array.
/// </summary>
internal sealed class ArrayElementRef : TypedNode
{
    private Array array;
    private long index;

    public ArrayElementRef() : base(24)
    {
    }

    public Array GetArray()
    {
        return array;
    }

    public void SetArray(Array value)
    {
        array = value;
    }

    public long GetIndex()
    {
        return index;
    }

    public void SetIndex(long value)
    {
        index = value;
    }

    /// <summary>
    /// Array.GetValue(long) needs a one-dimensional array and an index within its bounds; otherwise
    /// it throws, as SetValue below does.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override object GetValue()
    {
        return array.GetValue(index);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetValue(object value)
    {
        array.SetValue(value, index);
    }

    public override Datum Merge(Datum other)
    {
        // drei is copied from the other datum before its kind is checked, so it has already
        // changed when a kind other than 24 throws.
        drei(other.dreh());
        if (other.dreg() == 24)
        {
            ArrayElementRef source = (ArrayElementRef)other;
            SetArray(source.GetArray());
            SetIndex(source.GetIndex());
            ElementType(source.ElementType());
        }
        else
        {
            throw new System.ArgumentOutOfRangeException();
        }

        return this;
    }


    public override Datum Clone()
    {
        // The copy points at the same Array instance, not at a copy of its elements.
        ArrayElementRef copy = new ArrayElementRef();
        copy.SetArray(array);
        copy.SetIndex(index);
        copy.ElementType(ElementType());
        copy.drei(dreh());

        return copy;
    }

    public override bool SetFrom(TypedNode other)
    {
        // Changes nothing: returns true only for the same index of the same array instance; a
        // non-ArrayElementRef argument throws InvalidCastException.
        ArrayElementRef source = (ArrayElementRef)other;
        return GetIndex() == source.GetIndex() && GetArray() == source.GetArray();
    }
}
