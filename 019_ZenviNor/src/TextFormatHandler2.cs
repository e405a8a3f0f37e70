/// <summary>
/// Names itself "image/emf" and resolves a name only when a new RectangleParser accepts it,
/// returning that parser; otherwise validator is null and the result false.
/// </summary>
internal sealed class TextFormatHandler2 : AttributeResolver
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetAttributeName()
    {
        return "image/emf";
    }

    internal override bool TryResolve(string name, out NameValidator validator)
    {
        validator = null;
        var parser = new RectangleParser();
        if (parser.IsValidName(name)) {
            validator = parser;
            return true;
        }

        return false;
    }
}
