/// <summary>
/// Builds a CodedValue from an accessor's short code. Code 12 yields the numeric default. Code 35
/// looks up the lower-cased description in the subclass's table, and if it is not found accepts one
/// resource-string name as the named default. Any other code or unknown name throws.
/// </summary>
internal abstract class NamedValueReader2 : OperandBuilder
{
    public abstract Registry2<CodedValue> GetLookupTable();

    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
    {
        short code = accessor.GetShortValue();
        if (code == 12)
        {
            return StyleCatalog.Primitives2.NumericDefault;
        }

        if (code == 35)
        {
            string name = accessor.GetDescription().ToLowerInvariant();
            CodedValue value = GetLookupTable().Find(name);
            if (value != null)
            {
                return value;
            }

            if (ResourceStrings2.GetString(-923354851) == name)
            {
                return StyleCatalog.Primitives2.NamedDefault;
            }

            throw FromString(accessor.GetDescription());
        }

        throw FromShort(accessor.GetShortValue());
    }
}
