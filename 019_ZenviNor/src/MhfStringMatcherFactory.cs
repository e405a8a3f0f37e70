/// <summary>
/// Resolves a name by trying a new RectangleParser on it. If the parser accepts the name, it
/// becomes the validator and true is returned; otherwise validator stays null.
/// </summary>
internal sealed class MhfStringMatcherFactory : AttributeResolver
{
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override string GetAttributeName()
    {
        return ResourceStrings2.GetString(-923394654);
    }

    internal override bool TryResolve(string name, out NameValidator validator)
    {
        validator = null;
        RectangleParser parser = new RectangleParser();
        if (parser.IsValidName(name))
        {
            validator = parser;
            return true;
        }
        return false;
    }
}
