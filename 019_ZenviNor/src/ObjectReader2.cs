/// <summary>
/// Builds a coded value from the accessor's short code. Code 12 returns a fixed StyleCatalog
/// primitive. Code 35 looks up the description in the lookup table and throws FromString's
/// exception when nothing is found. Code 36 wraps the description as a text identifier. Any other
/// code throws via FromShort.
/// </summary>
internal abstract class ObjectReader2 : NamedValueReader2
{
    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
    {
        switch (accessor.GetShortValue())
        {
            case 12:
                return StyleCatalog.Primitives2.fjrq;
            case 35:
                {
                    CodedValue value = GetLookupTable().drok(accessor.GetDescription());
                    if (value == null)
                    {
                        throw FromString(accessor.GetDescription());
                    }

                    return value;
                }
            case 36:
                return TextIdentifier.FromText(accessor.GetDescription());
            default:
                throw FromShort(accessor.GetShortValue());
        }
    }
}
