using System;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using GalnoRas.Editor.HtmlCss.Css.Properties;

/// <summary>
/// The <see cref="CssValueParser2"/> class represents a family of 
/// static methods, which can parse a CSS token stream, which forms 
/// a CSS property value. The parser manipulates a token stream 
/// represented by a <see cref="CssValueParser3"/> instance.
/// 
/// Generally, the parser is looking for defined CSS constructions, 
/// but some of them can be tolerated.
/// </summary>
internal static class CssValueParser2
{
    #region PUBLIC METHODS

    /// <summary>
    /// Reads the CSS token stream up to a semicolon as a raw content value.
    /// </summary>
    /// <param name="inputSource">An input token source wrapping some 
    /// collection of tokens.</param>
    /// <returns>A content value parsed from the read text.</returns>
    internal static ContentValue ReadRawValue(CssValueParser3 inputSource)
    {
        // Tokens are appended in their string form until a semicolon or the end of input. The
        // pooled builder goes back through StringBuilderPool.Dispose, which also yields the
        // collected text.
        var sbIdentifier = StringBuilderPool.Spawn();

        while (!inputSource.IsAtEnd())
        {
            var token = inputSource.Next();
            // Only a preserved semicolon token stops reading. Any other token is appended to the
            // value as text.
            if (token.GetKind() == GenericToken.PreservedToken && token.GetToken().ValueKind() == CssTokenKind.SemicolonToken)
            {
                // Leave the semicolon in the input source
                inputSource.Rewind(1);
                break;
            }

            sbIdentifier.Append(token.ToString());
        }

        // Whitespace at either end of the joined text is trimmed before it is parsed.
        return ContentValue.Parse(StringBuilderPool.Dispose(sbIdentifier).Trim());
    }

    /// <summary>
    /// Parses an input token source forming a CSS text indent property.
    /// </summary>
    /// <param name="inputSource">Input token source.</param>
    /// <returns>A newly created <see cref="TextIndentValue"/> instance or NULL is an error occurred.</returns>
    internal static TextIndentValue? TryParseTextIndent(CssValueParser3 inputSource)
    {
        // ParseSimpleValue gives null when the tokens do not form one simple value. That null is
        // passed on as a failed parse, not an error.
        var valueContainer = CssStylesheetParser.ParseSimpleValue(inputSource);

        if (valueContainer == null)
        {
            // Sorry, failed to parse/convert the value token
            return null;
        }

        switch (valueContainer.GetContentKind())
        {
            case CssValue5.ContentKind.Inherit:
                return TextIndentValue.Inherit;

            case CssValue5.ContentKind.Initial:
                return TextIndentValue.Initial;

            case CssValue5.ContentKind.Unset:
                return TextIndentValue.Unset;

            case CssValue5.ContentKind.Length:

                var length = valueContainer.GetLength();

                // A bare 0 is the only unitless number accepted, and it maps to the shared Zero
                // instance.
                if (length.IsUnitlessZero)
                {
                    return TextIndentValue.Zero;
                }

                // For example, "5" is rejected here, while "5px" and "0" are accepted above or
                // below.
                if (length.UnitType == Length.Unit.None && !length.IsZero)
                {
                    // Unitless values other than zero are not allowed
                    return null;
                }

                var indent = TextIndentValue.FromLength(length);
                return indent;

            // text-indent takes no keywords of its own. Only the three global keywords handled
            // above pass.
            case CssValue5.ContentKind.Keyword:
                return null;

            // Every ContentKind is handled above. Reaching this point means the enumeration has a
            // member this method does not know, so it throws rather than returning null.
            default:
                throw new InvalidOperationException($"Internal error - Unknown value '{valueContainer.GetContentKind()}' ('{(int)valueContainer.GetContentKind()}') of the 'SimpleValueContainer.ContentType' enumeration in the method '{nameof(TryParseTextIndent)}'");
        }
    }

