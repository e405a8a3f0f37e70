/*
 * Wraps a bool as a field result whose numeric value is 1 or 0, which is enabled exactly when
 * true, whose display text comes from one of two lookup entries, and whose kind is Boolean.
 */
using ZenbeMex;

internal sealed class BooleanValue : FieldResult
{
    private readonly bool value;

    internal BooleanValue(bool value)
    {
        this.value = value;
    }

    internal override double NumericValue()
    {
        return value ? 1d : 0d;
    }

    internal override bool IsEnabled()
    {
        return value;
    }

    internal override string DisplayText()
    {
        return value ? StringTable2.Lookup(-2076898735) : StringTable2.Lookup(-2076847721);
    }

    internal override ModeFlag2 ValueKind()
    {
        return ModeFlag2.Boolean;
    }
}
