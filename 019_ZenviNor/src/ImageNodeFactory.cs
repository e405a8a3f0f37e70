/// <summary>
/// Attribute resolver named from the resource table; TryResolve accepts a value only when a new
/// DoubleValueConverter validates it and returns that converter, otherwise null and false.
/// </summary>
internal sealed class ImageNodeFactory : AttributeResolver
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetAttributeName()
    {
        return ResourceStrings2.GetString(-923395270);
    }

    internal override bool TryResolve(string value, out NameValidator validator)
    {
        validator = null;
        DoubleValueConverter converter = new DoubleValueConverter();
        if (converter.IsValidName(value))
        {
            validator = converter;
            return true;
        }

        return false;
    }
}
