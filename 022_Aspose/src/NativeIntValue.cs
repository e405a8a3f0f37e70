/*
 * Wraps an unsigned native-size integer as variant type 20. Clone copies the value and the tag,
 * and ApplyNode converts other numeric variants into it, choosing the conversion by variant type
 * code.
 */
using System;

internal sealed class NativeIntValue : ValueNode2
{
    private UIntPtr nativeValue;

    public NativeIntValue() : base(20)
    {
    }

    public UIntPtr GetNativeValue()
    {
        return nativeValue;
    }

    public void SetNativeValue(UIntPtr value)
    {
        nativeValue = value;
    }

    public override ValueNode2 Clone()
    {
        NativeIntValue copy = new NativeIntValue();
        copy.SetNativeValue(nativeValue);
        copy.SetTag(GetTag());
        return copy;
    }

    public override object GetObjectValue()
    {
        return GetNativeValue();
    }

    public override void ApplyValue(object value)
    {
        // Unboxes directly, so the object must be a boxed UIntPtr; any other type throws
        // InvalidCastException.
        SetNativeValue((UIntPtr)value);
    }

    public override ValueNode2 ApplyNode(ValueNode2 node)
    {
        // The tag is copied before the type switch, so it has already changed when an unsupported
        // type throws.
        SetTag(node.GetTag());
        switch (node.GetVariantType())
        {
            case 20:
                SetNativeValue(((NativeIntValue)node).GetNativeValue());
                break;
            case 12:
                // Small integer variants are converted to uint first and then widened to the
                // native size.
                SetNativeValue((UIntPtr)(uint)((ByteVariant)node).GetValue());
                break;
            case 1:
                SetNativeValue((UIntPtr)(ulong)((ChildSettings)node).GetValue());
                break;
            case 16:
                SetNativeValue((UIntPtr)(uint)((Int16Variant)node).GetValue());
                break;
            case 3:
                SetNativeValue((UIntPtr)((UIntVariant)node).Value());
                break;
            case 13:
                SetNativeValue((UIntPtr)(ulong)((Int64Value)node).GetValue());
                break;
            case 14:
                SetNativeValue((UIntPtr)(ulong)((DecimsytaFennt)node).GetValue());
                break;
            case 7:
                SetNativeValue((UIntPtr)((ValueNode)node).StoredValue());
                break;
            case 22:
                // The float is cast to ulong, which drops any fraction; e.g. 3.7 becomes 3.
                SetNativeValue((UIntPtr)(ulong)((FloatVariant)node).GetFloatValue());
                break;
            case 19:
                // Convert.ToUInt64 throws OverflowException for negative or too-large values
                // instead of wrapping them.
                SetNativeValue(new UIntPtr(Convert.ToUInt64(((NumericValue)node).GetValue())));
                break;
            case 8:
                SetNativeValue((UIntPtr)(ulong)((NumericValue2)node).Value());
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        return this;
    }
}
