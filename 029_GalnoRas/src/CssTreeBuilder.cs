/*
 * Turns parsed stylesheet pieces into rule objects. BuildDocument and FlattenNodes walk a list of
 * ComponentSource items the same way: an optional leading charset rule, then StyleBlock items and
 * BlockLocator items. ParseStyleBlock turns each StyleBlock into a selector-plus-declarations
 * rule. ParseAtRule sends each BlockLocator to a parser chosen by its at-rule keyword.
 * BuildDocument merges the results into a keyed PropertyCollection under MergeOptions, while
 * FlattenNodes keeps them in source order in a list. ApplyDeclarations parses a token range into
 * sources, flattens them and hands each rule to a resource sink.
 */
using System;
using System.Collections.Generic;
using GalnoRas.HtmlCss.Css.Parsing;
internal static partial class CssTreeBuilder
{
    /// <summary>
    /// Requires a non-empty sources list. A null errors collection is replaced by
    /// RuleCollection.Empty so the later errors.Add calls never meet null.
    /// </summary>
    internal static PropertyCollection BuildDocument(List<ComponentSource> sources, string name, MergeOptions options, RuleCollection errors)
    {
        if (errors == null) errors = RuleCollection.Empty;
        if (EnumerableExtensions.IsEmptySequence<ComponentSource>(sources))
        {
            throw new ArgumentException(StringTable.Lookup(678569880), StringTable.Lookup(678569975));
        }
        PropertyCollection result = new PropertyCollection(name);
        NodeReference rule;
        int start = 0;
        int index;
        ComponentSource source;
        FunctionValue atRule;
        StyleBlock block;
        BlockLocator locator;
        // Only the first source is checked for a charset rule. If it is one, its encoding goes to
        // the result and the loop starts at index 1, so the charset is not processed again as an
        // at-rule.
        Nullable<CssCharsetRule> charset = CssCharsetRule.TryParseCharset(sources[start] as BlockLocator, errors);
        if (charset.HasValue)
        {
            result.SetEncoding(charset.Value.GetEncoding());
            start++;
        }
        for (index = start; index < sources.Count; index++)
        {
            source = sources[index];
            // A null entry stops the whole build with an exception rather than being skipped.
            if (source == null)
            {
                throw new InvalidOperationException(StringTable.Lookup(678569932));
            }
            if ((block = source as StyleBlock) != null)
            {
                rule = ParseStyleBlock(block, errors);
                if (rule != null)
                {
                    // A rule whose selector is not yet a key is added as new. For a repeated
                    // selector, the MergeOptions mode decides what happens.
                    if (!result.GetKeyedItems().hxx(rule.Node()))
                    {
                        result.GetKeyedItems().hxx(rule);
                    }
                    else
                    if (options.cpd() == MergeOptions.MergeMode.WarningIfExists)
                    {
                        // In WarningIfExists mode a repeated selector is accepted only when its
                        // text matches one particular entry. In that case its declarations are
                        // appended to the existing rule; any other duplicate throws with the
                        // declaration count, collection name and selector.
                        if (rule.Node().ToString() == StringTable.Lookup(678468997))
                        {
                            result.GetItem(rule.Node(), true).Children().AddRange(rule.Children(), true);
                        }
                        else
                        {
                            throw new InvalidOperationException(string.Format(StringTable.Lookup(678569747), rule.Children().Count, result.GetName(), rule.Node().ToString()));
                        }
                    }
                    else
                    if (options.cpd() == MergeOptions.MergeMode.MergeDifferent)
                    {
                        // MergeDifferent and MergeLastWins call the same two-argument hxx and
                        // differ only in the boolean passed: false here, true for MergeLastWins.
                        result.GetKeyedItems().hxx(rule, false);
                    }
                    else
                    if (options.cpd() == MergeOptions.MergeMode.MergeLastWins)
                    {
                        result.GetKeyedItems().hxx(rule, true);
                    }
                    else
                    {
                        // Any other mode value throws, naming the mode.
                        throw new InvalidOperationException(string.Format(StringTable.Lookup(678569532), options.cpd().ToString()));
                    }
                }
            }
            else
            if ((locator = source as BlockLocator) != null)
            {
                atRule = ParseAtRule(locator, errors);
                if (atRule != null)
                {
                    // At-rules whose kind is Declaration go through TryInsert as named entries;
                    // all other kinds are appended with Add.
                    if (atRule.__na92de8079ca398fb9d2d2d4f() == FunctionValue.kj.Declaration)
                    {
                        result.TryInsert((INamed) atRule);
                    }
                    else
                    {
                        result.Add(atRule);
                    }
                }
            }
            else
            {
                // Sources that are neither StyleBlock nor BlockLocator are rejected, with the
                // runtime type name in the message.
                throw new InvalidOperationException(string.Format(StringTable.Lookup(678569557), source.GetType().FullName));
            }
        }
        return result;
    }
    /// <summary>
    /// Performs the same walk as BuildDocument without any merging. A leading charset rule becomes
    /// the first list element, and every parsed rule keeps its source order, duplicate selectors
    /// included.
    /// </summary>
    internal static List<INamed> FlattenNodes(List<ComponentSource> sources, RuleCollection errors)
    {
        if (errors == null) errors = RuleCollection.Empty;
        if (EnumerableExtensions.IsEmptySequence<ComponentSource>(sources))
        {
            throw new ArgumentException(StringTable.Lookup(678569880), StringTable.Lookup(678569445));
        }
        List<INamed> nodes = new List<INamed>(sources.Count);
        int start = 0;
        int index;
        ComponentSource source;
        FunctionValue atRule;
        StyleBlock block;
        NodeReference rule;
        BlockLocator locator;
        Nullable<CssCharsetRule> charset = CssCharsetRule.TryParseCharset(sources[start] as BlockLocator, errors);
        if (charset.HasValue)
        {
            nodes.Add(charset.Value);
            start++;
        }
        for (index = start; index < sources.Count; index++)
        {
            source = sources[index];
            if (source == null)
            {
                throw new InvalidOperationException(StringTable.Lookup(678569932));
            }
            if ((block = source as StyleBlock) != null)
            {
                rule = ParseStyleBlock(block, errors);
                // A null rule, from a selector that does not parse, is dropped.
                if (rule != null)
                {
                    nodes.Add(rule);
                }
            }
            else
            if ((locator = source as BlockLocator) != null)
            {
                atRule = ParseAtRule(locator, errors);
                // ParseAtRule returns null for unknown keywords and failed charset parses, so such
                // at-rules leave no entry in the list.
                if (atRule != null)
                {
                    nodes.Add(atRule);
                }
            }
            else
            {
                throw new InvalidOperationException(string.Format(StringTable.Lookup(678569557), source.GetType().FullName));
            }
        }
        return nodes;
    }
    /// <summary>
    /// Reads the selector from the block's items. A null selector drops the rule, and its
    /// declarations are then never parsed.
    /// </summary>
    private static NodeReference ParseStyleBlock(StyleBlock block, RuleCollection errors)
    {
        ComponentSequence selector = SelectorParser.ParseComponents(block.GetItems(), errors);
        if (selector == null)
        {
            return null;
        }
        // The same item range goes to the declaration parser, which returns an empty collection
        // unless the range is bounded by curly brackets.
        DeclarationCollection declarations = ParseBlockDeclarations(block.GetItems(), errors);
        return new NodeReference(selector, declarations);
    }
    private static FunctionValue ParseAtRule(BlockLocator locator, RuleCollection errors)
    {
        // Compares the at-rule name case-insensitively against six keywords and forwards the
        // locator to the matching parser. An unknown name adds an error at the locator's span and
        // yields null.
        string keyword = locator.GetRoot().GetName();
        if (keyword.Equals(StringTable.Lookup(678476935), StringComparison.OrdinalIgnoreCase))
        {
            // A charset rule that is not the first source reaches this branch and is parsed like
            // any other at-rule. A failed parse yields null.
            Nullable<CssCharsetRule> charset = CssCharsetRule.TryParseCharset(locator, errors);
            if (!charset.HasValue)
            {
                return null;
            }
            return charset.Value;
        }
        if (keyword.Equals(StringTable.Lookup(678569458), StringComparison.OrdinalIgnoreCase))
        {
            return FontFaceParser.ParseComponentValues(locator, errors);
        }
        if (keyword.Equals(StringTable.Lookup(678474984), StringComparison.OrdinalIgnoreCase))
        {
            return DocumentBuilder2.CreateDocument(locator);
        }
        if (keyword.Equals(StringTable.Lookup(678461445), StringComparison.OrdinalIgnoreCase))
        {
            return ResourceLoader3.LoadResource(locator);
        }
        if (string.Equals(keyword, StringTable.Lookup(678461656), StringComparison.OrdinalIgnoreCase))
        {
            return DocumentLoader4.LoadDocument(locator, errors);
        }
        if (string.Equals(keyword, StringTable.Lookup(678464510), StringComparison.OrdinalIgnoreCase))
        {
            return ReferenceResolver.Resolve(locator, errors);
        }
        {
            // The unknown keyword is recorded with the locator's span instead of being thrown, so
            // the caller goes on with the next source.
            string message = string.Format(StringTable.Lookup(678569410), keyword);
            errors.Add(new FileLocation(locator.GetSpan(), message));
            return null;
        }
    }
    private static DeclarationCollection ParseBlockDeclarations(RangeChain range, RuleCollection errors)
    {
        if (range == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678569273));
        }
        DeclarationCollection declarations = new DeclarationCollection();
        // The range must start with an opening curly bracket and, if it has an end token, end with
        // a closing one. An empty range or any other shape gives an empty collection; a null end
        // is accepted.
        if (range.GetSegments().Count == 0)
        {
            return declarations;
        }
        if (range.GetStart().__ne21344cafc12eb069cfbe3db() != CssTokenType.OpeningCurlyBracketToken || range.GetEnd() != null && range.GetEnd().__ne21344cafc12eb069cfbe3db() != CssTokenType.ClosingCurlyBracketToken)
        {
            return declarations;
        }
        // Declarations inside style blocks are always read with strict set to false.
        return ParseDeclarationList(new CssTokenStream(range), false, errors);
    }
    /// <summary>
    /// Reads until the stream ends, skipping whitespace and semicolon tokens. Each identifier token
    /// is pushed back and handed to mcl, which reads one declaration. A simple block throws
    /// InvalidOperationException, and any other token or value kind throws NotSupportedException.
    /// </summary>
    internal static DeclarationCollection ParseDeclarationList(CssTokenStream stream, bool strict, RuleCollection errors)
    {
        if (errors == null) errors = RuleCollection.Empty;
        DeclarationCollection declarations = new DeclarationCollection();
        while (!stream.IsAtEnd())
        {
            ComponentValueItem item = stream.Read();
            if (item.GetValueType() == ComponentValueType.SimpleBlock)
            {
                throw new InvalidOperationException(string.Format(StringTable.Lookup(678569270), item.GetSimpleBlock().ToString()));
            }
            // This test is true for everything except preserved whitespace and semicolon tokens,
            // which fall through and are skipped.
            if (item.GetValueType() != ComponentValueType.Preserved || item.GetPreservedToken().__ne21344cafc12eb069cfbe3db() != CssTokenType.WhitespaceToken && item.GetPreservedToken().__ne21344cafc12eb069cfbe3db() != CssTokenType.SemicolonToken)
            {
                if (item.GetValueType() == ComponentValueType.Preserved && item.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.IdentToken)
                {
                    // Rewinding by one lets mcl see the identifier that starts the declaration.
                    stream.Rewind(1);
                    ITextNode declaration = mcl(stream, strict, errors);
                    // A null declaration from mcl is dropped without an error.
                    if (declaration != null)
                    {
                        try
                        {
                            declarations.AddOrReplace(declaration);
                        }
                        catch (ArgumentException ex)
                        {
                            // An ArgumentException from AddOrReplace is swallowed for two
                            // particular component names, and that declaration is skipped. For any
                            // other name it is rethrown, with the type and keyword state of both
                            // the new and the existing entry.
                            if (declaration.ComponentName() == StringTable.Lookup(678569123) || declaration.ComponentName() == StringTable.Lookup(678569136))
                            {
                                continue;
                            }
                            throw new InvalidOperationException(string.Format(StringTable.Lookup(678569092), declaration.ComponentName(), declaration.GetType().FullName, declaration.IsKeyword(), declarations.Count, declarations[declaration.ComponentName()].GetType().FullName, declarations[declaration.ComponentName()].IsKeyword()), ex);
                        }
                    }
                }
                else
                {
                    if (item.GetValueType() == ComponentValueType.Preserved)
                    {
                        throw new NotSupportedException(string.Format(StringTable.Lookup(678574987), item.GetPreservedToken().__ne21344cafc12eb069cfbe3db(), item.GetPreservedToken().ToString(), stream.GetTarget().lff()));
                    }
                    throw new NotSupportedException(string.Format(StringTable.Lookup(678574955), item.GetValueType(), item.ToString()));
                }
            }
        }
        return declarations;
    }
    /// <summary>
    /// Reads one component value from the stream. Numbers, percentages and dimensions become
    /// lengths, and identifiers become one of three position kinds or a plain identifier value. A
    /// '!' followed by one keyword becomes Bang, a semicolon gives null, and any other token
    /// throws.
    /// </summary>
    internal static CssValue4 ParseComponentValue(CssTokenStream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678572967));
        }
        ComponentValueItem next;
        IStyleToken token;
        ComponentValueItem following;
        CssTokenType tokenType;
        string identifier;
        ComponentValueItem first = stream.Read();
        if (first == null)
        {
            throw new InvalidOperationException(StringTable.Lookup(678572988));
        }
        // A non-preserved item such as a block yields null, and that item has already been
        // consumed from the stream.
        if (first.GetValueType() != ComponentValueType.Preserved)
        {
            return null;
        }
        token = first.GetPreservedToken();
        tokenType = token.__ne21344cafc12eb069cfbe3db();
        DelimiterToken delimiter;
        string spacedKeyword, keyword;
        switch (tokenType)
        {
            case CssTokenType.NumberToken:
            case CssTokenType.PercentageToken:
            case CssTokenType.DimensionToken:
                // A numeric token that ToUnitValue cannot turn into a length gives null instead of
                // throwing.
                Nullable<CssLength2> length = ComponentBase.ToUnitValue((ComponentBase) token, null);
                if (!length.HasValue)
                {
                    return null;
                }
                return new CssValue4(length.Value);
            case CssTokenType.IdentToken:
                identifier = ((IdentifierNode) token).GetName();
                // The three identifiers are matched case-insensitively against the same
                // StringTable entries that BorderRightStyle prints for codes 10 to 12.
                if (identifier.Equals(StringTable.Lookup(678468093), StringComparison.OrdinalIgnoreCase))
                {
                    return new CssValue4(CssValue4.ValueKind.Left);
                }
                if (identifier.Equals(StringTable.Lookup(678468047), StringComparison.OrdinalIgnoreCase))
                {
                    return new CssValue4(CssValue4.ValueKind.Center);
                }
                if (identifier.Equals(StringTable.Lookup(678467897), StringComparison.OrdinalIgnoreCase))
                {
                    return new CssValue4(CssValue4.ValueKind.Right);
                }
                // Any other identifier is kept as its name.
                return new CssValue4(identifier);
            case CssTokenType.DelimToken:
                delimiter = (DelimiterToken) token;
                // Only '!' is accepted as a delimiter. The keyword after it may come after one
                // whitespace token and must match with an ordinal, case-sensitive comparison.
                if (delimiter.GetCharacter() == '!')
                {
                    next = stream.Read();
                    if (next == null)
                    {
                        throw new NotSupportedException(StringTable.Lookup(678572837));
                    }
                    if (next.GetValueType() != ComponentValueType.Preserved)
                    {
                        throw new NotSupportedException(string.Format(StringTable.Lookup(678572890), next.GetValueType()));
                    }
                    if (next.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.WhitespaceToken)
                    {
                        following = stream.Read();
                        if (following == null)
                        {
                            throw new NotSupportedException(StringTable.Lookup(678572762));
                        }
                        if (following.GetValueType() != ComponentValueType.Preserved)
                        {
                            throw new NotSupportedException(string.Format(StringTable.Lookup(678572639), following.GetValueType()));
                        }
                        if (following.GetPreservedToken().__ne21344cafc12eb069cfbe3db() != CssTokenType.IdentToken)
                        {
                            throw new NotSupportedException(string.Format(StringTable.Lookup(678572351), following.GetPreservedToken().__ne21344cafc12eb069cfbe3db()));
                        }
                        spacedKeyword = ((IdentifierNode) following.GetPreservedToken()).GetName();
                        // Example: '!', one whitespace token, then an identifier equal to the
                        // looked-up keyword gives Bang. A second whitespace token in place of that
                        // identifier throws.
                        if (string.Equals(StringTable.Lookup(678511640), spacedKeyword, StringComparison.Ordinal))
                        {
                            return new CssValue4(CssValue4.ValueKind.Bang);
                        }
                        throw new NotSupportedException(string.Format(StringTable.Lookup(678572266), spacedKeyword));
                    }
                    if (next.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.IdentToken)
                    {
                        keyword = ((IdentifierNode) next.GetPreservedToken()).GetName();
                        if (string.Equals(StringTable.Lookup(678511640), keyword, StringComparison.Ordinal))
                        {
                            return new CssValue4(CssValue4.ValueKind.Bang);
                        }
                        throw new NotSupportedException(string.Format(StringTable.Lookup(678573987), keyword));
                    }
                    throw new NotSupportedException(string.Format(StringTable.Lookup(678573841), next.GetPreservedToken().__ne21344cafc12eb069cfbe3db()));
                }
                throw new NotSupportedException(string.Format(StringTable.Lookup(678573771), delimiter.GetCharacter()));
            case CssTokenType.SemicolonToken:
                // A semicolon ends the value with null, and the semicolon itself has already been
                // consumed.
                return null;
            default:
                throw new NotSupportedException(string.Format(StringTable.Lookup(678573579), token.__ne21344cafc12eb069cfbe3db(), token.ToString()));
        }
    }
    /// <summary>
    /// Parses the range as a full stylesheet and flattens it. Each style rule or patchable at-rule
    /// then gets Next(sink) before being added to the sink's fme collection. Styled-element
    /// at-rules are only reported as errors, and any other node kind throws.
    /// </summary>
    internal static void ApplyDeclarations(RangeChain range, IResourceSink sink, RuleCollection errors)
    {
        if (errors == null) errors = RuleCollection.Empty;
        NodeReference reference;
        IPatchable patchable;
        IStyledElement styled;
        string message;
        foreach (INamed node in FlattenNodes(CssParser.ParseStylesheet(new CssTokenStream(range), errors), errors))
        {
            if ((reference = node as NodeReference) != null)
            {
                reference.Next(sink);
                sink.fme().Add(reference);
            }
            else
            if ((patchable = node as IPatchable) != null)
            {
                patchable.Next(sink);
                sink.fme().Add(patchable);
            }
            else
            if ((styled = node as IStyledElement) != null)
            {
                message = string.Format(StringTable.Lookup(678573646), ((FunctionValue) styled).__na92de8079ca398fb9d2d2d4f(), ((FunctionValue) styled).__na92de8079ca398fb9d2d2d4f(), sink.__na92de8079ca398fb9d2d2d4f(), sink.__na92de8079ca398fb9d2d2d4f());
                // The error is stored with a null location, so only the message identifies the
                // rule.
                errors.Add(new FileLocation(null, message));
            }
            else
            {
                if (node == null)
                {
                    // FlattenNodes drops null rules, so a null node is not expected here.
                    throw new NullReferenceException(StringTable.Lookup(678573534));
                }
                throw new InvalidOperationException(string.Format(StringTable.Lookup(678573328), node.GetType().FullName));
            }
        }
    }
}
