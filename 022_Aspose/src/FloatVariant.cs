/*
 * Wraps one float as a value node of kind 22, the number passed to the base and matched first in
 * ApplyNode. GetBoxedValue and ApplyValue move the value in and out as an object. Clone copies the
 * value and name into a new node. ApplyNode copies the name and value from a node of any of twelve
 * listed kinds, converting the value to float.
 */
using System;

/// <summary>
/// Holds a single precision value.
/// </summary>
internal sealed class FloatVariant : ValueNode2
{
    private float value;

    public FloatVariant()
        : base(22)
    {
    }

    public float GetFloatValue()
    {
        return this.value;
    }

    public void SetFloatValue(float newValue)
    {
        this.value = newValue;
    }

    public override object GetBoxedValue()
    {
        return this.GetFloatValue();
    }

    public override void ApplyValue(object newValue)
    {
        // Convert.ToSingle gives 0 for null and throws for values it cannot convert, such as a
        // non-numeric string.
        this.SetFloatValue(Convert.ToSingle(newValue));
    }

    public override ValueNode2 Clone()
    {
        FloatVariant copy = new FloatVariant();
        copy.SetFloatValue(this.value);
        copy.SetName(this.GetName());
        return copy;
    }

    public override ValueNode2 ApplyNode(ValueNode2 node)
    {
        // The name is copied before the kind is checked, so a node of an unknown kind still
        // renames this node before the exception is thrown.
        this.SetName(node.GetName());
        switch (node.GetValueKind())
        {
            case 22:
                this.SetFloatValue(((FloatVariant)node).GetFloatValue());
                break;
            case 12:
                this.SetFloatValue((float)((ByteVariant)node).GetValue());
                break;
            case 26:
                this.SetFloatValue((float)((ShortVariant)node).GetShort());
                break;
            case 1:
                this.SetFloatValue((float)((ChildSettings)node).GetValue());
                break;
            case 13:
                this.SetFloatValue((float)((Int64Value)node).GetValue());
                break;
            case 17:
                this.SetFloatValue((float)((DoubleVariant)node).GetValue());
                break;
            case 16:
                this.SetFloatValue((float)((Int16Variant)node).GetValue());
                break;
            case 3:
                this.SetFloatValue((float)((UIntVariant)node).Value);
                break;
            case 14:
                this.SetFloatValue((float)((DecimsytaFennt)node).GetValue());
                break;
            case 8:
                this.SetFloatValue((float)((NumericValue2)node).Value);
                break;
            case 19:
                // These two kinds go through Convert.ToSingle rather than a direct cast, so their
                // stored object is converted by its runtime type.
                this.SetFloatValue(Convert.ToSingle(((NumericValue)node).GetValue()));
                break;
            case 7:
                this.SetFloatValue(Convert.ToSingle(((ValueNode)node).StoredValue));
                break;
            default:
                // Any kind not listed, including a kind this class does not know, is rejected
                // here.
                throw new ArgumentOutOfRangeException();
        }

        // Returns this node rather than a copy, so the caller keeps working on the updated
        // instance.
        return this;
    }
}