    /// <summary>
    /// Parses an input token source forming a CSS <see cref="FontSize"/> property.
    /// </summary>
    /// <param name="inputSource">Input token source.</param>
    /// <returns>A newly created <see cref="FontSizeDeclaration"/> instance or NULL is an error occurred.</returns>
    internal static FontSizeDeclaration? TryParseFontSize(CssValueParser3 inputSource)
    {
        var valueContainer = CssStylesheetParser.ParseSimpleValue(inputSource);

        if (valueContainer == null)
        {
            // Sorry, failed to parse/convert the value token
            return null;
        }

        switch (valueContainer.GetContentKind())
        {
            case CssValue5.ContentKind.Length:

                var length = valueContainer.GetLength();

                // A font size needs a unit; unlike text-indent, even a bare 0 fails. Percentages
                // pass, so "12" fails while "12px" and "120%" are accepted.
                if (length.UnitType == Length.Unit.None)
                {
                    return null;
                }

                var fontSize = FontSizeDeclaration.FromSize(FontSize.FromLength(length));
                return fontSize;

            case CssValue5.ContentKind.Inherit:
                return FontSizeDeclaration.Inherit;

            case CssValue5.ContentKind.Initial:
                return FontSizeDeclaration.Initial;

            case CssValue5.ContentKind.Unset:
                return FontSizeDeclaration.Unset;

            case CssValue5.ContentKind.Keyword:
                // FontSizeDeclaration.TryFromKeyword decides which words are valid. Its null
                // result passes straight through as a failed parse.
                return FontSizeDeclaration.TryFromKeyword(valueContainer.GetKeyword());

            default:
                throw new InvalidOperationException($"Internal error - Unknown value '{valueContainer.GetContentKind()}' ('{(int)valueContainer.GetContentKind()}') of the 'SimpleValueContainer.ContentType' enumeration in the method '{nameof(TryParseFontSize)}'");
        }
    }

