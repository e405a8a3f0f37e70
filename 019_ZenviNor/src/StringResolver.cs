/// <summary>
/// Resolves text to a HexColorValue when that value's IsValidName accepts it, otherwise giving
/// false and null. The attribute name comes from ResourceStrings2.
/// </summary>
internal sealed class StringResolver : AttributeResolver
{
    internal override string GetAttributeName()
    {
        return ResourceStrings2.GetString(-923394852);
    }
    internal override bool TryResolve(string text, out NameValidator result)
    {
        result = null;
        HexColorValue value = new HexColorValue();
        if (value.IsValidName(text))
        {
            result = value;
            return true;
        }
        return false;
    }
}
