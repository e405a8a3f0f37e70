/*
 * Represents a typed value that stands for one element of an array. It holds the array and an
 * index vector, and reads or writes the element through Array.GetValue and Array.SetValue on each
 * access instead of storing a copy. Value() reports the kind code 16. Assign checks that code
 * before copying another reference's array, indices and value type. IsEqualTo treats two
 * references as equal only when they point at the same array object with matching indices.
 */
using System;

internal sealed class ArrayElementReference : TypedValue
{
    /// <summary>
    /// Held by reference, so several instances, such as a clone and its source, can address the
    /// same array, and a write through any of them is seen by all.
    /// </summary>
    private Array array;

    /// <summary>
    /// One index per array dimension; GetValue and SetValue throw ArgumentException when the count
    /// does not match the array's rank.
    /// </summary>
    private int[] indices;

    public ArrayElementReference()
    {
    }

    public Array GetArray()
    {
        return this.array;
    }

    public void SetArray(Array a)
    {
        this.array = a;
    }

    public int[] GetIndices()
    {
        return this.indices;
    }

    public void SetIndices(int[] a)
    {
        this.indices = a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override object GetBoxedValue()
    {
        // Evaluated on every read, so it throws when the array is null or the indices fall outside
        // the array's rank or bounds.
        return this.GetArray().GetValue(this.GetIndices());
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetBoxedValue(object a)
    {
        this.GetArray().SetValue(a, this.GetIndices());
    }

    public override Variant Clone()
    {
        // The copy shares both the array and the same indices array object, so changing the
        // contents of that indices array later moves the source and the copy together.
        ArrayElementReference copy = new ArrayElementReference();
        copy.SetArray(this.GetArray());
        copy.SetIndices(this.GetIndices());
        copy.SetValueType(this.GetValueType());
        copy.SetTag(this.GetTag());
        return copy;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int Value()
    {
        return 16;
    }

    public override Variant Assign(Variant a)
    {
        // The tag is copied before the kind check, so a rejected argument still leaves its tag on
        // this instance.
        this.SetTag(a.GetTag());
        int num = a.Value();
        // Only another array element reference, kind 16, can be assigned; any other kind throws
        // ArgumentOutOfRangeException.
        if (num != 16)
        {
            throw new ArgumentOutOfRangeException();
        }
        ArrayElementReference other = (ArrayElementReference)a;
        this.SetArray(other.GetArray());
        this.SetIndices(other.GetIndices());
        this.SetValueType(other.GetValueType());
        return this;
    }

    public override bool IsEqualTo(TypedValue a)
    {
        // An argument of any other TypedValue type fails this cast with InvalidCastException
        // rather than returning false.
        ArrayElementReference other = (ArrayElementReference)a;
        // Reference comparison: two distinct arrays with equal contents still count as different
        // here.
        if (this.GetArray() != other.GetArray())
        {
            return false;
        }
        return IntArrayEquality.AreEqual(this.GetIndices(), other.GetIndices());
    }
}
