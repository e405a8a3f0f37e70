/// <summary>
/// Resolves a name to a validator. Each TryResolve call builds a fresh NamedElement and hands it
/// out only if it accepts the name; otherwise it returns false and leaves the validator null.
/// </summary>
internal sealed class FormatHandler9 : AttributeResolver
{
    internal override string GetAttributeName()
    {
        return ResourceStrings2.GetString(-923395560);
    }

    internal override bool TryResolve(string name, out NameValidator validator)
    {
        validator = null;
        NamedElement element = new NamedElement();
        if (element.IsValidName(name)) {
            validator = element;
            return true;
        }

        return false;
    }
}
