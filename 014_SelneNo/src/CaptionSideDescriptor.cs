/// <summary>
/// Describes the inherited CaptionSide property, named "g-cap". Its initial value is auax, and it
/// accepts two names that map to auax and auay.
/// </summary>
internal sealed class CaptionSideDescriptor : PropertyBase
{
    private static NamedDictionary<ValueCodeBase> allowedValues;

    static CaptionSideDescriptor()
    {
        // The static constructor fills this once and every instance shares it. AllowedValues hands
        // out this same object, so a change made through one caller is seen by all.
        allowedValues = new NamedDictionary<ValueCodeBase>();
        allowedValues.Set(StringTable.GetString(1522928310), CssValues.CssValueSet.auax);
        allowedValues.Set(StringTable.GetString(1522928312), CssValues.CssValueSet.auay);
    }

    public CaptionSideDescriptor()
    {
    }

    public override string Name
    {
        get { return "g-cap"; }
    }

    public override CssProperty2 PropertyId
    {
        get { return CssProperty2.CaptionSide; }
    }

    public override bool IsInherited
    {
        // Inherited: an element without its own value takes its parent's.
        get { return true; }
    }

    public override ValueCodeBase InitialValue()
    {
        return CssValues.CssValueSet.auax;
    }

    public override NamedDictionary<ValueCodeBase> AllowedValues()
    {
        return allowedValues;
    }
}
