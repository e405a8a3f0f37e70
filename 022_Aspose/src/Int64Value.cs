/*
 * A value node of kind 13 that holds a long. ApplyValue converts a boxed object, and ApplyNode
 * copies the tag and the value from another node, choosing the cast by that node's kind code.
 * Clone copies both the value and the tag into a new instance.
 */
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
internal sealed class Int64Value : ValueNode2
{
    private long number;
    /// <summary>
    /// Kind 13 matches the case in ApplyNode that casts a node back to Int64Value.
    /// </summary>
    public Int64Value() : base(13)
    {
    }

    public Int64Value(long value) : this()
    {
        number = value;
    }

    public long GetValue()
    {
        return number;
    }

    public void SetValue(long value)
    {
        number = value;
    }

    public override object GetBoxedValue()
    {
        return GetValue();
    }

    public override void ApplyValue(object value)
    {
        if (value is ulong)
        {
            // In an unchecked context, values above long.MaxValue wrap around; e.g. ulong.MaxValue
            // becomes -1.
            SetValue((long)(ulong)value);
            return;
        }

        if (value is float)
        {
            // A cast truncates toward zero, e.g. 2.9 gives 2 and -2.9 gives -2. Convert.ToInt64
            // would instead round to the nearest even value.
            SetValue((long)(float)value);
            return;
        }

        if (value is double)
        {
            SetValue((long)(double)value);
            return;
        }

        // All other types go through Convert.ToInt64, which throws for values it cannot convert.
        SetValue(System.Convert.ToInt64(value));
    }

    public override ValueNode2 Clone()
    {
        Int64Value copy = new Int64Value();
        copy.SetValue(number);
        copy.SetTag(GetTag());
        return copy;
    }

    public override ValueNode2 ApplyNode(ValueNode2 node)
    {
        // The tag is copied before the switch, so a node of an unsupported kind still changes the
        // tag before the exception.
        this.SetTag(node.GetTag());
        switch (node.GetKind())
        {
            case 15:
                // A boolean becomes 0 or 1.
                SetValue((long)System.Convert.ToByte(((BoolPropertyValue)node).Value));
                break;
            case 12:
                SetValue((long)((ByteVariant)node).GetValue());
                break;
            case 26:
                SetValue((long)((ShortVariant)node).GetShort());
                break;
            case 1:
                SetValue((long)((ChildSettings)node).GetValue());
                break;
            case 17:
                SetValue((long)((DoubleVariant)node).GetValue());
                break;
            case 16:
                SetValue((long)((Int16Variant)node).GetValue());
                break;
            case 3:
                SetValue((long)((UIntVariant)node).Value);
                break;
            case 13:
                SetValue(((Int64Value)node).GetValue());
                break;
            case 14:
                SetValue((long)((DecimsytaFennt)node).GetValue());
                break;
            case 19:
                SetValue(System.Convert.ToInt64(((NumericValue)node).GetValue()));
                break;
            case 7:
                SetValue(System.Convert.ToInt64(((ValueNode)node).StoredValue));
                break;
            case 0:
                SetValue((long)((HandleState)node).Handle);
                break;
            case 20:
                SetValue((long)(ulong)((NativeIntValue)node).GetNativeValue());
                break;
            case 22:
                SetValue((long)((FloatVariant)node).GetFloatValue());
                break;
            case 8:
                SetValue((long)((NumericValue2)node).Value);
                break;
            default:
                // Any kind code not listed above throws.
                throw new System.ArgumentOutOfRangeException();
        }

        // Returns this instance so the call can be chained.
        return this;
    }
}
