using System;

/// <summary>
/// Boolean value node.
/// </summary>
internal sealed class BoolPropertyValue : ValueNode2
{
    /// <summary>
    /// The value.
    /// </summary>
    private bool value;

    /// <summary>
    /// Initializes a new instance of the <see cref="BoolPropertyValue" /> class.
    /// </summary>
    public BoolPropertyValue()
        : base(15)
    {
    }

    /// <summary>
    /// Gets the flag value.
    /// </summary>
    public bool Value()
    {
        return value;
    }

    /// <summary>
    /// Sets the flag value.
    /// </summary>
    /// <param name="newValue">The value to set.</param>
    public void Value(bool newValue)
    {
        value = newValue;
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <returns>
    /// Value.
    /// </returns>
    public override object GetValueObject()
    {
        return Value();
    }

    /// <summary>
    /// Sets the value.
    /// </summary>
    /// <param name="newValue">The value to set.</param>
    public override void ApplyValue(object newValue)
    {
        Value(Convert.ToBoolean(newValue));
    }

    /// <summary>
    /// Fills data from specified node.
    /// </summary>
    /// <param name="from">The node to get data from.</param>
    public override ValueNode2 ApplyNode(ValueNode2 from)
    {
        // The id is copied before the value is converted.
        SetId(from.GetId());
        // Each kind number selects the node class to cast to; the Convert.ToBoolean rules give
        // true for any nonzero number.
        switch (from.GetKind())
        {
            case 15:
                Value(((BoolPropertyValue)from).Value());
                break;
            case 1:
                Value(Convert.ToBoolean(((ChildSettings)from).GetValue()));
                break;
            case 13:
                Value(Convert.ToBoolean(((Int64Value)from).GetValue()));
                break;
            case 26:
                Value(Convert.ToBoolean(((ShortVariant)from).GetShort()));
                break;
            case 3:
                Value(Convert.ToBoolean(((UIntVariant)from).Value()));
                break;
            case 14:
                Value(Convert.ToBoolean(((DecimsytaFennt)from).GetValue()));
                break;
            case 16:
                Value(Convert.ToBoolean(((Int16Variant)from).GetValue()));
                break;
            case 0:
                Value(Convert.ToBoolean((object)((HandleState)from).Handle()));
                break;
            case 20:
                Value(Convert.ToBoolean((object)((NativeIntValue)from).GetNativeValue()));
                break;
            case 7:
                Value(Convert.ToBoolean(((ValueNode)from).StoredValue()));
                break;
            case 17:
                Value(Convert.ToBoolean(((DoubleVariant)from).GetValue()));
                break;
            case 12:
                Value(Convert.ToBoolean(((ByteVariant)from).GetValue()));
                break;
            case 19:
                Value(Convert.ToBoolean((object)((NumericValue)from).GetValue()));
                break;
            default:
                // A node kind not listed here cannot be converted and throws.
                throw new ArgumentOutOfRangeException();
        }

        return this;
    }

    /// <summary>
    /// Makes a clone of the boolean value.
    /// </summary>
    /// <returns>Cloned instance.</returns>
    public override ValueNode2 Clone()
    {
        BoolPropertyValue clone = new BoolPropertyValue();
        clone.Value(value);
        // The clone keeps both the value and the id.
        clone.SetId(this.GetId());
        return clone;
    }
}
