/// <summary>
/// Represents a value node that holds an integer.
/// </summary>
internal sealed class IntegerValueNode : UnsupportedValueNode {
    /// <summary>
    /// The value.
    /// </summary>
    private int value;
    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerValueNode"/> class.
    /// </summary>
    public IntegerValueNode() : base(23) {
    }
    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <returns>The value.</returns>
    public int GetValue() {
        return value;
    }
    /// <summary>
    /// Sets the value.
    /// </summary>
    /// <param name="newValue">The value.</param>
    public void SetValue(int newValue) {
        value = newValue;
    }
    public override ValueNode CopyFrom(ValueNode source) {
        // The kind is copied before the check, so when the exception is thrown this node already
        // carries the source's kind.
        this.SetKind(source.GetRawKind());
        if (source.GetKind() == 23) {
            SetValue(((IntegerValueNode)source).GetValue());
        } else {
            // Only a source of kind 23, the kind this class passes to its base, can be copied.
            throw new System.ArgumentOutOfRangeException();
        }
        return this;
    }
    public override ValueNode Clone() {
        IntegerValueNode clone = new IntegerValueNode();
        clone.SetValue(value);
        clone.SetKind(GetRawKind());
        return clone;
    }
}
