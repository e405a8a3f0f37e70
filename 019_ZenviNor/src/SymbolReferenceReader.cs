/// <summary>
/// Maps an accessor's short code to a CodedValue: code 12 gives a fixed primitive, code 35 a name
/// lookup, and any other code goes to the base factory.
/// </summary>
internal abstract class SymbolReferenceReader : PropertyRecordFactory
{
    public abstract Registry2<CodedValue> CreateLookup();

    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
    {
        switch (accessor.GetShortValue())
        {
            case 12:
                return StyleCatalog.Primitives2.fjrq;
            case 35:
                string invariant = accessor.GetDescription().ToLowerInvariant();
                // The lookup key is the lower-cased description; only when it finds nothing does
                // "standard" map to fjui, and any other name throws using the original text.
                CodedValue byType = this.CreateLookup().drok(invariant);
                if (byType != null)
                    return byType;
                if ("standard".Equals(invariant))
                    return StyleCatalog.Primitives2.fjui;
                throw this.FromString(accessor.GetDescription());
            default:
                return base.CreateExpression(accessor, resolver);
        }
    }
}
