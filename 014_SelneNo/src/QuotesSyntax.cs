/// <summary>
/// Parses the value of the property identified as Quotes. Empty input is allowed, the initial value
/// is None, and one keyword maps to None. CreateExpression decides by the first token's type: 12
/// yields Inherit, 35 is looked up as a keyword, and 36 starts a run of string tokens. Every token
/// in that run must also be type 36, the strings must come in pairs, and they are collected into an
/// OptionList.
/// </summary>
internal sealed class QuotesSyntax : AbstractValueReader {
    override public string GetName() {
        return StringDecoder.DecodeString(312702574);
    }

    override public CssProperty GetKind() {
        return CssProperty.Quotes;
    }

    override public bool IsEmptyAllowed() {
        return true;
    }

    override public ValueBase CreateRoot() {
        return ValueCatalog.StandardProperties.None;
    }

    override public Registry<ValueBase> GetLookup() {
        return keywords;
    }

    override public ValueBase CreateExpression(Context2 values, ParseContext helper) {
        switch (values.GetTokenType()) {
            case 12:
                return ValueCatalog.StandardProperties.Inherit;

            case 35:
                var type = values.GetStringValue();
                var keyword = this.GetLookup().Find(type);
                // An unknown keyword raises the error built by CreateFontByName from its text.
                if (keyword == null) {
                    throw CreateFontByName(type);
                }
                return keyword;

            case 36:
                var quotes = new OptionList();
                // Every node after the first must also have type 36; the switch has already
                // checked the first node.
                while (values != null) {
                    quotes.Add(TextToken.Create(values.GetStringValue()));
                    values = values.GetNext();
                    if (values != null) {
                        if (values.GetTokenType() != 36) {
                            throw CreateFontByCode(values.GetTokenType());
                        }
                    }
                }
                // An odd count fails on the last string; for example, with three strings the third
                // has no partner.
                if (quotes.Count() % 2 == 1) {
                    throw CreateFontFromString(quotes[quotes.Count() - 1].ToDisplayString());
                }
                return quotes;
        }

        // Any other token type raises the error built from its code.
        throw CreateFontByCode(values.GetTokenType());
    }

    private static Registry<ValueBase> keywords;

    static QuotesSyntax() {
        keywords = new Registry<ValueBase>();
        keywords.Add(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.None);
    }
}
