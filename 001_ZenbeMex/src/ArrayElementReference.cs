/*
 * Wraps one element of a System.Array, addressed by an index array, as a reference node of kind
 * 11, so it can be read, written, cloned and compared like other references. Reads and writes go
 * straight to the stored array, so the reference never holds its own copy of the element value.
 */
using Array = System.Array;

/// <summary> Type is needed to store a set of dimension indices into a target set-based object.</summary>
internal sealed class ArrayElementReference : ReferenceBase
{
    public ArrayElementReference() : base(11)
    {
    }
    #region Methods

    public global::System.Array GetArray()
    {
        return this.array;
    }
    public void SetArray(global::System.Array value)
    {
        this.array = value;
    }

    public int[] GetIndexes()
    {
        return this.indexes;
    }
    public void SetIndexes(int[] value)
    {
        this.indexes = value;
    }

    /// <summary>
    /// The length of the index array must match the array's rank, as Array.GetValue(int[])
    /// requires.
    /// </summary>
    public override object GetValue2()
    {
        return GetArray().GetValue(GetIndexes());
    }

    public override void SetValue2(object value)
    {
        GetArray().SetValue(value, GetIndexes());
    }

    /// <summary>
    /// Shallow copy: the clone shares the same array and index array instances, so changing the
    /// indexes in place affects both.
    /// </summary>
    public override ValueNode Clone()
    {
        ArrayElementReference copy = new ArrayElementReference();
        copy.SetArray(this.GetArray());
        copy.SetIndexes(this.GetIndexes());
        copy.SetOwner(this.GetOwner());
        copy.SetFlags(this.GetFlags());
        return copy;
    }

    /// <summary>
    /// Flags are taken from any node before the kind check, so they are already overwritten when a
    /// node of another kind makes this throw ArgumentOutOfRangeException.
    /// </summary>
    public override ValueNode CopyFrom(ValueNode value)
    {
        this.SetFlags(value.GetFlags());
        if (value.GetKind() == 11)
        {
            ArrayElementReference source = (ArrayElementReference)value;
            this.SetArray(source.GetArray());
            this.SetIndexes(source.GetIndexes());
            this.SetOwner(source.GetOwner());
        }
        else
        {
            throw new System.ArgumentOutOfRangeException();
        }
        return this;
    }
    /// <summary>
    /// Equal when both refer to the same array instance and ArrayComparer reports equal index sets;
    /// the cast throws InvalidCastException for any other ReferenceBase type.
    /// </summary>
    public override bool IsEqualTo(ReferenceBase other)
    {
        ArrayElementReference target = (ArrayElementReference)other;
        return this.GetArray() == target.GetArray() && ArrayComparer.AreEqual(this.GetIndexes(), target.GetIndexes());
    }
    #endregion
    #region Fields

    private Array array;
    private int[] indexes;
    #endregion
}
