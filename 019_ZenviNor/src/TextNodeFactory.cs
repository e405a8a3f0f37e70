/// <summary>
/// Attribute resolver named from the resource table; TryResolve accepts a value only when a new
/// EnumValueConverter validates it and returns that converter, otherwise null and false.
/// </summary>
internal sealed class TextNodeFactory : AttributeResolver
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetAttributeName()
    {
        return ResourceStrings2.GetString(-923394887);
    }

    internal override bool TryResolve(string value, out NameValidator validator)
    {
        validator = null;
        EnumValueConverter converter = new EnumValueConverter();
        if (converter.IsValidName(value))
        {
            validator = converter;
            return true;
        }

        return false;
    }
}
