/// <summary>
/// Closed set of nine document-type kinds, held as one byte and reachable only through the static
/// instances None to Xhtml11. Each kind has a display name, public and system identifiers and a
/// serialized form, all from StringTable. Two ParseDoctype overloads turn text into a kind: one
/// takes a full declaration that starts with '&lt;' and '!', the other takes a resource label
/// holding only the part after the keyword. Both tokenize with SelectorTokenizer and return Html5
/// when the root name has no identifiers after it. Otherwise they pass the two quoted strings to
/// FromIdentifiers, and any unexpected token or trailing input yields None instead of an exception.
/// </summary>
internal struct DoctypeKind : System.IEquatable<DoctypeKind> {
    /// <summary>
    /// Only the private constructor writes this. The static fields cover just 0 to 8, and
    /// default(DoctypeKind) holds 0, so it equals None.
    /// </summary>
    private readonly byte kind;

    private DoctypeKind(byte kind) {
        this.kind = kind;
    }

    public static readonly DoctypeKind None = new DoctypeKind((byte)0);
    public static readonly DoctypeKind Html5 = new DoctypeKind((byte)1);
    public static readonly DoctypeKind Html401Strict = new DoctypeKind((byte)2);
    public static readonly DoctypeKind Html401Transitional = new DoctypeKind((byte)3);
    public static readonly DoctypeKind Html401Frameset = new DoctypeKind((byte)4);
    public static readonly DoctypeKind XhtmlStrict = new DoctypeKind((byte)5);
    public static readonly DoctypeKind XhtmlTransitional = new DoctypeKind((byte)6);
    public static readonly DoctypeKind XhtmlFrameset = new DoctypeKind((byte)7);
    public static readonly DoctypeKind Xhtml11 = new DoctypeKind((byte)8);

    /// <summary>
    /// Each kind maps to its own table entry. The default branch runs only for a byte outside 0 to
    /// 8 and formats that byte into the exception message.
    /// </summary>
    public string DisplayName() {
        switch (kind) {
            case 0:
                return StringTable.Lookup(678603001);
            case 1:
                return StringTable.Lookup(678607468);
            case 2:
                return StringTable.Lookup(678607487);
            case 3:
                return StringTable.Lookup(678607424);
            case 4:
                return StringTable.Lookup(678607267);
            case 5:
                return StringTable.Lookup(678607242);
            case 6:
                return StringTable.Lookup(678607251);
            case 7:
                return StringTable.Lookup(678607358);
            case 8:
                return StringTable.Lookup(678607301);
            default:
                throw new System.InvalidOperationException(string.Format(StringTable.Lookup(678607317), kind));
        }
    }

    /// <summary>
    /// Html5 has no public identifier and returns an empty string. None returns the same table
    /// entry as its display name.
    /// </summary>
    public string PublicId() {
        switch (kind) {
            case 0:
                return StringTable.Lookup(678603001);
            case 1:
                return string.Empty;
            case 2:
                return StringTable.Lookup(678607010);
            case 3:
                return StringTable.Lookup(678606976);
            case 4:
                return StringTable.Lookup(678607089);
            case 5:
                return StringTable.Lookup(678606894);
            case 6:
                return StringTable.Lookup(678606853);
            case 7:
                return StringTable.Lookup(678606966);
            case 8:
                return StringTable.Lookup(678608803);
            default:
                throw new System.InvalidOperationException(string.Format(StringTable.Lookup(678607317), kind));
        }
    }

    /// <summary>
    /// These entries pair with PublicId by kind. FromIdentifiers compares against exactly these
    /// pairs, so both strings of a kind must match for it to be recognized.
    /// </summary>
    public string SystemId() {
        switch (kind) {
            case 0:
                return StringTable.Lookup(678603001);
            case 1:
                return string.Empty;
            case 2:
                return StringTable.Lookup(678608769);
            case 3:
                return StringTable.Lookup(678608883);
            case 4:
                return StringTable.Lookup(678608686);
            case 5:
                return StringTable.Lookup(678608670);
            case 6:
                return StringTable.Lookup(678608708);
            case 7:
                return StringTable.Lookup(678608516);
            case 8:
                return StringTable.Lookup(678608576);
            default:
                throw new System.InvalidOperationException(string.Format(StringTable.Lookup(678607317), kind));
        }
    }

