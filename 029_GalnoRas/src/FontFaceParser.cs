/*
 * Turns a block's component values into a FontFaceRule by walking them with one CssTokenStream
 * that all helpers share, so each helper leaves the stream just past what it read.
 * ParseComponentValues drives the walk and hands each identifier to ParseDescriptor. The helpers
 * here read a family name, a list of url sources and named local fonts, a weight or weight pair,
 * or a list of code-point ranges, each ending at a semicolon or the end of the stream. Recoverable
 * problems go into the caller's RuleCollection with a null result, while unexpected component
 * kinds throw.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GalnoRas.HtmlCss.Css.Parsing;

internal static partial class FontFaceParser
{
    /// <summary>
    /// Returns null after logging when the block fails the shape checks, otherwise a rule filled
    /// descriptor by descriptor; a nested simple block or a component that is neither whitespace
    /// nor an identifier aborts with an exception instead.
    /// </summary>
    internal static FontFaceRule ParseComponentValues(BlockLocator source,
                                                      RuleCollection errors)
    {
        if (!EnumerableExtensions.IsEmptySequence(source.GetComponents()))
        {
            // A non-empty component list gets past this check only when it holds exactly one
            // component and that component is a preserved whitespace token; anything else is
            // reported together with the component count.
            if (source.GetComponents().Count != 1 ||
                source.GetComponents()[0].GetValueType() != ComponentValueType.Preserved ||
                source.GetComponents()[0].GetPreservedToken().GetTokenType() != CssTokenType.WhitespaceToken)
            {
                errors.Add(new FileLocation(source.GetComponents().GetTarget(),
                                string.Format(StringTable.Lookup(678541265),
                                              source.GetComponents().Count)));
                return null;
            }
        }
        // An empty item list is reported on its own and also ends parsing with null.
        if (source.GetComponents().GetItems().Count == 0)
        {
            errors.Add(new FileLocation(source.GetComponents().GetTarget(),
                            StringTable.Lookup(678540978)));
            return null;
        }
        FontFaceRule result = new FontFaceRule();
        CssTokenStream iter = new CssTokenStream(source.GetComponents());
        while (!iter.IsAtEnd())
        {
            ComponentValueItem componentValue = iter.Read();
            // A simple block at descriptor level throws rather than being logged, so callers must
            // expect an exception as well as a null result.
            if (componentValue.GetValueType() == ComponentValueType.SimpleBlock)
            {
                throw new InvalidOperationException(StringTable.Lookup(678541019));
            }
            // Whitespace between descriptors is skipped; only an identifier may start a
            // descriptor.
            if (componentValue.GetValueType() != ComponentValueType.Preserved ||
                componentValue.GetPreservedToken().GetTokenType() != CssTokenType.WhitespaceToken)
            {
                if (componentValue.GetValueType() == ComponentValueType.Preserved &&
                    componentValue.GetPreservedToken().GetTokenType() == CssTokenType.IdentToken)
                {
                    // Stepping back one component returns the identifier to the stream, so
                    // ParseDescriptor begins at it instead of after it.
                    iter.Rewind(1);
                    ParseDescriptor(iter, result, errors);
                }
                else
                {
                    throw new NotSupportedException(string.Format(StringTable.Lookup(678540897), componentValue.ToString()));
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Looks only at the very next component, without skipping whitespace; it must be a preserved
    /// string or identifier token, whose name becomes FontFamily, and on a mismatch FontFamily
    /// keeps its value. ConsumeIf is offered a semicolon on both paths, so the descriptor end is
    /// handled the same way either way.
    /// </summary>
    private static void ParseFamilyName(CssTokenStream iter, FontFaceRule result)
    {
        ComponentValueItem next = iter.Read();
        // && binds tighter than ||, so this reads: not preserved, or a preserved token that is
        // neither a string nor an identifier.
        if (next.GetValueType() != ComponentValueType.Preserved ||
            next.GetPreservedToken().GetTokenType() != CssTokenType.StringToken &&
            next.GetPreservedToken().GetTokenType() != CssTokenType.IdentToken)
        {
            iter.ConsumeIf(CssTokenType.SemicolonToken, true);
            return;
        }
        string name = ((NamedRangeBase)next.GetPreservedToken()).GetName();
        result.FontFamily = name;
        iter.ConsumeIf(CssTokenType.SemicolonToken, true);
    }
    /// <summary>
    /// Collects sources until the stream ends or a semicolon is met, skipping whitespace and commas
    /// between entries. URL tokens become parameters and matching function blocks become local
    /// names; a function block with another name abandons the rest of the list, while any other
    /// component throws.
    /// </summary>
    private static void ParseSources(CssTokenStream iter, FontFaceRule result)
    {
        while (!iter.IsAtEnd())
        {
            ComponentValueItem next = iter.Read();
            // Same grouping as in ParseFamilyName: only preserved whitespace and comma tokens skip
            // the body.
            if (next.GetValueType() != ComponentValueType.Preserved ||
                next.GetPreservedToken().GetTokenType() != CssTokenType.WhitespaceToken &&
                next.GetPreservedToken().GetTokenType() != CssTokenType.CommaToken)
            {
                if (next.GetValueType() == ComponentValueType.Preserved &&
                    next.GetPreservedToken().GetTokenType() == CssTokenType.UrlToken)
                {
                    // ParseSource reads the URL token itself, hence the one-step rewind.
                    iter.Rewind(1);
                    FontFaceRule.ParameterList.Parameter2 source = ParseSource(iter);
                    if (source != null)
                    {
                        result.Arguments.GetParameters().Add(source);
                    }
                    else
                    {
                        iter.ConsumeIf(CssTokenType.SemicolonToken, true);
                        return;
                    }
                }
                else if (next.GetValueType() == ComponentValueType.FunctionBlock)
                {
                    string text = ParseLocalName(next.GetFunctionBlock());
                    if (text != null)
                    {
                        result.Arguments.GetLocalNames().Add(text);
                    }
                    else
                    {
                        // ParseLocalName returned null for a function with another name; ConsumeIf
                        // is offered the semicolon and parsing stops, while entries already added
                        // stay in the rule.
                        iter.ConsumeIf(CssTokenType.SemicolonToken, true);
                        return;
                    }
                }
                else
                {
                    if (next.GetValueType() == ComponentValueType.Preserved &&
                        next.GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken)
                    {
                        // Read has already taken the semicolon, so breaking here ends this
                        // descriptor.
                        break;
                    }
                    throw new InvalidOperationException(string.Format(StringTable.Lookup(678540463), next.ToString()));
                }
            }
        }
    }
    /// <summary>
    /// Builds one source from a URL token plus an optional one-argument function right after it,
    /// whose argument is parsed into formatKind. URLs starting with the table prefix are resolved
    /// to a path, loaded through ImageLoader2 and returned as a resource; any other URL is returned
    /// as trimmed text with no resource.
    /// </summary>
    private static FontFaceRule.ParameterList.Parameter2 ParseSource(CssTokenStream iter)
    {
        UrlFunctionToken urlToken = iter.Read().GetPreservedToken() as UrlFunctionToken;
        if (urlToken == null)
        {
            throw new InvalidOperationException(StringTable.Lookup(678540539));
        }
        string path;
        ViewKind formatKind = ViewKind.GetUnknown();
        iter.ConsumeWhitespace();
        ComponentValueItem next = iter.Read();
        if (next.GetValueType() == ComponentValueType.FunctionBlock &&
            next.GetFunctionBlock().GetOwner().GetName().Equals(StringTable.Lookup(678540304), StringComparison.OrdinalIgnoreCase) &&
            next.GetFunctionBlock().GetArguments().Count == 1)
        {
            formatKind = ViewKind.ParseLabel(next.GetFunctionBlock().GetArguments()[0].ToString());
        }
        else
        {
            // Anything else after the URL is pushed back so ParseSources reads it next.
            iter.Rewind(1);
        }
        string url = urlToken.GetName().Trim();
        if (url.StartsWith(StringTable.Lookup(678439812), StringComparison.OrdinalIgnoreCase))
        {
            StringSlice mediaType = TextFlow.Find(url, StringTable.Lookup(678475614), false, false, 0, StringComparison.OrdinalIgnoreCase);
            ViewKind mediaKind = mediaType == null ? ViewKind.GetUnknown() : ViewKind.ParseMediaType(mediaType.Substring());
            path = TextFlow.Find(url, StringTable.Lookup(678540387), false, TextFlow.Direction.Backward, StringComparison.OrdinalIgnoreCase);
            if (path == null)
            {
                throw new InvalidOperationException(StringTable.Lookup(678540413));
            }
            // Each load gets a fresh name made of the table prefix and a new GUID, so repeated
            // loads of one path get distinct names.
            string name = string.Concat(StringTable.Lookup(678529969), Guid.NewGuid().ToString());
            // Only a '?' after the first character cuts the path: "a/b.woff?v=2" becomes
            // "a/b.woff", while "?v=2" has index 0 and is kept whole.
            int queryIndex = path.IndexOf('?');
            if (queryIndex > 0)
            {
                path = path.Substring(0, queryIndex);
            }
            // The kinds are ordered differently for loading and for the stored kind: media type
            // before format hint here, then format hint, media type and the loaded resource's kind
            // for the parameter.
            ResourceBase resource = ImageLoader2.LoadNamed(path, name, ViewKind.FirstSpecified(new ViewKind[] { mediaKind, formatKind }));
            ViewKind kind = ViewKind.FirstSpecified(new ViewKind[] { formatKind, mediaKind, resource != null ? resource.GetKind() : ViewKind.GetUnknown() });
            return new FontFaceRule.ParameterList.Parameter2(null, resource, kind, null);
        }
        return new FontFaceRule.ParameterList.Parameter2(url, null, formatKind, null);
    }
    /// <summary>
    /// Returns null unless the function's name matches the table entry, ignoring case; otherwise
    /// joins the text of every argument and passes it through QuoteStyle.StripQuotes.
    /// </summary>
    private static string ParseLocalName(ParenthesizedArguments block)
    {
        if (!block.GetOwner().GetName().Equals(StringTable.Lookup(678529924), StringComparison.OrdinalIgnoreCase))
        {
            return null;
        }
        List<ComponentValueItem> values = block.GetArguments();
        // The builder comes from StringBuilderPool and goes back through ReturnBuilder, whose
        // result is the accumulated text.
        StringBuilder stringBuilder = StringBuilderPool.RentBuilder();
        foreach (ComponentValueItem componentValue in values)
        {
            stringBuilder.Append(componentValue.ToString());
        }
        return QuoteStyle.StripQuotes(StringBuilderPool.ReturnBuilder(stringBuilder));
    }
    /// <summary>
    /// Reads the first weight value: the unset keyword alone, the regular or bold keyword, or an
    /// integer from 1 to 1000 inclusive. Keywords and numbers become a minimum weight (regular 400,
    /// bold 700) and continue in the short overload, which may add a second value; every failure is
    /// logged and returns null.
    /// </summary>
    private static FontFaceRule.Dimensions? ParseWeight(CssTokenStream iter,
                                                        RuleCollection errors)
    {
        iter.ConsumeWhitespace();
        // A missing value is an error here, unlike in the later overloads where reaching the end
        // is a normal finish.
        if (iter.IsAtEnd())
        {
            errors.Add(new FileLocation(iter.Current.GetTarget(),
                                        StringTable.Lookup(678529936)));
            return null;
        }
        ComponentValueItem next = iter.Read();
        if (next.GetValueType() != ComponentValueType.Preserved)
        {
            errors.Add(new FileLocation(next.GetTarget(),
                            string.Format(StringTable.Lookup(678529805),
                                          next.GetValueType(), next.ToString())));
            return null;
        }
        if (next.GetPreservedToken().GetTokenType() == CssTokenType.IdentToken)
        {
            IdentifierNode identToken = (IdentifierNode)next.GetPreservedToken();
            if (string.Equals(identToken.GetName(), FontFaceRule.Dimensions.Unset.ToKeyword(), StringComparison.OrdinalIgnoreCase))
            {
                // unset cannot be combined with anything: only the end of the stream or a
                // semicolon may follow it.
                iter.ConsumeWhitespace();
                if (iter.IsAtEnd())
                {
                    return FontFaceRule.Dimensions.Unset;
                }
                ComponentValueItem following = iter.Read();
                if (following.GetValueType() == ComponentValueType.Preserved &&
                    following.GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken)
                {
                    return FontFaceRule.Dimensions.Unset;
                }
                errors.Add(new FileLocation(following.GetTarget(),
                                string.Format(StringTable.Lookup(678529695),
                                              following.GetValueType(), following.ToString())));
                return null;
            }
            if (string.Equals(identToken.GetName(), FontFaceRule.Dimensions.Regular.ToKeyword(), StringComparison.OrdinalIgnoreCase))
            {
                return ParseWeight(iter, (short)400, errors);
            }
            if (string.Equals(identToken.GetName(), FontFaceRule.Dimensions.Bold.ToKeyword(), StringComparison.OrdinalIgnoreCase))
            {
                return ParseWeight(iter, (short)700, errors);
            }
            errors.Add(new FileLocation(identToken.GetTarget(),
                            string.Format(StringTable.Lookup(678529449),
                                          identToken.GetName())));
            return null;
        }
        if (next.GetPreservedToken().GetTokenType() == CssTokenType.NumberToken)
        {
            NumberToken numberToken = (NumberToken)next.GetPreservedToken();
            // Floats are rejected first and the range checks then keep the value within 1..1000,
            // so the later cast to short cannot overflow.
            if (numberToken.GetValue().GetKind() == NumericValue2.NumericKind.Float)
            {
                errors.Add(new FileLocation(numberToken.GetTarget(),
                    string.Format(StringTable.Lookup(678529319),
                                  numberToken.GetValue().ToString())));
                return null;
            }
            if (numberToken.GetValue().ToInt32() < 1)
            {
                errors.Add(new FileLocation(numberToken.GetTarget(),
                    string.Format(StringTable.Lookup(678529252),
                                  numberToken.GetValue().ToString())));
                return null;
            }
            if (numberToken.GetValue().ToInt32() > 1000)
            {
                errors.Add(new FileLocation(numberToken.GetTarget(),
                    string.Format(StringTable.Lookup(678530944),
                                  numberToken.GetValue().ToString())));
                return null;
            }
            return ParseWeight(iter, (short)numberToken.GetValue().ToInt32(), errors);
        }
        errors.Add(new FileLocation(next.GetTarget(),
                                    string.Format(StringTable.Lookup(678530721),
                                                  next.GetPreservedToken().GetTokenType(), next.GetPreservedToken().ToString())));
        return null;
    }
    /// <summary>
    /// Reads an optional second value after the first weight min. End of stream or a semicolon
    /// gives the single weight Create(min, min); a keyword or an integer in 1..1000 gives
    /// Create(min, second), which the last overload must find terminated. For "300 bold;" the first
    /// overload reads 300, this one reads bold and builds Create(300, 700), and the last overload
    /// sees the semicolon.
    /// </summary>
    private static FontFaceRule.Dimensions? ParseWeight(CssTokenStream iter,
                                                        short min,
                                                        RuleCollection errors)
    {
        iter.ConsumeWhitespace();
        if (iter.IsAtEnd())
        {
            return FontFaceRule.Dimensions.Create(min, min);
        }
        ComponentValueItem next = iter.Read();
        if (next.GetValueType() != ComponentValueType.Preserved)
        {
            errors.Add(new FileLocation(next.GetTarget(),
                string.Format(StringTable.Lookup(678530669),
                              min, next.GetValueType(), next.ToString())));
            return null;
        }
        if (next.GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken)
        {
            return FontFaceRule.Dimensions.Create(min, min);
        }
        if (next.GetPreservedToken().GetTokenType() == CssTokenType.IdentToken)
        {
            IdentifierNode identToken = (IdentifierNode)next.GetPreservedToken();
            if (string.Equals(identToken.GetName(), FontFaceRule.Dimensions.Regular.ToKeyword(), StringComparison.OrdinalIgnoreCase))
            {
                return ParseWeight(iter, FontFaceRule.Dimensions.Create(min, (short)400), errors);
            }
            if (string.Equals(identToken.GetName(), FontFaceRule.Dimensions.Bold.ToKeyword(), StringComparison.OrdinalIgnoreCase))
            {
                return ParseWeight(iter, FontFaceRule.Dimensions.Create(min, (short)700), errors);
            }
            // unset is not accepted as a second value and is reported like any unknown keyword.
            errors.Add(new FileLocation(next.GetTarget(),
                string.Format(StringTable.Lookup(678530354),
                              min, identToken.GetName())));
            return null;
        }
        if (next.GetPreservedToken().GetTokenType() == CssTokenType.NumberToken)
        {
            NumberToken numberToken = (NumberToken)next.GetPreservedToken();
            if (numberToken.GetValue().GetKind() == NumericValue2.NumericKind.Float)
            {
                errors.Add(new FileLocation(numberToken.GetTarget(),
                    string.Format(StringTable.Lookup(678530300),
                                  min, numberToken.GetValue().ToString())));
                return null;
            }
            if (numberToken.GetValue().ToInt32() < 1)
            {
                errors.Add(new FileLocation(numberToken.GetTarget(),
                    string.Format(StringTable.Lookup(678527973),
                                  min, numberToken.GetValue().ToString())));
                return null;
            }
            if (numberToken.GetValue().ToInt32() > 1000)
            {
                errors.Add(new FileLocation(numberToken.GetTarget(),
                    string.Format(StringTable.Lookup(678527733),
                                  min, numberToken.GetValue().ToString())));
                return null;
            }
            return ParseWeight(iter, FontFaceRule.Dimensions.Create(min, (short)numberToken.GetValue().ToInt32()), errors);
        }
        errors.Add(new FileLocation(next.GetTarget(),
            string.Format(StringTable.Lookup(678527450),
                          min, next.GetPreservedToken().GetTokenType(), next.GetPreservedToken().ToString())));
        return null;
    }
    /// <summary>
    /// Accepts only the end of the stream or a semicolon after a complete value, so at most two
    /// weight values are allowed; a third is reported together with the value built so far.
    /// </summary>
    private static FontFaceRule.Dimensions? ParseWeight(CssTokenStream iter,
                                                        FontFaceRule.Dimensions value,
                                                        RuleCollection errors)
    {
        iter.ConsumeWhitespace();
        if (iter.IsAtEnd())
        {
            return value;
        }
        ComponentValueItem next = iter.Read();
        if (next.GetValueType() == ComponentValueType.Preserved &&
            next.GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken)
        {
            return value;
        }

        errors.Add(new FileLocation(next.GetTarget(),
                string.Format(StringTable.Lookup(678527179),
                              value.ToKeyword(), next.GetValueType(), next.ToString())));
        return null;
    }
    /// <summary>
    /// Collects code-point ranges until the end or a semicolon, skipping whitespace and commas. Any
    /// other component discards the whole list, with ConsumeIf offered a semicolon and null
    /// returned, whereas reaching the end with no range tokens gives an empty list rather than
    /// null.
    /// </summary>
    private static FontFaceRule.UnicodeRangeList ParseUnicodeRanges(CssTokenStream iter)
    {
        FontFaceRule.UnicodeRangeList ranges = new FontFaceRule.UnicodeRangeList();
        while (!iter.IsAtEnd())
        {
            ComponentValueItem next = iter.Read();
            if (next.GetValueType() != ComponentValueType.Preserved ||
                next.GetPreservedToken().GetTokenType() != CssTokenType.WhitespaceToken &&
                next.GetPreservedToken().GetTokenType() != CssTokenType.CommaToken)
            {
                if (next.GetValueType() == ComponentValueType.Preserved &&
                    next.GetPreservedToken().GetTokenType() == CssTokenType.UnicodeRangeToken)
                {
                    UnicodeRange range = (UnicodeRange)next.GetPreservedToken();
                    // Two range tokens separated by a comma and followed by a semicolon yield a
                    // list of two entries.
                    ranges.Add(FontFaceRule.UnicodeRangeList.CodePointRange.Create(range.Start, range.End));
                }
                else
                {
                    if (next.GetValueType() == ComponentValueType.Preserved &&
                        next.GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken)
                    {
                        break;
                    }
                    iter.ConsumeIf(CssTokenType.SemicolonToken, true);
                    return null;
                }
            }
        }
        return ranges;
    }
}
