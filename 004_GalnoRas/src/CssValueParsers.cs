/// <summary>
/// Turns component values read from a CssTokenReader into typed CSS property values. Most parsers
/// call CssRuleParser.ParseComponentValue once and switch on its kind. Inherit, initial and unset
/// map to static members of the result type, lengths and keywords are checked against the
/// property's rules, and a rejected value gives null. Kinds that no case handles break out to an
/// InvalidOperationException. The font-style and font-weight parsers read raw tokens instead, add a
/// ParseError for each rejection and require the value to end at EOF, a semicolon or !important.
/// </summary>
internal static class CssValueParsers {
    /// <summary>
    /// Concatenates the text of every component value up to a semicolon or the end of input,
    /// leaving the semicolon out. It then trims the text and passes it to CssContentValue.Parse.
    /// </summary>
    internal static CssContentValue ReadUnparsedValue(CssTokenReader reader) {
        System.Text.StringBuilder builder = StringBuilderPool2.Rent();
        while (!reader.IsAtEnd()) {
            ComponentValue value = reader.ConsumeNext();
            if (value.ReadContentType() == ComponentValueType.PreservedToken) {
                if (value.GetPreservedToken().Shape() == CssTokenType.SemicolonToken) {
                    // Moves back over the semicolon so it stays unread and the caller can still
                    // see where the declaration ends.
                    reader.StepBack(1);
                    break;
                }
            }
            builder.Append(value.ToString());
        }
        // The builder goes back to the pool through Return, and the text Return gives back is
        // trimmed before parsing.
        return CssContentValue.Parse(StringBuilderPool2.Return(builder).Trim());
    }
    /// <summary>
    /// Returns null rather than an error in three cases: a missing value, any keyword other than
    /// the three global ones, or a unitless non-zero number.
    /// </summary>
    internal static System.Nullable<CssTextIndent> TryParseTextIndent(CssTokenReader reader) {
        CssValue4 value = CssRuleParser.ParseComponentValue(reader);
        if (value == null) {
            return default(System.Nullable<CssTextIndent>);
        }
        switch (value.GetKind()) {
        default:
            break;
        case CssValue4.ValueKind.Inherit:
            return new System.Nullable<CssTextIndent>(CssTextIndent.Inherit);
        case CssValue4.ValueKind.Initial:
            return new System.Nullable<CssTextIndent>(CssTextIndent.Initial);
        case CssValue4.ValueKind.Unset:
            return new System.Nullable<CssTextIndent>(CssTextIndent.Unset);
        case CssValue4.ValueKind.Keyword:
            return default(System.Nullable<CssTextIndent>);
        case CssValue4.ValueKind.Length:
            // An empty length maps to CssTextIndent.Length itself and is not built through
            // FromLength.
            if (value.GetLength().IsEmpty()) {
                return new System.Nullable<CssTextIndent>(CssTextIndent.Length);
            }
            // A bare number is accepted only when it is zero. "0" goes through FromLength, while
            // "5" yields null. Any length with a unit passes straight through.
            if (value.GetLength().GetUnit() == CssLength2.Unit.None) {
                if (!value.GetLength().IsZero()) {
                    return default(System.Nullable<CssTextIndent>);
                }
            }
            return new System.Nullable<CssTextIndent>(CssTextIndent.FromLength(value.GetLength()));
        }
        throw new System.InvalidOperationException(string.Format("Internal error - Unknown value '{0}' ('{1}') of the 'SimpleValueContainer.ContentType' enumeration in the method '{2}'", value.GetKind(), (int)value.GetKind(), "TryParseTextIndent"));
    }
    /// <summary>
    /// On failure this parser both adds a ParseError spanning the reader's current value and
    /// returns null. Callers must check for null and read the errors collection.
    /// </summary>
    internal static CssPropertyValue<FontSize2> TryParseFontSize(CssTokenReader reader, ItemCollection3 errors) {
        CssValue4 value = CssRuleParser.ParseComponentValue(reader);
        if (value == null) {
            errors.Add(new ParseError(reader.CurrentValue().Range(), string.Format("Value of the 'font-size' CSS property '{0}' is unsupported or invalid", reader.CurrentValue().ToString())));
            return null;
        }
        CssValue4.ValueKind kind = value.GetKind();
        switch (kind) {
        default:
            break;
        case CssValue4.ValueKind.Length:
            // Unitless numbers are rejected. For example, "12" adds an error and returns null,
            // while "12px" becomes a non-important property value.
            if (value.GetLength().GetUnit() == CssLength2.Unit.None) {
                errors.Add(new ParseError(reader.CurrentValue().Range(), string.Format("Value of the 'font-size' CSS property is a unitless number '{0}', which is prohibited", value.GetLength().ToString())));
                return null;
            }
            return new CssPropertyValue<FontSize2>(FontSize2.FromLength(value.GetLength()), false);
        case CssValue4.ValueKind.Inherit:
            return CssPropertyValue<FontSize2>.InheritValue;
        case CssValue4.ValueKind.Initial:
            return CssPropertyValue<FontSize2>.InitialValue;
        case CssValue4.ValueKind.Unset:
            return CssPropertyValue<FontSize2>.UnsetValue;
        // Keywords go to FontSize2.TryParse, and any keyword it refuses is reported as an error.
        case CssValue4.ValueKind.Keyword:
            {
                FontSize2 fontSize;
                if (!FontSize2.TryParse(value.GetKeyword(), out fontSize)) {
                    errors.Add(new ParseError(reader.CurrentValue().Range(), string.Format("Cannot parse a keyword '{0}' as a valid value of the 'font-size' CSS property", value.GetKeyword())));
                    return null;
                }
                return new CssPropertyValue<FontSize2>(fontSize, false);
            }
        }
        throw new System.InvalidOperationException(string.Format("Internal error - Unknown value '{0}' ('{1}') of the 'SimpleValueContainer.ContentType' enumeration in the method '{2}'", value.GetKind(), (int)value.GetKind(), "TryParseFontSize"));
    }
    /// <summary>
    /// Unitless numbers and percentages both yield null, so "2px" is accepted while "2" and "10%"
    /// are not. The keyword normal is recognized in any letter case, and every other keyword yields
    /// null.
    /// </summary>
    internal static System.Nullable<LetterSpacing> TryParseLetterSpacing(CssTokenReader reader) {
        CssValue4 value = CssRuleParser.ParseComponentValue(reader);
        if (value == null) {
            return default(System.Nullable<LetterSpacing>);
        }
        CssValue4.ValueKind kind = value.GetKind();
        switch (kind) {
        default:
            break;
        case CssValue4.ValueKind.Inherit:
            return new System.Nullable<LetterSpacing>(LetterSpacing.Inherit);
        case CssValue4.ValueKind.Initial:
            return new System.Nullable<LetterSpacing>(LetterSpacing.Initial);
        case CssValue4.ValueKind.Unset:
            return new System.Nullable<LetterSpacing>(LetterSpacing.Unset);
        case CssValue4.ValueKind.Length:
            CssLength2 length = value.GetLength();
            if (length.GetUnit() == CssLength2.Unit.None || length.GetUnit() == CssLength2.Unit.Percent) {
                return default(System.Nullable<LetterSpacing>);
            }
            return new System.Nullable<LetterSpacing>(LetterSpacing.FromLength(length));
        case CssValue4.ValueKind.Keyword:
            if ("normal".Equals(value.GetKeyword(), System.StringComparison.OrdinalIgnoreCase)) {
                return new System.Nullable<LetterSpacing>(LetterSpacing.Normal);
            }
            return default(System.Nullable<LetterSpacing>);
        }
        throw new System.InvalidOperationException(string.Format("Internal error - Unknown value '{0}' ('{1}') of the 'SimpleValueContainer.ContentType' enumeration in the method '{2}'", value.GetKind(), (int)value.GetKind(), "TryParseLetterSpacing"));
    }
    /// <summary>
    /// Unitless numbers are allowed here, but empty and negative lengths are not. For example,
    /// "1.5" and "20px" pass, while "-1px" yields null.
    /// </summary>
    internal static System.Nullable<LineHeight> TryParseLineHeight(CssTokenReader reader) {
        CssValue4 value = CssRuleParser.ParseComponentValue(reader);
        if (value == null) {
            return default(System.Nullable<LineHeight>);
        }
        switch (value.GetKind()) {
        default:
            break;
        case CssValue4.ValueKind.Length:
            if (value.GetLength().IsEmpty() || value.GetLength().IsNegative()) {
                return default(System.Nullable<LineHeight>);
            }
            return new System.Nullable<LineHeight>(LineHeight.FromLength(value.GetLength()));
        case CssValue4.ValueKind.Inherit:
            return new System.Nullable<LineHeight>(LineHeight.Inherit);
        case CssValue4.ValueKind.Initial:
            return new System.Nullable<LineHeight>(LineHeight.Initial);
        case CssValue4.ValueKind.Unset:
            return new System.Nullable<LineHeight>(LineHeight.Unset);
        case CssValue4.ValueKind.Keyword:
            // The keyword is compared, ignoring case, with the text returned by
            // LineHeight.Normal.Revision() rather than with a literal.
            if (value.GetKeyword().Equals(LineHeight.Normal.Revision(), System.StringComparison.OrdinalIgnoreCase)) {
                return new System.Nullable<LineHeight>(LineHeight.Normal);
            }
            return default(System.Nullable<LineHeight>);
        }
        throw new System.InvalidOperationException(string.Format("Internal error - Unknown value '{0}' ('{1}') of the 'SimpleValueContainer.ContentType' enumeration in the method '{2}'", value.GetKind(), (int)value.GetKind(), "TryParseLineHeight"));
    }
    /// <summary>
    /// Unitless numbers yield null, but percentages pass through to FromLength, unlike in
    /// TryParseLetterSpacing. The keyword normal is recognized in any letter case.
    /// </summary>
    internal static System.Nullable<WordSpacingValue> TryParseWordSpacing(CssTokenReader reader) {
        CssValue4 value = CssRuleParser.ParseComponentValue(reader);
        if (value == null) {
            return default(System.Nullable<WordSpacingValue>);
        }
        CssValue4.ValueKind kind = value.GetKind();
        switch (kind) {
        default:
            break;
        case CssValue4.ValueKind.Inherit:
            return new System.Nullable<WordSpacingValue>(WordSpacingValue.Inherit);
        case CssValue4.ValueKind.Initial:
            return new System.Nullable<WordSpacingValue>(WordSpacingValue.Initial);
        case CssValue4.ValueKind.Unset:
            return new System.Nullable<WordSpacingValue>(WordSpacingValue.Unset);
        case CssValue4.ValueKind.Length:
            CssLength2 length = value.GetLength();
            if (length.GetUnit() == CssLength2.Unit.None) {
                return default(System.Nullable<WordSpacingValue>);
            }
            return new System.Nullable<WordSpacingValue>(WordSpacingValue.FromLength(length));
        case CssValue4.ValueKind.Keyword:
            if ("normal".Equals(value.GetKeyword(), System.StringComparison.OrdinalIgnoreCase)) {
                return new System.Nullable<WordSpacingValue>(WordSpacingValue.Normal);
            }
            return default(System.Nullable<WordSpacingValue>);
        }
        throw new System.InvalidOperationException(string.Format("Internal error - Unknown value '{0}' ('{1}') of the 'SimpleValueContainer.ContentType' enumeration in the method '{2}'", value.GetKind(), (int)value.GetKind(), "TryParseWordSpacing"));
    }
    /// <summary>
    /// Parses a struct's global and own keywords through reflection. TStructDecl needs public
    /// static Inherit, Initial and Unset fields, plus a public static method named by methodName
    /// that takes the keyword string. A missing member throws InvalidOperationException only when
    /// its branch is reached, not up front.
    /// </summary>
    internal static System.Nullable<TStructDecl> TryParsePrimitiveKeyword<TStructDecl>(CssTokenReader inputSource, string methodName, bool suppressErrors) where TStructDecl : struct, IVersionedItem {
        // The method name is checked before the reader, so a call where both arguments are invalid
        // reports methodName.
        if (string.IsNullOrEmpty(methodName)) {
            throw new System.ArgumentException("Method name cannot be NULL or empty", "methodName");
        }
        if (inputSource == null) {
            throw new System.ArgumentNullException("inputSource");
        }
        // Lookups below search the runtime type of a default instance.
        System.Type type = System.Activator.CreateInstance<TStructDecl>().GetType();
        if (type.IsClass) {
            throw new System.ArgumentException("'TryParsePrimitiveKeywordForStruct' method accepts only structs");
        }
        // An exhausted reader yields null before ParseComponentValue is called.
        if (inputSource.IsAtEnd()) {
            return default(System.Nullable<TStructDecl>);
        }
        CssValue4 value = CssRuleParser.ParseComponentValue(inputSource);
        if (value == null) {
            return default(System.Nullable<TStructDecl>);
        }
        switch (value.GetKind()) {
        default:
            break;
        case CssValue4.ValueKind.Inherit:
            System.Reflection.FieldInfo inheritField = type.GetField("Inherit", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
            if (inheritField == null) {
                throw new System.InvalidOperationException(string.Format("Internal error - '{0}' field is NULL for the '{1}' type", "Inherit", type.FullName));
            }
            // GetValue(null) reads the static field. The cast needs that value to be a
            // TStructDecl, otherwise it throws InvalidCastException.
            return new System.Nullable<TStructDecl>((TStructDecl)inheritField.GetValue(null));
        case CssValue4.ValueKind.Initial:
            System.Reflection.FieldInfo initialField = type.GetField("Initial", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
            if (initialField == null) {
                throw new System.InvalidOperationException(string.Format("Internal error - '{0}' field is NULL for the '{1}' type", "Initial", type.FullName));
            }
            return new System.Nullable<TStructDecl>((TStructDecl)initialField.GetValue(null));
        case CssValue4.ValueKind.Unset:
            System.Reflection.FieldInfo unsetField = type.GetField("Unset", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
            if (unsetField == null) {
                throw new System.InvalidOperationException(string.Format("Internal error - '{0}' field is NULL for the '{1}' type", "Unset", type.FullName));
            }
            return new System.Nullable<TStructDecl>((TStructDecl)unsetField.GetValue(null));
        // This parser never accepts lengths, so they yield null.
        case CssValue4.ValueKind.Length:
            return default(System.Nullable<TStructDecl>);
        case CssValue4.ValueKind.Keyword:
            // GetMethod matches by name only. If the type declares several public static overloads
            // with this name, it throws AmbiguousMatchException instead of returning null.
            System.Reflection.MethodInfo method = type.GetMethod(methodName, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
            if (method == null) {
                throw new System.InvalidOperationException(string.Format("Internal error - GetMethod returned NULL MethodInfo value for the specified '{0}' method name", methodName));
            }
            object parsed;
            // With suppressErrors set, any exception from the invoked method becomes a null
            // result; reflection wraps such exceptions in TargetInvocationException. Without
            // suppressErrors, the exception reaches the caller.
            if (suppressErrors) {
                try {
                    parsed = method.Invoke(null, new object[]{value.GetKeyword()});
                } catch {
                    return default(System.Nullable<TStructDecl>);
                }
            } else {
                parsed = method.Invoke(null, new object[]{value.GetKeyword()});
            }
            // A null return from the keyword method gives a null result. A non-null return must be
            // a boxed TStructDecl for the cast below to succeed.
            if (parsed == null) {
                return default(System.Nullable<TStructDecl>);
            }
            return new System.Nullable<TStructDecl>((TStructDecl)parsed);
        }
        throw new System.InvalidOperationException(string.Format("Internal error - Unknown value '{0}' ('{1}') of the 'SimpleValueContainer.ContentType' enumeration in the method '{2}'", value.GetKind(), (int)value.GetKind(), "TryParsePrimitiveKeyword"));
    }
    /// <summary>
    /// Accepts only unitless integers, the three global keywords, and the keyword equal, ignoring
    /// case, to ZIndexValue.Auto.Revision(). Everything else yields null.
    /// </summary>
    internal static System.Nullable<ZIndexValue> TryParseZIndex(CssTokenReader reader) {
        CssValue4 value = CssRuleParser.ParseComponentValue(reader);
        if (value == null) {
            return default(System.Nullable<ZIndexValue>);
        }
        switch (value.GetKind()) {
        default:
            break;
        case CssValue4.ValueKind.Inherit:
            return new System.Nullable<ZIndexValue>(ZIndexValue.Inherit);
        case CssValue4.ValueKind.Initial:
            return new System.Nullable<ZIndexValue>(ZIndexValue.Initial);
        case CssValue4.ValueKind.Unset:
            return new System.Nullable<ZIndexValue>(ZIndexValue.Unset);
        case CssValue4.ValueKind.Length:
            // "3" gives FromNumber(3), while "3.5" (fractional) and "3px" (has a unit) yield null.
            // The fraction check runs before the int cast, so no fractional part is silently
            // dropped.
            if (value.GetLength().GetUnit() != CssLength2.Unit.None || value.GetLength().IsFractional()) {
                return default(System.Nullable<ZIndexValue>);
            }
            return new System.Nullable<ZIndexValue>(ZIndexValue.FromNumber((int)value.GetLength().GetValue()));
        case CssValue4.ValueKind.Keyword:
            if (value.GetKeyword().Equals(ZIndexValue.Auto.Revision(), System.StringComparison.OrdinalIgnoreCase)) {
                return new System.Nullable<ZIndexValue>(ZIndexValue.Auto);
            }
            return default(System.Nullable<ZIndexValue>);
        }
        throw new System.InvalidOperationException(string.Format("Internal error - Unknown value '{0}' ('{1}') of the 'SimpleValueContainer.ContentType' enumeration in the method '{2}'", value.GetKind(), (int)value.GetKind(), "TryParseZIndex"));
    }
    /// <summary>
    /// Reads a single identifier token directly instead of calling ParseComponentValue. This lets
    /// it report the exact reason a value failed, and it also accepts revert and revert-layer as
    /// global keywords. Each failure adds a ParseError and returns null.
    /// </summary>
    internal static CssPropertyValue<FontStyle2> TryParseFontStyle(CssTokenReader reader, ItemCollection3 errors) {
        ComponentValue value;
        CssPropertyValue<FontStyle2> result;
        string keyword;
        System.StringComparison comparison;
        // The whitespace count is used only in the truncation message.
        int whitespaceCount = reader.ConsumeWhitespace();
        if (reader.IsAtEnd()) {
            errors.Add(new ParseError(reader.CurrentValue().Range(), string.Format("There is no value for the 'font-style' CSS declaration - markup is truncated after '{0}' whitespace(s)", whitespaceCount)));
            return null;
        }
        value = reader.ConsumeNext();
        if (value.ReadContentType() == ComponentValueType.PreservedToken) {
            if (value.GetPreservedToken().Shape() == CssTokenType.SemicolonToken) {
                // The semicolon is put back so the caller still sees the end of the declaration,
                // even though this value is rejected as empty.
                reader.StepBack(1);
                errors.Add(new ParseError(value.Range(), "Value of 'font-style' CSS declaration is completely empty"));
                return null;
            }
        }
        // Non-token component values are rejected here, before the cast to IdentifierToken2 below,
        // which needs an identifier token.
        if (value.ReadContentType() != ComponentValueType.PreservedToken) {
            errors.Add(new ParseError(value.Range(), string.Format("Only Preserved tokens are expecting in the value of 'font-style' declaration, while actually is entity '{0}' with value '{1}'", EnumExtensions.GetDescription(value.ReadContentType()), value.ToString())));
            return null;
        }
        if (value.GetPreservedToken().Shape() != CssTokenType.IdentToken) {
            errors.Add(new ParseError(value.Range(), string.Format("Only Ident token is expecting in the value of 'font-style' declaration, while actually is '{0}' token with value '{1}'", value.GetPreservedToken().Shape(), value.GetPreservedToken().ToString())));
            return null;
        }
        keyword = ((IdentifierToken2)value.GetPreservedToken()).GetName();
        result = null;
        FontStyle2 fontStyle;
        // FontStyle2.TryParse runs first. Only when it fails is the identifier compared, ignoring
        // case, with the five global keywords.
        if (!FontStyle2.TryParse(keyword, out fontStyle)) {
            comparison = System.StringComparison.OrdinalIgnoreCase;
            if (string.Equals("inherit", keyword, comparison)) {
                result = CssPropertyValue<FontStyle2>.InheritValue;
            } else if (string.Equals("initial", keyword, comparison)) {
                result = CssPropertyValue<FontStyle2>.InitialValue;
            } else if (string.Equals("revert", keyword, comparison)) {
                result = CssPropertyValue<FontStyle2>.RevertValue;
            } else if (string.Equals("revert-layer", keyword, comparison)) {
                result = CssPropertyValue<FontStyle2>.RevertLayerValue;
            } else if (string.Equals("unset", keyword, comparison)) {
                result = CssPropertyValue<FontStyle2>.UnsetValue;
            } else {
                errors.Add(new ParseError(value.Range(), string.Format("Value of 'font-style' CSS declaration is an Ident token with keyword '{0}', which cannot be recognized as a valid and also is not a Global value", keyword)));
                return null;
            }
            // A global keyword goes through the same terminator check as a normal keyword. With
            // !important, IsImportant(true) is called on the returned global value.
            reader.ConsumeWhitespace();
            GalnoRas.Viewer.HtmlCss.Css.Parsing.Stopper stopper = reader.PeekStopper();
            switch (stopper) {
            case GalnoRas.Viewer.HtmlCss.Css.Parsing.Stopper.Eof:
            case GalnoRas.Viewer.HtmlCss.Css.Parsing.Stopper.Semicolon:
                return result;
            case GalnoRas.Viewer.HtmlCss.Css.Parsing.Stopper.Important:
                result.IsImportant(true);
                return result;
            case GalnoRas.Viewer.HtmlCss.Css.Parsing.Stopper.None:
            default:
                errors.Add(new ParseError(reader.NextToken().Range(), string.Format("'font-style' CSS declaration has a valid Global value '{0}', but it is followed by invalid Component value '{1}' with value '{2}', while only the '!important' flag, semicolon or EOF are allowed", result.GlobalKeyword().ToString(), reader.NextToken().ReadContentType(), reader.NextToken().ToString())));
                return null;
            }
        }
        // For a recognized keyword, the next stopper decides the result. A semicolon or EOF gives
        // a non-important value and !important an important one. A further word, as in a keyword
        // followed by a second identifier, adds an error at the next token and returns null.
        reader.ConsumeWhitespace();
        switch (reader.PeekStopper()) {
        case GalnoRas.Viewer.HtmlCss.Css.Parsing.Stopper.Eof:
        case GalnoRas.Viewer.HtmlCss.Css.Parsing.Stopper.Semicolon:
            result = new CssPropertyValue<FontStyle2>(fontStyle, false);
            return result;
        case GalnoRas.Viewer.HtmlCss.Css.Parsing.Stopper.Important:
            result = new CssPropertyValue<FontStyle2>(fontStyle, true);
            return result;
        case GalnoRas.Viewer.HtmlCss.Css.Parsing.Stopper.None:
        default:
            errors.Add(new ParseError(reader.NextToken().Range(), string.Format("'font-style' CSS declaration has a valid property '{0}', but it is followed by invalid Component value '{1}' with value '{2}', while only the '!important' flag, semicolon or EOF are allowed", fontStyle.Status(), reader.NextToken().ReadContentType(), reader.NextToken().ToString())));
            return null;
        }
    }
    /// <summary>
    /// Follows the same token-level scheme as TryParseFontStyle, with an extra branch for number
    /// tokens. Any other preserved token kind falls through to the final error.
    /// </summary>
    internal static CssPropertyValue<FontWeight3> TryParseFontWeight(CssTokenReader reader, ItemCollection3 errors) {
        ComponentValue value;
        CssPropertyValue<FontWeight3> result;
        string keyword;
        System.StringComparison comparison;
        FontWeight3 numericWeight;
        int whitespaceCount = reader.ConsumeWhitespace();
        if (reader.IsAtEnd()) {
            errors.Add(new ParseError(reader.CurrentValue().Range(), string.Format("There is no value for the 'font-weight' CSS declaration - markup is truncated after '{0}' whitespace(s)", whitespaceCount)));
            return null;
        }
        value = reader.ConsumeNext();
        if (value.ReadContentType() == ComponentValueType.PreservedToken) {
            if (value.GetPreservedToken().Shape() == CssTokenType.SemicolonToken) {
                reader.StepBack(1);
                errors.Add(new ParseError(value.Range(), "Value of 'font-weight' CSS declaration is completely empty"));
                return null;
            }
        }
        if (value.ReadContentType() != ComponentValueType.PreservedToken) {
            errors.Add(new ParseError(value.Range(), string.Format("Only Preserved tokens are expecting in the value of 'font-weight' declaration, while actually is entity '{0}' with value '{1}'", EnumExtensions.GetDescription(value.ReadContentType()), value.ToString())));
            return null;
        }
        FontWeight3 fontWeight;
        GalnoRas.Viewer.HtmlCss.Css.Parsing.Stopper globalStopper, keywordStopper;
        if (value.GetPreservedToken().Shape() == CssTokenType.IdentToken) {
            keyword = ((IdentifierToken2)value.GetPreservedToken()).GetName();
            result = null;
            // As for font-style, weight keywords are tried before the global keywords, which are
            // matched ignoring case.
            if (!FontWeight3.TryParse(keyword, out fontWeight)) {
                comparison = System.StringComparison.OrdinalIgnoreCase;
                if (string.Equals("inherit", keyword, comparison)) {
                    result = CssPropertyValue<FontWeight3>.InheritValue;
                } else if (string.Equals("initial", keyword, comparison)) {
                    result = CssPropertyValue<FontWeight3>.InitialValue;
                } else if (string.Equals("revert", keyword, comparison)) {
                    result = CssPropertyValue<FontWeight3>.RevertValue;
                } else if (string.Equals("revert-layer", keyword, comparison)) {
                    result = CssPropertyValue<FontWeight3>.RevertLayerValue;
                } else if (string.Equals("unset", keyword, comparison)) {
                    result = CssPropertyValue<FontWeight3>.UnsetValue;
                } else {
                    errors.Add(new ParseError(value.Range(), string.Format("Value of 'font-weight' CSS declaration is an Ident token with keyword '{0}', which cannot be recognized as a valid and also is not a Global value", keyword)));
                    return null;
                }
                reader.ConsumeWhitespace();
                globalStopper = reader.PeekStopper();
                switch (globalStopper) {
                case GalnoRas.Viewer.HtmlCss.Css.Parsing.Stopper.Eof:
                case GalnoRas.Viewer.HtmlCss.Css.Parsing.Stopper.Semicolon:
                    return result;
                case GalnoRas.Viewer.HtmlCss.Css.Parsing.Stopper.Important:
                    result.IsImportant(true);
                    return result;
                case GalnoRas.Viewer.HtmlCss.Css.Parsing.Stopper.None:
                default:
                    errors.Add(new ParseError(reader.NextToken().Range(), string.Format("'font-weight' CSS declaration has a valid Global value '{0}', but it is followed by invalid Component value '{1}' with value '{2}', while only the '!important' flag, semicolon or EOF are allowed", result.GlobalKeyword().ToString(), reader.NextToken().ReadContentType(), reader.NextToken().ToString())));
                    return null;
                }
            }
            reader.ConsumeWhitespace();
            keywordStopper = reader.PeekStopper();
            switch (keywordStopper) {
            case GalnoRas.Viewer.HtmlCss.Css.Parsing.Stopper.Eof:
            case GalnoRas.Viewer.HtmlCss.Css.Parsing.Stopper.Semicolon:
                result = new CssPropertyValue<FontWeight3>(fontWeight, false);
                return result;
            case GalnoRas.Viewer.HtmlCss.Css.Parsing.Stopper.Important:
                result = new CssPropertyValue<FontWeight3>(fontWeight, true);
                return result;
            case GalnoRas.Viewer.HtmlCss.Css.Parsing.Stopper.None:
            default:
                errors.Add(new ParseError(reader.NextToken().Range(), string.Format("'font-weight' CSS declaration has a valid property '{0}', but it is followed by invalid Component value '{1}' with value '{2}', while only the '!important' flag, semicolon or EOF are allowed", fontWeight.Status(), reader.NextToken().ReadContentType(), reader.NextToken().ToString())));
                return null;
            }
        }
        GalnoRas.Viewer.HtmlCss.Css.Parsing.Stopper numberStopper;
        // A number must be an unsigned integer from 1 to 1000. "400" and "1000" pass, while
        // "+400", "-400", "400.5", "0" and "1001" are each rejected with their own error.
        if (value.GetPreservedToken().Shape() == CssTokenType.NumberToken) {
            NumericValue2 number = ((NumericTokenNode)value.GetPreservedToken()).Value();
            if (number.GetSign() == NumericValue2.SignKind.Plus || number.GetSign() == NumericValue2.SignKind.Minus) {
                errors.Add(new ParseError(value.GetPreservedToken().Range(), string.Format("'font-weight' CSS declaration has a numeric value '{0}', but it is invalid, because no leading signs are allowed, while actually it has a '{1}' sign", number.ToString(), number.GetSign().ToString())));
                return null;
            }
            if (number.GetKind() == NumericValue2.NumericKind.Float) {
                errors.Add(new ParseError(value.GetPreservedToken().Range(), string.Format("'font-weight' CSS declaration has a numeric value '{0}', but it is invalid, because only integer numbers are allowed, while this is a float", number.ToString())));
                return null;
            }
            if (number.GetIntValue() < 1 || number.GetIntValue() > 1000) {
                errors.Add(new ParseError(value.GetPreservedToken().Range(), string.Format("'font-weight' CSS declaration has an integer numeric value '{0}', but it is invalid, because integer value must be within a [1..1000] range", number.ToString())));
                return null;
            }
            // The range check above keeps the ushort cast from wrapping.
            numericWeight = FontWeight3.FromNumber((ushort)number.GetIntValue());
            reader.ConsumeWhitespace();
            numberStopper = reader.PeekStopper();
            // Same terminator rule as for keywords: EOF or a semicolon gives a non-important
            // value, and !important gives an important one.
            switch (numberStopper) {
            case GalnoRas.Viewer.HtmlCss.Css.Parsing.Stopper.Eof:
            case GalnoRas.Viewer.HtmlCss.Css.Parsing.Stopper.Semicolon:
                return new CssPropertyValue<FontWeight3>(numericWeight, false);
            case GalnoRas.Viewer.HtmlCss.Css.Parsing.Stopper.Important:
                return new CssPropertyValue<FontWeight3>(numericWeight, true);
            case GalnoRas.Viewer.HtmlCss.Css.Parsing.Stopper.None:
            default:
                errors.Add(new ParseError(reader.NextToken().Range(), string.Format("'font-weight' CSS declaration has a valid numeric integer value '{0}', but it is followed by invalid Component value '{1}' with value '{2}', while only the '!important' flag, semicolon or EOF are allowed", numericWeight.Status(), reader.NextToken().ReadContentType(), reader.NextToken().ToString())));
                return null;
            }
        }
        // Reached for preserved tokens that are neither identifiers nor numbers.
        errors.Add(new ParseError(value.Range(), string.Format("Only Ident or Number token is expecting in the value of 'font-weight' CSS declaration, while actually is '{0}' token with value '{1}'", value.GetPreservedToken().Shape(), value.GetPreservedToken().ToString())));
        return null;
    }
    /// <summary>
    /// Collects the raw value text of a declaration named propertyName, up to the end of the
    /// declaration or an important flag. Returns null when that text is empty or whitespace only.
    /// </summary>
    internal static CssDeclaration ParseDeclaration(CssTokenReader reader, string propertyName) {
        bool important = false;
        System.Text.StringBuilder builder = StringBuilderPool2.Rent();
        while (!reader.IsAtEnd()) {
            // The terminator is skipped so the reader sits after this declaration when the method
            // returns.
            if (reader.IsEndOfDeclaration()) {
                reader.Skip(1);
                break;
            }
            ComponentValue value = reader.ConsumeNext();
            if (value.ReadContentType() == ComponentValueType.PreservedToken) {
                // A '!' delimiter counts as the flag only when the next value, peeked without
                // consuming it, is the identifier important in any letter case. A lone '!' is
                // appended as ordinary value text.
                if (value.GetPreservedToken().Shape() == CssTokenType.DelimToken && ((DelimToken)value.GetPreservedToken()).GetValue() == '!' && reader.PeekAhead(1).ReadContentType() == ComponentValueType.PreservedToken && reader.PeekAhead(1).GetPreservedToken().Shape() == CssTokenType.IdentToken && ((IdentifierToken2)reader.PeekAhead(1).GetPreservedToken()).GetName().Equals("important", System.StringComparison.OrdinalIgnoreCase)) {
                    important = true;
                    // Tries to consume a semicolon, then stops without appending the '!'. For
                    // example, "red !important" gives the value "red" after trimming and marks it
                    // important.
                    reader.TryConsumeToken(CssTokenType.SemicolonToken, true);
                    break;
                }
            }
            builder.Append(value.ToString());
        }
        // Whitespace-only text yields null rather than a declaration with a blank value.
        if (!StringBuilderUtils2.IsNullOrWhiteSpace(builder)) {
            CssDeclaration declaration = new CssDeclaration(propertyName, StringBuilderPool2.Return(builder).Trim());
            declaration.SetImportant(important);
            return declaration;
        }
        return null;
    }
}