    /// <summary>
    /// None serializes to an empty string and Html5 to one fixed entry. Kinds 2 to 8 share a single
    /// format that combines three fixed entries with this kind's PublicId and SystemId.
    /// </summary>
    public override string ToString() {
        switch (kind) {
            case 0:
                return string.Empty;
            case 1:
                return StringTable.Lookup(678608395);
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
                // The second fixed entry is the root name that ParseDoctype requires. The third is
                // the keyword it expects before the quoted identifiers.
                return string.Format(StringTable.Lookup(678608413), StringTable.Lookup(678608506), StringTable.Lookup(678436422), StringTable.Lookup(678608458), PublicId(), SystemId());
            default:
                throw new System.InvalidOperationException(string.Format(StringTable.Lookup(678607317), kind));
        }
    }

    /// <summary>
    /// Equality, hashing and both operators look only at the kind byte.
    /// </summary>
    public bool Equals(DoctypeKind other) {
        return kind == other.kind;
    }

    public override bool Equals(object obj) {
        if (obj == null) return false;
        return obj is DoctypeKind && Equals((DoctypeKind)obj);
    }

    public override int GetHashCode() {
        return kind.GetHashCode();
    }

    public static bool operator ==(DoctypeKind left, DoctypeKind right) {
        return left.kind == right.kind;
    }

    public static bool operator !=(DoctypeKind left, DoctypeKind right) {
        return left.kind != right.kind;
    }

    /// <summary>
    /// Walks the tokens strictly in order, skipping whitespace between them. Each token's type is
    /// checked before the cast to DelimiterToken or IdentifierNode, so a wrong token returns None
    /// rather than throwing.
    /// </summary>
    internal static DoctypeKind ParseDoctype(string text) {
        if (TextFlow.IsBlank(text)) return None;
        ValueTokenList tokens;
        IStyleToken openToken;
        // The keyword, the root name and the second keyword are all matched case-insensitively.
        System.StringComparison comparison = System.StringComparison.OrdinalIgnoreCase;
        tokens = SelectorTokenizer.Tokenize(LineEndingNormalizer.NormalizeText(text));
        tokens.SkipWhitespace();
        openToken = tokens.Read();
        if (openToken.GetTokenType() != CssTokenType.DelimToken || ((DelimiterToken)openToken).GetCharacter() != '<')
            return None;
        tokens.SkipWhitespace();
        // Each read after the first is guarded by IsAtEnd, so truncated input returns None. For
        // example, a lone '<' stops here.
        if (tokens.IsAtEnd()) return None;
        IStyleToken bangToken = tokens.Read();
        if (bangToken.GetTokenType() != CssTokenType.DelimToken || ((DelimiterToken)bangToken).GetCharacter() != '!')
            return None;
        tokens.SkipWhitespace();
        if (tokens.IsAtEnd()) return None;
        IStyleToken doctypeToken = tokens.Read();
        if (doctypeToken.GetTokenType() != CssTokenType.IdentToken || !((IdentifierNode)doctypeToken).GetName().Equals(StringTable.Lookup(678608453), System.StringComparison.OrdinalIgnoreCase))
            return None;
        tokens.SkipWhitespace();
        if (tokens.IsAtEnd()) return None;
        IStyleToken rootToken = tokens.Read();
        if (rootToken.GetTokenType() != CssTokenType.IdentToken)
            return None;
        if (!((IdentifierNode)rootToken).GetName().Equals(StringTable.Lookup(678436422), comparison))
            return None;
        tokens.SkipWhitespace();
        if (tokens.IsAtEnd()) return None;
        IStyleToken nextToken = tokens.Read();
        // The short form is a '>' right after the root name, with only whitespace after it, and
        // yields Html5. Any further input after that '>' makes the result None.
        if (nextToken.GetTokenType() == CssTokenType.DelimToken && ((DelimiterToken)nextToken).GetCharacter() == '>') {
            tokens.SkipWhitespace();
            if (!tokens.IsAtEnd()) return None;
            return Html5;
        }
        // Otherwise the long form must follow in order: the keyword, a public string, a system
        // string, then '>' and the end of input.
        if (nextToken.GetTokenType() != CssTokenType.IdentToken || !((IdentifierNode)nextToken).GetName().Equals(StringTable.Lookup(678608458), comparison))
            return None;
        tokens.SkipWhitespace();
        if (tokens.IsAtEnd()) return None;
        IStyleToken publicToken = tokens.Read();
        if (publicToken.GetTokenType() != CssTokenType.StringToken)
            return None;
        tokens.SkipWhitespace();
        if (tokens.IsAtEnd()) return None;
        IStyleToken systemToken = tokens.Read();
        if (systemToken.GetTokenType() != CssTokenType.StringToken)
            return None;
        tokens.SkipWhitespace();
        if (tokens.IsAtEnd()) return None;
        IStyleToken closeToken = tokens.Read();
        if (closeToken.GetTokenType() != CssTokenType.DelimToken || ((DelimiterToken)closeToken).GetCharacter() != '>')
            return None;
        tokens.SkipWhitespace();
        if (!tokens.IsAtEnd()) return None;
        // A well-formed long form whose strings fit no known pair still returns None, through
        // FromIdentifiers.
        return FromIdentifiers(publicToken, systemToken);
    }

