/// <summary>
/// Resolves names accepted by a text setter.
/// </summary>
internal sealed class FormatHandler3 : AttributeResolver
{
    internal override string GetAttributeName()
    {
        return ResourceStrings2.GetString(-923395526);
    }

    /// <summary>
    /// A new TextSetter is built on every call and is returned only when it accepts the name.
    /// Otherwise validator stays null and the result is false.
    /// </summary>
    internal override bool TryResolve(string name, out NameValidator validator)
    {
        validator = null;
        TextSetter setter = new TextSetter();
        if (setter.IsValidName(name))
        {
            validator = setter;
            return true;
        }

        return false;
    }
}
