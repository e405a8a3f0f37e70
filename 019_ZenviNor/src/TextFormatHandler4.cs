/// <summary>
/// Takes its attribute name from a resource string. It resolves a name with a new NamedElement and
/// returns that element only when IsValidName accepts the name; otherwise it returns false with a
/// null validator.
/// </summary>
internal sealed class TextFormatHandler4 : AttributeResolver
{
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override string GetAttributeName()
    {
        return global::ResourceStrings2.GetString(-923394602);
    }

    internal override bool TryResolve(string name, out NameValidator validator)
    {
        validator = null;
        NamedElement element = new NamedElement();
        if (element.IsValidName(name))
        {
            validator = element;
            return true;
        }

        return false;
    }
}