    /// <summary>
    /// Parses a label with no '&lt;', '!', leading keyword or closing '&gt;'. It expects the root
    /// name, optionally followed by the keyword and two quoted strings. A null resource gives None.
    /// </summary>
    internal static DoctypeKind ParseDoctype(NamedResource2 resource) {
        if (resource == null) return None;
        System.StringComparison comparison = System.StringComparison.OrdinalIgnoreCase;
        // Trimming here lets the first token be read without a leading SkipWhitespace.
        ValueTokenList tokens = SelectorTokenizer.Tokenize(LineEndingNormalizer.NormalizeText(resource.GetLabel().Trim()));
        IStyleToken rootToken = tokens.Read();
        if (rootToken.GetTokenType() != CssTokenType.IdentToken)
            return None;
        if (!((IdentifierNode)rootToken).GetName().Equals(StringTable.Lookup(678436422), comparison))
            return None;
        tokens.SkipWhitespace();
        // Unlike the string overload, a bare root name with nothing after it is Html5 here, with
        // no closing '>' needed.
        if (tokens.IsAtEnd()) return Html5;
        IStyleToken publicKeyword = tokens.Read();
        if (publicKeyword.GetTokenType() != CssTokenType.IdentToken || !((IdentifierNode)publicKeyword).GetName().Equals(StringTable.Lookup(678608458), comparison))
            return None;
        tokens.SkipWhitespace();
        if (tokens.IsAtEnd()) return None;
        IStyleToken publicToken = tokens.Read();
        if (publicToken.GetTokenType() != CssTokenType.StringToken)
            return None;
        tokens.SkipWhitespace();
        if (tokens.IsAtEnd()) return None;
        IStyleToken systemToken = tokens.Read();
        if (systemToken.GetTokenType() != CssTokenType.StringToken)
            return None;
        tokens.SkipWhitespace();
        // Any token after the system string makes the label invalid.
        if (!tokens.IsAtEnd()) return None;
        return FromIdentifiers(publicToken, systemToken);
    }

    /// <summary>
    /// Callers pass only tokens already checked to be StringToken. The pair is tested against each
    /// kind's PublicId and SystemId entries in kind order, ignoring case, and both halves must
    /// match.
    /// </summary>
    private static DoctypeKind FromIdentifiers(IStyleToken publicToken, IStyleToken systemToken) {
        // The comparison uses the text that Quote returns with double-quote style, not any other
        // form of the token.
        string publicId = ((QuotedStringToken)publicToken).Quote(QuoteStyle.DoubleQuote);
        string systemId = ((QuotedStringToken)systemToken).Quote(QuoteStyle.DoubleQuote);
        System.StringComparison c = System.StringComparison.OrdinalIgnoreCase;
        // For example, Html401Strict's public entry combined with another kind's system entry
        // fails this test, because both halves must match.
        if (string.Equals(publicId, StringTable.Lookup(678607010), c) && string.Equals(systemId, StringTable.Lookup(678608769), c)) return Html401Strict;
        if (string.Equals(publicId, StringTable.Lookup(678606976), c) && string.Equals(systemId, StringTable.Lookup(678608883), c)) return Html401Transitional;
        if (string.Equals(publicId, StringTable.Lookup(678607089), c) && string.Equals(systemId, StringTable.Lookup(678608686), c)) return Html401Frameset;
        if (string.Equals(publicId, StringTable.Lookup(678606894), c) && string.Equals(systemId, StringTable.Lookup(678608670), c)) return XhtmlStrict;
        if (string.Equals(publicId, StringTable.Lookup(678606853), c) && string.Equals(systemId, StringTable.Lookup(678608708), c)) return XhtmlTransitional;
        if (string.Equals(publicId, StringTable.Lookup(678606966), c) && string.Equals(systemId, StringTable.Lookup(678608516), c)) return XhtmlFrameset;
        if (string.Equals(publicId, StringTable.Lookup(678608803), c) && string.Equals(systemId, StringTable.Lookup(678608576), c)) return Xhtml11;
        return None;
    }
}
