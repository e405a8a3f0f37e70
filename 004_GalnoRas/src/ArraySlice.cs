/*
 * Wraps one element of a possibly multi-dimensional Array, addressed by an index vector, so
 * GetElement and SetElement read and write that cell. Clone and Merge pass along the array and
 * index references instead of copying the element itself. IsEqualTo treats two slices as equal
 * when they point at the same array instance with equal indices.
 */
using System;

internal sealed class ArraySlice : TypedObject
{
    private Array _items;
    private int[] _indexes;

    public Array GetValues()
    {
        return _items;
    }

    public void SetValues(Array value) { _items = value; }

    public int[] GetIndices()
    {
        return _indexes;
    }

    public void SetIndices(int[] value) { _indexes = value; }

    [System.Runtime.CompilerServices.SpecialName]
    public override object GetElement()
    {
        // Array.GetValue(int[]) needs exactly one index per array dimension. A wrong length or an
        // out-of-range index throws.
        return GetValues().GetValue(GetIndices());
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetElement(object value)
    {
        GetValues().SetValue(value, GetIndices());
    }

    public override ValueWrapper Clone()
    {
        ArraySlice clone = new ArraySlice();
        clone.SetValues(GetValues());
        clone.SetIndices(GetIndices());
        clone.aghu(aghu());
        clone.SetTargetType(GetTargetType());
        return clone;
    }

    public override ValueWrapper Merge(ValueWrapper other)
    {
        this.SetTargetType(other.GetTargetType());
        // Any kind other than 11 is rejected. The target type has already been set above, so it
        // changes even when this merge then throws.
        if (other.GetKind() == 11)
        {
            ArraySlice slice = (ArraySlice)other;
            SetValues(slice.GetValues());
            SetIndices(slice.GetIndices());
            aghu(slice.aghu());
        } else {
            throw new ArgumentOutOfRangeException();
        }
        return this;
    }

    public override bool IsEqualTo(TypedObject other)
    {
        ArraySlice slice = (ArraySlice)other;
        // The cast throws for anything that is not an ArraySlice. The array is compared by
        // reference, so two distinct arrays with equal contents never match.
        return _items == slice.GetValues() && IntArrayComparer.AreEqual(GetIndices(), slice.GetIndices());
    }
}