    /// <summary>
    /// Parses an input token source forming a CSS <see cref="LetterSpacing2"/> property.
    /// </summary>
    /// <param name="inputSource">Input token source.</param>
    /// <returns>A newly created <see cref="LetterSpacing2"/> instance or NULL is an error occurred.</returns>
    internal static LetterSpacing2? TryParseLetterSpacing(CssValueParser3 inputSource)
    {
        var valueContainer = CssStylesheetParser.ParseSimpleValue(inputSource);

        if (valueContainer == null)
        {
            // Sorry, failed to parse/convert the value token
            return null;
        }

        switch (valueContainer.GetContentKind())
        {
            case CssValue5.ContentKind.Inherit:
                return LetterSpacing2.Inherit;

            case CssValue5.ContentKind.Initial:
                return LetterSpacing2.Initial;

            case CssValue5.ContentKind.Unset:
                return LetterSpacing2.Unset;

            case CssValue5.ContentKind.Length:

                var length = valueContainer.GetLength();

                // Even a bare 0 fails here, so it must be written with a unit. For example, "2px"
                // and "-0.5em" pass, while "10%" and "3" fail.
                if (length.UnitType == Length.Unit.None || length.UnitType == Length.Unit.Percent)
                {
                    // Unitless and percent values are not accepted
                    return null;
                }

                var letterSpacing = LetterSpacing2.FromLength(length);
                return letterSpacing;

            case CssValue5.ContentKind.Keyword:

                // Only "normal" is accepted, in any letter case.
                if (!"normal".Equals(valueContainer.GetKeyword(), StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }

                return LetterSpacing2.Normal;

            default:
                throw new InvalidOperationException($"Internal error - Unknown value '{valueContainer.GetContentKind()}' ('{(int)valueContainer.GetContentKind()}') of the 'SimpleValueContainer.ContentType' enumeration in the method '{nameof(TryParseLetterSpacing)}'");
        }
    }

    /// <summary>
    /// Parses an input token source forming a CSS <see cref="LineHeight2"/> property.
    /// </summary>
    /// <param name="inputSource">Input token source.</param>
    /// <returns>A newly created <see cref="LineHeight2"/> instance or NULL is an error occurred.</returns>
    internal static LineHeight2? TryParseLineHeight(CssValueParser3 inputSource)
    {
        var valueContainer = CssStylesheetParser.ParseSimpleValue(inputSource);

        if (valueContainer == null)
        {
            // Sorry, failed to parse/convert the value token
            return null;
        }

        switch (valueContainer.GetContentKind())
        {
            case CssValue5.ContentKind.Length:
                // Unitless numbers arrive as lengths with no unit and are kept, so "1.5" passes.
                // "0" and "-2px" fail, while "0px" passes.
                var length = valueContainer.GetLength();

                // Negative values and a unitless zero are not accepted
                if (length.IsUnitlessZero || length.IsNegative)
                {
                    return null;
                }

                var lineHeight = LineHeight2.FromLength(length);
                return lineHeight;

            case CssValue5.ContentKind.Inherit:
                return LineHeight2.Inherit;

            case CssValue5.ContentKind.Initial:
                return LineHeight2.Initial;

            case CssValue5.ContentKind.Unset:
                return LineHeight2.Unset;

            case CssValue5.ContentKind.Keyword:

                // The accepted word is taken from LineHeight2.Normal's own keyword text and
                // compared case-insensitively.
                if (valueContainer.GetKeyword().Equals(LineHeight2.Normal.KeywordValue(), StringComparison.OrdinalIgnoreCase))
                {
                    return LineHeight2.Normal;
                }

                return null;

            default:
                throw new InvalidOperationException($"Internal error - Unknown value '{valueContainer.GetContentKind()}' ('{(int)valueContainer.GetContentKind()}') of the 'SimpleValueContainer.ContentType' enumeration in the method '{nameof(TryParseLineHeight)}'");
        }
    }
    
    /// <summary>
    /// Parses an input token source forming a CSS <see cref="WordSpacing"/> property.
    /// </summary>
    /// <param name="inputSource">Input token source.</param>
    /// <returns>A newly created <see cref="WordSpacing"/> instance or NULL is an error occurred.</returns>
    internal static WordSpacing? TryParseWordSpacing(CssValueParser3 inputSource)
    {
        var valueContainer = CssStylesheetParser.ParseSimpleValue(inputSource);

        if (valueContainer == null)
        {
            // Sorry, failed to parse/convert the value token
            return null;
        }

        switch (valueContainer.GetContentKind())
        {
            case CssValue5.ContentKind.Inherit:
                return WordSpacing.Inherit;

            case CssValue5.ContentKind.Initial:
                return WordSpacing.Initial;

            case CssValue5.ContentKind.Unset:
                return WordSpacing.Unset;

            case CssValue5.ContentKind.Length:

                var length = valueContainer.GetLength();

                // Unlike letter-spacing, percentages pass here. Only unitless numbers, including
                // 0, are rejected.
                if (length.UnitType == Length.Unit.None)
                {
                    return null;
                }

                return WordSpacing.FromLength(length);

            case CssValue5.ContentKind.Keyword:

                if (!"normal".Equals(valueContainer.GetKeyword(), StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }

                return WordSpacing.Normal;

            default:
                throw new InvalidOperationException($"Internal error - Unknown value '{valueContainer.GetContentKind()}' ('{(int)valueContainer.GetContentKind()}') of the 'SimpleValueContainer.ContentType' enumeration in the method '{nameof(TryParseWordSpacing)}'");
        }
    }
    
    /// <summary>
    /// Tries to parse a CSS primitive property keyword (i.e. "inherit", "initial" or "unset").
    /// </summary>
    /// <param name="inputSource">An instance of the <see cref="CssValueParser3"/> class used
    /// to get parsed CSS tokens.</param>
    /// <param name="methodName">Name of the public static method of the structure, which parses other keywords.</param>
    /// <param name="isParsingCallbackMethodPublic">Is the parsing callback method declared as public?</param>
    /// <returns>If the method succeeds, it returns the declared structure, otherwise NULL.</returns>
    internal static TStructDecl? TryParsePrimitiveKeywordForStruct<TStructDecl>(CssValueParser3 inputSource, string methodName, bool isParsingCallbackMethodPublic)
        where TStructDecl : struct, IValueItem
    {

        // Bad arguments throw rather than returning null, because they come from the calling code
        // and not from the parsed CSS.
        if (string.IsNullOrEmpty(methodName))
        {
            throw new ArgumentException("Method name cannot be NULL or empty", nameof(methodName));
        }

        if (inputSource == null)
        {
            throw new ArgumentNullException(nameof(inputSource));
        }

        // The type is read from a default instance. With the struct constraint this is TStructDecl
        // itself.
        var structDeclaringType = Activator.CreateInstance<TStructDecl>().GetType();
        if (structDeclaringType.IsClass)
        {
            throw new ArgumentException($"'{nameof(TryParsePrimitiveKeywordForStruct)}' method accepts only structs");
        }
        
        // An empty source yields null before any token is read.
        if (inputSource.IsAtEnd())
        {
            return null;
        }

        var valueContainer = CssStylesheetParser.ParseSimpleValue(inputSource);

        if (valueContainer == null)
        {
            return null;
        }

        switch (valueContainer.GetContentKind())
        {
            case CssValue5.ContentKind.Inherit:
            {
                // Global keywords are resolved by reflection to public static fields named exactly
                // Inherit, Initial and Unset on the struct. A struct lacking such a field makes
                // this throw, not return null.
                var fieldInfo = structDeclaringType.GetField(nameof(CssValue5.ContentKind.Inherit), System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);

                if (fieldInfo == null)
                {
                    throw new InvalidOperationException($"Internal error - '{nameof(CssValue5.ContentKind.Inherit)}' field is NULL for the '{structDeclaringType.FullName}' type");
                }

                return (TStructDecl)fieldInfo.GetValue(null);
            }

            case CssValue5.ContentKind.Initial:
            {
                var fieldInfo = structDeclaringType.GetField(nameof(CssValue5.ContentKind.Initial), System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);

                if (fieldInfo == null)
                {
                    throw new InvalidOperationException($"Internal error - '{nameof(CssValue5.ContentKind.Initial)}' field is NULL for the '{structDeclaringType.FullName}' type");
                }

                return (TStructDecl)fieldInfo.GetValue(null);
            }

            case CssValue5.ContentKind.Unset:
                {
                    var fieldInfo = structDeclaringType.GetField(nameof(CssValue5.ContentKind.Unset), System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);

                    if (fieldInfo == null)
                    {
                        throw new InvalidOperationException($"Internal error - '{nameof(CssValue5.ContentKind.Unset)}' field is NULL for the '{structDeclaringType.FullName}' type");
                    }

                    return (TStructDecl)fieldInfo.GetValue(null);
                }

            // A length can never be one of these keywords.
            case CssValue5.ContentKind.Length:
                return null;

            case CssValue5.ContentKind.Keyword:

                // The callback is looked up by name only, so it must be a static method (public
                // unless the flag is cleared) taking the keyword string as its single argument. An
                // overloaded name makes GetMethod throw.
                var methodInfo = structDeclaringType.GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | (isParsingCallbackMethodPublic ? System.Reflection.BindingFlags.Default : System.Reflection.BindingFlags.NonPublic));

                if (methodInfo == null)
                {
                    throw new InvalidOperationException($"Internal error - GetMethod returned NULL MethodInfo value for the specified '{methodName}' method name");
                }

                object decl;

                // When the flag is set, anything the callback throws becomes null. When it is not
                // set, exceptions leave wrapped by Invoke in a TargetInvocationException.
                if (isParsingCallbackMethodPublic)
                {
                    // Method is public => use invocation target try-catch block to hide any potential exception
                    // thrown within the method call. We don't want exceptions to
                    // spread over the HTML/CSS parser implementation because itNEVER throw any.
                    try
                    {
                        decl = methodInfo.Invoke(null, new object[]
                        {
                            valueContainer.GetKeyword()
                        });
                    }
                    catch
                    {
                        // 'Swallow' the exception deliberately
                        return null;
                    }
                }
                else
                {
                    // Method is private/internal => no need to check for exceptions
                    // We are sure, the exceptions were already checked by
                    // the calling parser making it safe.
                    decl = methodInfo.Invoke(null, new object[]
                    {
                        valueContainer.GetKeyword()
                    });
                }

                // A null from the callback means the keyword was not recognised. Any other result
                // must box a TStructDecl, or the cast throws.
                if (decl == null)
                {
                    return null;
                }

                return (TStructDecl)decl;

            default:
                throw new InvalidOperationException($"Internal error - Unknown value '{valueContainer.GetContentKind()}' ('{(int)valueContainer.GetContentKind()}') of the 'SimpleValueContainer.ContentType' enumeration in the method 'TryParsePrimitiveKeyword'");
        }
    }
    
    /// <summary>
    /// Tries to parse a CSS z-index property.
    /// </summary>
    /// <param name="inputSource">An instance of the <see cref="CssValueParser3"/> class used
    /// to get parsed CSS tokens.</param>
    /// <returns>If the method succeeds, it returns the declared structure, otherwise NULL.</returns>
    internal static ZIndex? TryParseZIndex(CssValueParser3 inputSource)
    {
        var valueContainer = CssStylesheetParser.ParseSimpleValue(inputSource);

        if (valueContainer == null)
        {
            return null;
        }

        switch (valueContainer.GetContentKind())
        {
            case CssValue5.ContentKind.Inherit:
                return ZIndex.Inherit;

            case CssValue5.ContentKind.Initial:
                return ZIndex.Initial;

            case CssValue5.ContentKind.Unset:
                return ZIndex.Unset;

            case CssValue5.ContentKind.Length:

                // Number tokens converted into Length entities have
                // the 'Unit.None' enumeration. Therefore in such a case
                // we can create a new 'ZIndex' type declaration
                var length = valueContainer.GetLength();

                // Only whole unitless numbers pass: "3" and "-1" are accepted, while "2.5" and
                // "3px" fail. The number is held as FloatValue, hence the cast back to int.
                if (length.UnitType != Length.Unit.None || length.IsFloat)
                {
                    return null;
                }

                return ZIndex.FromInt((int)length.FloatValue);

            // "auto" is matched in any case against ZIndex.Auto's keyword text.
            case CssValue5.ContentKind.Keyword:

                // Auto keyword
                if (valueContainer.GetKeyword().Equals(ZIndex.Auto.KeywordValue(), StringComparison.OrdinalIgnoreCase))
                {
                    return ZIndex.Auto;
                }

                return null;

            default:
                throw new InvalidOperationException($"Internal error - Unknown value '{valueContainer.GetContentKind()}' ('{(int)valueContainer.GetContentKind()}') of the 'SimpleValueContainer.ContentType' enumeration in the method '{nameof(TryParseZIndex)}'");
        }
    }

    /// <summary>
    /// Tries to parse a CSS font weight value.
    /// </summary>
    /// <param name="inputSource">An instance of the <see cref="CssValueParser3"/> class used
    /// to get parsed CSS tokens.</param>
    /// <returns>If the method succeeds, it returns the declared structure, otherwise NULL.</returns>
    internal static FontWeight2? TryParseFontWeight(CssValueParser3 inputSource)
    {
        var valueContainer = CssStylesheetParser.ParseSimpleValue(inputSource);

        if (valueContainer == null)
        {
            return null;
        }
        
        switch (valueContainer.GetContentKind())
        {
            case CssValue5.ContentKind.Inherit:
                return FontWeight2.Inherit;

            case CssValue5.ContentKind.Initial:
                return FontWeight2.Initial;

            case CssValue5.ContentKind.Unset:
                return FontWeight2.Unset;

            case CssValue5.ContentKind.Keyword:
                return FontWeight2.TryFromKeyword(valueContainer.GetKeyword());

            case CssValue5.ContentKind.Length:
                // Numeric weights arrive as unitless lengths. They are written back to text and
                // looked up like keywords, so a number passes only if TryFromKeyword knows its
                // serialized form.
                return FontWeight2.TryFromKeyword(valueContainer.GetLength().SerializeDefault());

            default:
                throw new InvalidOperationException($"Internal error - Unknown value '{valueContainer.GetContentKind()}' ('{(int)valueContainer.GetContentKind()}') of the 'SimpleValueContainer.ContentType' enumeration in the method '{nameof(TryParseFontWeight)}'");
        }
    }

    /// <summary>
    /// This method parses an entire input token source until the end of the declaration
    /// is reached or the input source is empty.
    /// The method's purpose is to parse CSS 3 properties, which syntax requirements 
    /// are the most probably <b>not</b> known yet.
    /// E.g. When a new CSS property is to be parsed, but the parser has not known it yet.
    /// The 'important' flag is acknowledged.
    /// </summary>
    /// <param name="inputSource">The input source to parse tokens from.</param>
    /// <param name="declName">Target declaration name.</param>
    /// <returns>If the method succeeds, it returns a new instance of the <see cref="CssDeclaration2"/> class.
    /// If the method fails, it returns NULL.</returns>
    internal static CssDeclaration2 ReadDeclaration(CssValueParser3 inputSource, string declName)
    {
        // Token text is collected up to the end of the declaration. A "!" whose following token is
        // the identifier "important" sets the flag instead of being appended.
        var isImportant = false;
        var sbValueBuilder = StringBuilderPool.Spawn();

        while (!inputSource.IsAtEnd())
        {
            // The value is limited by the end of the declaration.
            if (inputSource.IsDeclarationEnd())
            {
                // The declaration terminator is stepped over, so the caller resumes after it.
                inputSource.Advance(1);
                break;
            }

            var token = inputSource.Next();
            if (token.GetKind() == GenericToken.PreservedToken)
            {
                var ct = token.GetToken();
                // A "!" not followed by "important" is appended as ordinary value text.
                if (ct.ValueKind() == CssTokenKind.DelimToken && ((DelimiterOrigin)ct).GetOriginChar() == '!')
                {
                    var genericToken2 = inputSource.PeekAt(1);

                    if (genericToken2.GetKind() == GenericToken.PreservedToken)
                    {
                        var t2 = genericToken2.GetToken();
                        if (t2.ValueKind() == CssTokenKind.IdentifierToken)
                        {
                            var d = (IdentifierToken)t2;

                            if (d.GetLabel().Equals("important", StringComparison.OrdinalIgnoreCase))
                            {
                                isImportant = true;
                                // Reading stops here, so tokens after "!important" never reach the
                                // value.
                                inputSource.TryConsumeToken(CssTokenKind.SemicolonToken, true);
                                // Important flag parsed, nothing is expected in the parser input source
                                break;
                            }
                        }
                    }
                }
            }

            // Not a marker => consume the rest of the value
            sbValueBuilder.Append(token.ToString());
        }
        
        // A value of only whitespace yields null even when the important flag was set, so "
        // !important" produces no declaration.
        if (!StringBuilderUtils.IsBlank(sbValueBuilder))
        {
            var result = new CssDeclaration2(declName, StringBuilderPool.Dispose(sbValueBuilder).Trim());
            result.SetImportant(isImportant);
			
			return result;
        }

        return null;
    }
    #endregion  PUBLIC METHODS
}
