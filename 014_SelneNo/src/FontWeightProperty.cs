/// <summary>
/// Parses and resolves the font-weight property. ReadValue turns a parsed token into a shared
/// ValueCatalog value by its type code, reading keywords through a static case-insensitive table
/// and integers only at exact hundreds from 100 to 900. ResolveValueInContext then turns keyword
/// results into numeric weights, computing bolder and lighter from the parent's computed weight.
/// </summary>
internal sealed class FontWeightProperty : TypeNameReader
{
    private static Registry<ValueBase> stringValues;

    static FontWeightProperty()
    {
        stringValues = new Registry<ValueBase>();

        stringValues.Set(StringDecoder.DecodeString(312695121), ValueCatalog.StandardProperties.Normal);
        stringValues.Set(StringDecoder.DecodeString(312697430), ValueCatalog.StandardProperties.Bold);
        stringValues.Set(StringDecoder.DecodeString(312697453), ValueCatalog.StandardProperties.Bolder);
        stringValues.Set(StringDecoder.DecodeString(312697470), ValueCatalog.StandardProperties.Lighter);
        // A second key also maps to Normal, so both keys yield the same shared instance, which the
        // reference checks in ResolveValueInContext rely on.
        stringValues.Set(StringDecoder.DecodeString(312703125), ValueCatalog.StandardProperties.Normal);
    }

    public override Registry<ValueBase> GetKnownTypes()
    {
        return stringValues;
    }

    public override string GetCategoryName()
    {
        return StringDecoder.DecodeString(312702254);
    }

    public override CssProperty GetCategory()
    {
        return CssProperty.FontWeight;
    }

    public override bool IsSupported()
    {
        return true;
    }

    public override ValueBase GetDefaultValue()
    {
        return ValueCatalog.StandardProperties.Normal;
    }

    public override ValueBase ReadValue(Context2 value, ParseContext property)
    {
        short type = value.GetValueType();
        switch (type)
        {
            case 12:
                return ValueCatalog.StandardProperties.Inherit;
            case 35:
                {
                    // Lower-casing before the lookup accepts any letter case, and a miss throws
                    // with the original text.
                    ValueBase known = GetKnownTypes().Get(value.GetStringValue().ToLowerInvariant());
                    if (known == null)
                    {
                        throw CreateUnknownValueError(value.GetStringValue());
                    }
                    return known;
                }
            case 13:
                {
                    int weight = value.GetIntValue();
                    // Only exact multiples of 100 match, so 450 or 1000 falls through both
                    // switches to the break and then to the error below.
                    if (weight <= 400)
                    {
                        switch (weight)
                        {
                            case 100: return ValueCatalog.StandardProperties.Weight100;
                            case 200: return ValueCatalog.StandardProperties.Weight200;
                            case 300: return ValueCatalog.StandardProperties.Weight300;
                            case 400: return ValueCatalog.StandardProperties.Weight400;
                        }
                    }
                    else
                    {
                        switch (weight)
                        {
                            case 500: return ValueCatalog.StandardProperties.Weight500;
                            case 600: return ValueCatalog.StandardProperties.Weight600;
                            case 700: return ValueCatalog.StandardProperties.Weight700;
                            case 800: return ValueCatalog.StandardProperties.Weight800;
                            case 900: return ValueCatalog.StandardProperties.Weight900;
                        }
                    }
                    break;
                }
        }

        // Reached for any unhandled type code and for integer weights that matched no case.
        throw ErrorFactory.CreateShortError(value.GetValueType());
    }

    public override ValueBase ResolveValueInContext(IDocumentContainer container, ParseContext context, string propertyName, ItemTable items, ValueBase value, int index)
    {
        // Base resolution runs first. The checks below use reference equality on the shared
        // catalog instances, so a value must come from the catalog to be mapped.
        value = base.ResolveValueInContext(container, context, propertyName, items, value, index);
        if (ReferenceEquals(value, ValueCatalog.StandardProperties.Normal))
        {
            return ValueCatalog.StandardProperties.Weight400;
        }

        if (ReferenceEquals(value, ValueCatalog.StandardProperties.Bold))
        {
            return ValueCatalog.StandardProperties.Weight700;
        }

        if (ReferenceEquals(value, ValueCatalog.StandardProperties.Bolder))
        {
            // Bolder steps up from the parent weight: 300 gives 400, 500 gives 700, and 600 or
            // more gives 900.
            int parentWeight = GetParentWeight(container, context, propertyName, index);
            switch (parentWeight)
            {
                case 100:
                case 200:
                case 300:
                    return ValueCatalog.StandardProperties.Weight400;
                case 400:
                case 500:
                    return ValueCatalog.StandardProperties.Weight700;
                case 600:
                case 700:
                case 800:
                case 900:
                    return ValueCatalog.StandardProperties.Weight900;
                // A parent weight off the hundreds grid, such as 450, also gives 900.
                default:
                    return ValueCatalog.StandardProperties.Weight900;
            }
        }

        if (ReferenceEquals(value, ValueCatalog.StandardProperties.Lighter))
        {
            // Lighter steps down from the parent weight: 500 or less gives 100, 600 or 700 gives
            // 400, and 800 or 900 gives 700.
            int parentWeight = GetParentWeight(container, context, propertyName, index);
            switch (parentWeight)
            {
                case 100:
                case 200:
                case 300:
                case 400:
                case 500:
                    return ValueCatalog.StandardProperties.Weight100;
                case 600:
                case 700:
                    return ValueCatalog.StandardProperties.Weight400;
                case 800:
                case 900:
                    return ValueCatalog.StandardProperties.Weight700;
                // Off-grid parent weights give 100.
                default:
                    return ValueCatalog.StandardProperties.Weight100;
            }
        }

        return value;
    }

    private static int GetParentWeight(IDocumentContainer container, ParseContext context, string propertyName, int index)
    {
        IDocumentContainer parent = ParseContext.GetParent((IDocumentStore)container);
        // Without a parent the starting weight is 400, so at the root bolder yields 700 and
        // lighter yields 100.
        int weight = 400;
        if (parent != null)
        {
            // The parent's computed value is read as a LengthValue and truncated to int, so 650.5
            // would become 650 and take the default branches.
            weight = (int)((LengthValue)context.GetComputedValue(parent, propertyName, index)).GetFloatValue(1);
        }
        return weight;
    }
}
