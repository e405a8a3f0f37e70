/*
 * Holds a string argument that compares case-insensitively, using a lowercase copy made once with
 * invariant culture. Equality and hashing both use that copy, so equal values hash alike. Output
 * escapes the raw value, and the raw value is also what converts to a page format.
 */
using System;
using System.Text;

internal sealed class StringArgument : ValueKind3
{
    private readonly string value;
    private readonly string lowerValue;

    internal StringArgument(string value) : base(default, value)
    {
        this.value = value;
        lowerValue = value.ToLowerInvariant();
    }

    internal override void AppendTo(StringBuilder builder)
    {
        builder.Append(StringEscaper.EscapeIdentifier(value));
    }

    internal override ColorValue2 ToPageFormat()
    {
        return PageKindFactory.FromName(value);
    }

    protected override bool IsEqualKey(ValueKind3 other)
    {
        return lowerValue == ((StringArgument)other).lowerValue;
    }

    public override int GetHashCode()
    {
        // Multiplication binds tighter than ^, so the lowered hash is multiplied by 397 before the
        // kind is XORed in.
        return lowerValue.GetHashCode() * 397 ^ (int)this.GetKind();
    }

    internal string GetRawValue()
    {
        return value;
    }
}
