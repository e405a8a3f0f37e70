/// <summary>
/// Resolves attribute text to a validator. A new TransformStringParser is returned only when it
/// accepts the text as a valid name; otherwise the result is null and false.
/// </summary>
internal sealed class ValueParserAdapter : AttributeResolver {
    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetAttributeName() {
        return ResourceStrings2.GetString(-923394618);
    }
    internal override bool TryResolve(string text, out NameValidator validator) {
        validator = null;
        TransformStringParser parser = new TransformStringParser();
        if (parser.IsValidName(text)) {
            validator = parser;
            return true;
        }
        return false;
    }
}
