/// <summary>
/// An at-keyword token whose text is its name prefixed with an at sign.
/// </summary>
internal sealed class EscapedIdentifierToken : NamedOwnedComponent {
    public override CssTokenType Shape() {
        return CssTokenType.AtKeywordToken;
    }
    public override string ToString() {
        return "@" + GetName();
    }
}
