/// <summary>
/// Resolves the Pitch property. The static constructor fills one shared registry a single time,
/// mapping five keyword strings to XLow, Low, Medium, High and XHigh. The property is inherited and
/// defaults to Medium, and GetRegistry hands out that same dictionary to every instance.
/// </summary>
internal sealed class PitchValueProvider : TableBackedResolver
{
    private static NamedDictionary<ValueCodeBase> registry;

    static PitchValueProvider()
    {
        registry = new NamedDictionary<ValueCodeBase>();

        registry.Set(StringTable.GetString(1522938883), CssValues.CssValueSet.XLow);
        registry.Set(StringTable.GetString(1522939127), CssValues.CssValueSet.Low);
        registry.Set(StringTable.GetString(1522928250), CssValues.CssValueSet.Medium);
        registry.Set(StringTable.GetString(1522939129), CssValues.CssValueSet.High);
        registry.Set(StringTable.GetString(1522939106), CssValues.CssValueSet.XHigh);
    }

    public PitchValueProvider() {}

    public override string GetName
    {
        get
        {
            return StringTable.GetString(1522936568);
        }
    }

    public override CssProperty2 GetBreakKind
    {
        get
        {
            return CssProperty2.Pitch;
        }
    }

    public override bool IsInherited
    {
        get
        {
            return true;
        }
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.Medium;
    }

    public override NamedDictionary<ValueCodeBase> GetRegistry()
    {
        return registry;
    }
}
