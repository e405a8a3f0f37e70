using System;

/// <summary>
/// This class represents an element of an array addressed by its indices.
/// </summary>
internal sealed class ArrayNode : TypedItem
{
    #region Fields

    /// <summary>
    /// The kind code that identifies another operand as an array element in Assign.
    /// </summary>
    private const int ArrayNodeKind = 11;

    private Array array;

    private int[] index;

    #endregion

    #region Properties

    /// <summary>
    /// Gets the array that holds the element.
    /// </summary>
    public Array GetItems()
    {
        return this.array;
    }

    public void SetItems(Array array)
    {
        this.array = array;
    }

    public int[] GetIndices()
    {
        return this.index;
    }

    public void SetIndices(int[] index)
    {
        this.index = index;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Returns the value of the array element.
    /// </summary>
    public override object GetValue2()
    {
        // The indices must match the array's rank and bounds, or Array.GetValue throws.
        return this.GetItems().GetValue(this.GetIndices());
    }

    /// <summary>
    /// Sets the value of the array element.
    /// </summary>
    public override void SetValue2(object value)
    {
        this.GetItems().SetValue(value, this.GetIndices());
    }

    /// <summary>
    /// Creates a copy of this instance.
    /// </summary>
    /// <returns>A clone of this instance.</returns>
    public override OperandBase Clone()
    {
        // The clone shares the same array and index array by reference, so changing either one
        // affects both nodes.
        var clone = new ArrayNode();
        clone.SetItems(this.GetItems());
        clone.SetIndices(this.GetIndices());
        clone.SetValueType(this.GetValueType());
        clone.SetKind(this.GetCurrentKind());
        return clone;
    }

    public override OperandBase Assign(OperandBase source)
    {
        // The kind is copied before the type check, so a rejected source still changes this node's
        // kind.
        this.SetKind(source.GetCurrentKind());
        if (source.GetKind() == ArrayNodeKind)
        {
            var value = (ArrayNode)source;
            this.SetItems(value.GetItems());
            this.SetIndices(value.GetIndices());
            this.SetValueType(value.GetValueType());
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }
        return this;
    }

    /// <summary>
    /// Determines whether the specified item refers to the same array element.
    /// </summary>
    /// <param name="token">The source instance.</param>
    /// <returns><c>true</c> if the array and the indices are the same.</returns>
    public override bool Matches(TypedItem token)
    {
        // Only an ArrayNode is accepted here. The array is compared by reference and the indices
        // by value.
        var s = (ArrayNode)token;
        return this.GetItems() == s.GetItems() && ArrayComparer.ArraysEqual(this.GetIndices(), s.GetIndices());
    }

    #endregion
}
