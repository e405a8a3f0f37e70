/// <summary>
/// Represents one of nine single-character CSS punctuation tokens, tied to a one-character span of
/// source text. The constructor validates the token type before the origin. GetChar and ToString
/// map the type back to its fixed character rather than reading the span.
/// </summary>
internal sealed class FixedSingleCharToken : IShapeProvider, ComponentValueBase {
    private readonly SubstringView origin;
    private readonly CssTokenType tokenType;
    public FixedSingleCharToken(SubstringView origin, CssTokenType type) {
        // An unsupported type throws InvalidEnumArgumentException before origin is examined, so a
        // bad type paired with a null origin reports the type.
        switch (type) {
        default:
            throw new System.ComponentModel.InvalidEnumArgumentException("type", (int)type, type.GetType());
        case CssTokenType.ColonToken:
        case CssTokenType.SemicolonToken:
        case CssTokenType.CommaToken:
        case CssTokenType.OpeningRoundBracketToken:
        case CssTokenType.ClosingRoundBracketToken:
        case CssTokenType.OpeningSquareBracketToken:
        case CssTokenType.ClosingSquareBracketToken:
        case CssTokenType.OpeningCurlyBracketToken:
        case CssTokenType.ClosingCurlyBracketToken:
            tokenType = type;
            if (origin == null) {
                throw new System.ArgumentNullException("origin");
            }
            // The span must cover exactly one character, matching the single character this token
            // stands for.
            if (origin.GetLength() != 1) {
                throw new System.ArgumentException("Origin length should be exactly 1", "origin");
            }
            this.origin = origin;
            break;
        }
    }
    public SubstringView Range() {
        return origin;
    }
    public CssTokenType Shape() {
        return tokenType;
    }
    public char GetChar() {
        // Every type the constructor accepts has a case here, so the trailing throw fires only if
        // tokenType holds some other value.
        switch (tokenType) {
        default:
            break;
        case CssTokenType.ColonToken:
            return ':';
        case CssTokenType.SemicolonToken:
            return ';';
        case CssTokenType.CommaToken:
            return ',';
        case CssTokenType.OpeningRoundBracketToken:
            return '(';
        case CssTokenType.ClosingRoundBracketToken:
            return ')';
        case CssTokenType.OpeningSquareBracketToken:
            return '[';
        case CssTokenType.ClosingSquareBracketToken:
            return ']';
        case CssTokenType.OpeningCurlyBracketToken:
            return '{';
        case CssTokenType.ClosingCurlyBracketToken:
            return '}';
        }
        throw new System.InvalidOperationException($"Internal error - {"FixedSingleCharToken"} instance was initialized with invalid token type '{tokenType}'");
    }
    public override string ToString() {
        return GetChar().ToString();
    }
}
