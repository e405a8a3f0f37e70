/// <summary>
/// Resolves an attribute value to a NameFormatValidator, returning it only when the validator
/// accepts the value; otherwise the output stays null.
/// </summary>
internal sealed class NameAttributeResolver : AttributeResolver
{
    internal override string GetAttributeName()
    {
        return ResourceStrings2.GetString(-923395029);
    }
    internal override bool TryResolve(string a, out NameValidator b)
    {
        b = null;
        NameFormatValidator c = new NameFormatValidator();
        if (c.IsValidName(a))
        {
            b = c;
            return true;
        }

        return false;
    }
}
