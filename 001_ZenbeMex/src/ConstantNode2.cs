/*
 * Holds a typed constant together with the reader that writes it. Its token type is fixed once
 * from the value at construction. Clone builds a new node from the same value, the same reader and
 * the current variation.
 */
using System.Collections.Generic;

internal sealed class ConstantNode2<T> : TypedValueBase<T>
{
    private readonly ElementReader2<T> _property;

    private readonly JsonTokenType _tokenType;

    public ConstantNode2(T value, ElementReader2<T> property, DebugFlag? selectedVariation)
        : base(value, selectedVariation)
    {
        _property = property;
        _tokenType = TypedValueBase<T>.cchn(value);
    }

    private protected override JsonTokenType GetKey()
    {
        return _tokenType;
    }

    internal override DataValue Clone()
    {
        return new ConstantNode2<T>(Value, _property, awrg());
    }

    internal override bool IsSameValue(DataValue node)
    {
        // A VariantValue that can yield a T is compared directly using the default equality for T.
        // Any other node falls back to the base comparison.
        if (node is VariantValue variant && variant.TryGetValue<T>(out var value))
        {
            return EqualityComparer<T>.Default.Equals(Value, value);
        }

        return base.IsSameValue(node);
    }

    public override void Write(ValueWriter document, SerializationContext nodeChangingBehavior = null)
    {
        if (document == null)
        {
            Diagnostics2.awnq(StringTable2.Lookup(-2077858270));
        }

        ElementReader2<T> reader = _property;
        if (nodeChangingBehavior == null)
        {
            // With no context given, writing uses the shared default DataValue.awrd.
            nodeChangingBehavior = DataValue.awrd;
        }

        if (reader.acyy())
        {
            reader.adpu(document, Value, nodeChangingBehavior.casj());
        }
        else
        {
            reader.zvh(document, Value, nodeChangingBehavior);
        }
    }
}
