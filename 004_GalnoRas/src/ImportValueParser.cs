/// <summary>
/// Parses the value of a '-aw-import' declaration into an ImportWhitespaceMode by reading leading
/// whitespace and then one component value. Each failure adds exactly one ParseError to errors and
/// returns null. Success adds nothing and returns the mode.
/// </summary>
internal static class ImportValueParser {
    internal static System.Nullable<ImportWhitespaceMode> ParseImportValue(CssTokenReader reader, ItemCollection3 errors) {
        // The count is used only in the message for a value that holds nothing but a semicolon.
        int whitespaceCount = reader.ConsumeWhitespace();
        if (reader.IsAtEnd()) {
            errors.Add(new ParseError(reader.Range(), "Value of '-aw-import' declaration is truncated and contains nothing"));
            return default(System.Nullable<ImportWhitespaceMode>);
        }
        ComponentValue value = reader.ReadComponentValue();
        // Content type 0 is the case the later messages call a Preserved token. A lone semicolon
        // there means the declaration had no value, as in '-aw-import: ;', and the reader is
        // advanced by one before the error is recorded.
        if ((byte)value.ReadContentType() == 0) {
            if (value.GetPreservedToken().Shape() == CssTokenType.SemicolonToken) {
                reader.Skip(1);
                errors.Add(new ParseError(value.Range(), string.Format("Value of '-aw-import' declaration is completely empty and contains {0} whitespace(s)", whitespaceCount)));
                return default(System.Nullable<ImportWhitespaceMode>);
            }
        }
        if ((byte)value.ReadContentType() != 0) {
            errors.Add(new ParseError(value.Range(), string.Format("Value of '-aw-import' declaration can contain only a Preserved token, while actually is entity of '{0}' type with value '{1}'", value.ReadContentType(), value.ToString())));
            return default(System.Nullable<ImportWhitespaceMode>);
        }
        if (value.GetPreservedToken().Shape() != CssTokenType.IdentToken) {
            errors.Add(new ParseError(value.Range(), string.Format("Value of '-aw-import' declaration can contain only a Preserved Ident-token, while actually is '{0}' token with value '{1}'", value.GetPreservedToken().Shape(), value.GetPreservedToken().ToString())));
            return default(System.Nullable<ImportWhitespaceMode>);
        }
        string identifier = ((IdentifierToken2)value.GetPreservedToken()).GetName();
        // FromString yields null for an identifier it does not recognise, and that identifier is
        // quoted in the error.
        System.Nullable<ImportWhitespaceMode> mode = ImportWhitespaceMode.FromString(identifier);
        if (!mode.HasValue) {
            errors.Add(new ParseError(value.Range(), string.Format("Ident-token has invalid value '{0}'", identifier)));
            return default(System.Nullable<ImportWhitespaceMode>);
        }
        return new System.Nullable<ImportWhitespaceMode>(mode.Value);
    }
}
