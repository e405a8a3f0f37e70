/// <summary>
/// Resolves a name by trying a new DoubleValueConverter on it. If the converter accepts the name,
/// it becomes the validator and true is returned; otherwise validator stays null.
/// </summary>
internal sealed class NihStringMatcherFactory : AttributeResolver
{
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override string GetAttributeName()
    {
        return ResourceStrings2.GetString(-923395316);
    }

    internal override bool TryResolve(string name, out NameValidator validator)
    {
        validator = null;
        DoubleValueConverter converter = new DoubleValueConverter();
        if (converter.IsValidName(name))
        {
            validator = converter;
            return true;
        }
        return false;
    }
}
