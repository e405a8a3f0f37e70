/// <summary>
/// Resolves a value by its short code. Code 12 gives a fixed primitive, and code 35 looks the
/// description up in a fresh registry from CreateRegistry and throws when nothing is found. Any
/// other code goes to the base reader.
/// </summary>
internal abstract class ReferenceReader : SimpleTypeReader
{
    public abstract Registry2<CodedValue> CreateRegistry();

    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
    {
        switch (accessor.GetShortValue())
        {
            case 12:
                return StyleCatalog.Primitives2.fjrq;
            case 35:
                {
                    var result = CreateRegistry().drok(accessor.GetDescription());
                    if (result == null) throw FromString(accessor.GetDescription());
                    return result;
                }
            default:
                return base.CreateExpression(accessor, resolver);
        }
    }
}
