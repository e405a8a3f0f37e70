/*
 * Turns the raw top-level rule list from syntax analysis into parsed CSS objects, either as a
 * StyleSheet (ParseStylesheet) or as a flat rule list (ParseRules), and ParseNestedRules reuses
 * ParseRules for the body of a conditional group rule. Both top-level entry points take an
 * @charset only from index 0 and then route each raw rule by type. Qualified rules go through
 * ParseStyleRule, which parses the selector and then the curly block via ParseDeclarationBlock and
 * ParseDeclarationList. At-rules go through ParseAtRule, which dispatches on the keyword name.
 * ParseSimpleValue reads one value, including an !important flag, from the same CssValueParser3
 * cursor that declaration parsing advances.
 */
using System.Collections.Generic;

internal static partial class CssStylesheetParser
{
    /// <summary>
    /// Builds a stylesheet object from the list of raw top-level CSS rules
    /// </summary>
    internal static StyleSheet ParseStylesheet(List<IItemProvider> input, string url, MergeOptions2 cssOptions, ErrorReporter3 warnings)
    {
        // ParseAtRule calls warnings.bdbv directly for unsupported at-rules, so a null reporter
        // has to be replaced before any rule is parsed.
        if (warnings == null) warnings = ErrorReporter3.bdbu;
        // The list is indexed at position 0 just below, so a null or empty list must be rejected
        // before that read.
        if (SequenceUtilities.IsNullOrEmpty(input)) throw new System.ArgumentException("Input data cannot be NULL or empty", "input");

        var cssObjectModel = new StyleSheet(url);

        var index = 0;
        // The 'as' cast passes null to CharsetParameter.Parse when the first item is not an
        // AtKeywordRule; an @charset at any later position is not skipped and goes through
        // ParseAtRule in the loop instead.
        var charset = CharsetParameter.Parse(input[index] as AtKeywordRule);
        if (charset.HasValue)
        {
            // The '@charset' rule is consumed here and is not processed again below
            cssObjectModel.SetCharset(charset.Value.GetEncoding());
            index++;
        }

        for (var i = index; i < input.Count; i++)
        {
            var rule = input[i];
            // The list is expected to hold no nulls at this stage, so a null entry is reported as
            // an internal error instead of being skipped.
            if (rule == null) throw new System.InvalidOperationException("Internal error - NULL value in a top-level rule list after syntax analyzer");

            if (rule is RawStyleRule qualifiedRule)
            {
                // ParseStyleRule returns null when the selector cannot be parsed, and such a rule
                // is dropped without touching the stylesheet.
                var styleRule = ParseStyleRule(qualifiedRule, warnings);
                if (styleRule != null)
                {
                    // The bjsf check takes only the selector (xcn); when it returns false the
                    // whole rule is added and 'continue' skips the strategy checks, so the merge
                    // options are consulted only for a repeated selector.
                    if (!cssObjectModel.GetRuleSets().bjsf(styleRule.xcn()))
                    {
                        // There is no rule in the stylesheet with the same selector - simply add that rule
                        cssObjectModel.GetRuleSets().bjsf(styleRule);
                        continue;
                    }
                    // The exception below is raised for every repeated selector except one whose
                    // ToString is exactly ".style0"; the comparison is ordinal and case-sensitive,
                    // so ".Style0" still throws.
                    if (cssOptions.bdys() == MergeOptions2.MergeBehavior.Prohibit)
                    {
                        // Duplicate ".style0" rules are still allowed - their declarations are merged into the existing rule
                        if (styleRule.xcn().ToString() == ".style0")
                        {
                            // The later rule's declarations go into the earlier ruleset through
                            // MergeFrom with true, and the later rule itself is never added, so
                            // the stylesheet keeps one ruleset for that selector.
                            var existingRule = cssObjectModel.GetRuleSet(styleRule.xcn(), true);
                            existingRule.xco().MergeFrom(styleRule.xco(), true);
                            continue;
                        }
                        throw new System.InvalidOperationException(string.Format("Cannot add specified ruleset with {0} declarations(s) to '{1}' CSSOM, because there is another top-level ruleset with the same selector '{2}' in this CSSOM, " +
                            "and 'selector parsing strategy' option is set to 'prohibit'", styleRule.xco().Count, cssObjectModel.GetName(), styleRule.xcn().ToString()));
                    }
                    // MergeDifferent and MergeLastWins differ only in the boolean passed to bjsf
                    // together with the whole rule: false here, true below.
                    if (cssOptions.bdys() == MergeOptions2.MergeBehavior.MergeDifferent)
                    {
                        cssObjectModel.GetRuleSets().bjsf(styleRule, false);
                        continue;
                    }
                    if (cssOptions.bdys() == MergeOptions2.MergeBehavior.MergeLastWins)
                    {
                        cssObjectModel.GetRuleSets().bjsf(styleRule, true);
                        continue;
                    }
                    // Reached only for an enum value other than Prohibit, MergeDifferent or
                    // MergeLastWins.
                    throw new System.InvalidOperationException(string.Format("Internal error - Unknown value '{0}' of CssParsingOptions.DuplicateSelectorsSolvingStrategy enum", cssOptions.bdys().ToString()));
                } // End of 'if(styleRule != null)'
            }
            else if (rule is AtKeywordRule atRule)
            {
                AtRule cssomRule = ParseAtRule(atRule, warnings);
                // Unsupported at-rules are converted to "null"
                if (cssomRule != null)
                {
                    // A RuleType of 0 routes the rule through AddItem; every other type goes
                    // through Add.
                    if (cssomRule.RuleType() == 0)
                    {
                        cssObjectModel.AddItem(cssomRule);
                    }
                    else cssObjectModel.Add(cssomRule);
                }
            }
            else throw new System.InvalidOperationException(string.Format("Specified instance of type '{0}', which implements 'IRawRule', is unknown", rule.GetType().FullName));
        }
        return cssObjectModel;
    }

    /// <summary>
    /// Builds the list of parsed rules from the list of raw CSS rules
    /// </summary>
    internal static List<CssRule> ParseRules(List<IItemProvider> input, ErrorReporter3 warnings)
    {
        if (warnings == null) warnings = ErrorReporter3.bdbu;
        if (SequenceUtilities.IsNullOrEmpty(input)) throw new System.ArgumentException("Input data cannot be NULL or empty", "input");

        // Each raw rule yields at most one parsed rule, so the input count is an upper bound for
        // the capacity.
        var cssObjectModelRules = new List<CssRule>(input.Count); // preemptive allocation

        var s0 = 0;
        var charset = CharsetParameter.Parse(input[s0] as AtKeywordRule);
        // Unlike ParseStylesheet, which stores the encoding on the stylesheet, a leading @charset
        // is kept here as the first entry of the result list.
        if (charset.HasValue)
        {
            // The '@charset' rule can only be the first one
            cssObjectModelRules.Add(charset.Value);
            s0++;
        }

        for (var i = s0; i < input.Count; i++) // iterate all top-level raw rules
        {
            var rrl = input[i];
            if (rrl == null) throw new System.InvalidOperationException("Internal error - NULL value in a top-level rule list after syntax analyzer");

            if (rrl is RawStyleRule qualifiedRule) // regular style rule - ruleset
            {
                var styleRule = ParseStyleRule(qualifiedRule, warnings);
                // As in ParseStylesheet, a null result from an unparseable selector is dropped.
                if (styleRule != null) cssObjectModelRules.Add(styleRule);
            }
            else if (rrl is AtKeywordRule atRule) // at-rule
            {
                var cssomRule = ParseAtRule(atRule, warnings);

                // Unsupported at-rules are discarded silently
                if (cssomRule != null) cssObjectModelRules.Add(cssomRule);
            }
            else throw new System.InvalidOperationException(string.Format("Specified instance of type '{0}', which implements 'IRawRule', is unknown", rrl.GetType().FullName));
        }
        return cssObjectModelRules;
    }

    /// <summary>
    /// Builds parsed value of a style rule (selectors and the declaration block).
    /// </summary>
    private static StyleEntry ParseStyleRule(RawStyleRule input, ErrorReporter3 warnings)
    {
        // The selector is parsed first; a null result returns before the declaration block is
        // read, so the block's content is neither parsed nor warned about.
        SelectorList2 parsedSelector = SelectorParser.ParseComponents(input.Items(), warnings);
        if (parsedSelector == null) return null;
        // Provider() supplies the curly-bracket block; ParseDeclarationBlock throws
        // ArgumentNullException when it is null.
        CssDeclarationBlock declarationsBlock = ParseDeclarationBlock(input.Provider(), warnings);
        return new StyleEntry(parsedSelector, declarationsBlock);
    }

    /// <summary>
    /// Builds parsed at-rule
    /// </summary>
    /// <returns>
    /// Parsed at-rule, or <c>null</c> for currently unsupported at-rule.
    /// </returns>
    private static AtRule ParseAtRule(AtKeywordRule input, ErrorReporter3 warnings)
    {
        // Names are compared case-insensitively in a fixed order, so "MEDIA" and "media" reach the
        // same parser, and each recognised name hands the whole raw rule to its own parser, whose
        // result is returned as-is.
        var name = input.GetAtKeywordToken().GetLabel();
        if (name.Equals("charset", System.StringComparison.OrdinalIgnoreCase))
        {
            // A malformed @charset is returned as null and dropped like an unsupported rule.
            var parsedCharset = CharsetParameter.Parse(input);
            if (!parsedCharset.HasValue) return null;
            return parsedCharset.Value;
        }
        if (name.Equals("font-face", System.StringComparison.OrdinalIgnoreCase))
        {
            return FontFaceParser2.ParseFontFaceRule(input);
        }
        if (name.Equals("media", System.StringComparison.OrdinalIgnoreCase))
        {
            return DocumentModelFactory.CreateDocumentModel(input);
        }
        if (name.Equals("supports", System.StringComparison.OrdinalIgnoreCase))
        {
            return ConverterHelper.ConvertSource(input);
        }
        if (string.Equals(name, "page", System.StringComparison.OrdinalIgnoreCase))
        {
            return SettingsLoader.LoadSettings(input, warnings);
        }

        if (string.Equals(name, "namespace", System.StringComparison.OrdinalIgnoreCase))
        {
            return CssNamespaceParser.Parse(input, warnings);
        }

        // Any other name, for example "keyframes", produces a warning carrying the rule's source
        // span and a null result, which both callers skip.
        var msg = string.Format("At-rule '{0}' is not supported yet", name);
        warnings.bdbv(new ErrorDetails(input.GetSourceSpan(), msg));
        return null;
    }

    /// <summary>
    /// Builds the declaration block from the content of a curly-bracket block.
    /// </summary>
    private static CssDeclarationBlock ParseDeclarationBlock(TokenGroup input, ErrorReporter3 warnings)
    {
        if (input == null) throw new System.ArgumentNullException("input");
        var declarationsBlock = new CssDeclarationBlock();
        // An empty element list returns an empty block before the bracket kinds are even checked.
        if (input.GetElements().Count == 0) return declarationsBlock; // empty block - no declarations added at all

        // Because && binds tighter than ||, the block is rejected when the opening token is not
        // '{' or when a closing token exists and is not '}'; a block with no closing token is
        // still parsed, and a rejected block returns empty with no warning.
        if (input.GetOpeningToken().ValueKind() != CssTokenKind.OpeningCurlyBracketToken || input.GetClosingToken() != null
            && input.GetClosingToken().ValueKind() != CssTokenKind.ClosingCurlyBracketToken) return declarationsBlock; // invalid block

        var contentEnumerator = new CssValueParser3(input);
        // Declarations from a regular style rule are parsed with importantOnly set to false.
        return ParseDeclarationList(contentEnumerator, false, warnings);
    }

    /// <summary>
    /// Collects a list of CSS declarations
    /// </summary>
    internal static CssDeclarationBlock ParseDeclarationList(CssValueParser3 input, bool importantOnly, ErrorReporter3 warnings)
    {
        if (warnings == null) warnings = ErrorReporter3.bdbu;
        var declarationsBlock = new CssDeclarationBlock();
        // The loop and bsnv share one cursor, so each iteration starts wherever the previous
        // declaration's parsing stopped.
        while (!input.IsAtEnd()) // while data is NOT depleted
        {
            var entity = input.Next();
            if (entity.qzx() == ComponentValue2.ContentType2.SimpleBlock)
            {
                // A nested {} block is not allowed inside of a declaration block
                throw new System.InvalidOperationException(string.Format("Parser error - SimpleBlock with content '{0}' should not be inside of content of a declaration block",
                    entity.qzv().ToString()));
            }

            // Whitespace and semicolon tokens between declarations don't influence parsing and are skipped
            if (entity.qzx() == ComponentValue2.ContentType2.PreservedToken
                && (entity.qzu().ValueKind() == CssTokenKind.WhitespaceToken
                || entity.qzu().ValueKind() == CssTokenKind.SemicolonToken)) continue;

            if (entity.qzx() == ComponentValue2.ContentType2.PreservedToken && entity.qzu().ValueKind() == CssTokenKind.IdentToken) // beginning of the declaration
            {
                // Next has already consumed the identifier, so stepping back one position lets
                // bsnv start at the property name; without it the name would be lost.
                input.Rewind(1); // NOT to miss the current Ident token when consuming the declaration

                var declaration = bsnv(input, importantOnly, warnings);
                // A null result from bsnv is skipped and the loop resumes from the cursor position
                // bsnv left behind.
                if (declaration == null) continue;
                try
                {
                    // AddOrReplace signals a clash with an existing declaration by throwing
                    // ArgumentException, as the catch below relies on.
                    declarationsBlock.AddOrReplace(declaration);
                }
                catch (System.ArgumentException ex)
                {
                    // Duplicate 'border-right' and 'border-bottom' declarations are ignored
                    if (declaration.PropertyName() == "border-right" || declaration.PropertyName() == "border-bottom") continue;
                    // Every other name clash is rethrown with both declarations' names, types and
                    // values, keeping the original exception as the inner one.
                    throw new System.InvalidOperationException(string.Format("Cannot add correctly parsed CSS declaration '{0}' of type '{1}' with value '{2}' to the declaration block with {3} declarations, because it already contains a declaration with the same name, that is of type '{4}' and has a value '{5}'",
                        declaration.PropertyName(), declaration.GetType().FullName, declaration.__n8b160fd812a032edac2bc60a(), declarationsBlock.Count,
                        declarationsBlock[declaration.PropertyName()].GetType().FullName, declarationsBlock[declaration.PropertyName()].__n8b160fd812a032edac2bc60a()), ex);
                }
                continue;
            }

            // A preserved token of any other kind at the start of a declaration throws, and
            // content types other than preserved tokens and simple blocks fall through to the last
            // throw.
            if (entity.qzx() == ComponentValue2.ContentType2.PreservedToken)
                throw new System.NotSupportedException(string.Format(
                    "Internal error - Preserved token with type '{0}' and content '{1}' is not permitted in declaration block. Overall content of input Simple block is '{2}'.",
                    entity.qzu().ValueKind(), entity.qzu().ToString(), input.Source().aruc()));
            throw new System.NotSupportedException(string.Format(
                "Internal error - Unknown combination of ContentType ('{0}') in ComponentValue and its content '{1}'", entity.qzx(), entity.ToString()));
        }
        return declarationsBlock;
    } // End of method

    /// <summary>
    /// Consumes one entity, or up to three for "!important", from inputSource and maps it to a
    /// CssValue5; it returns null for a non-token entity, an unconvertible number or a semicolon,
    /// and throws for every other token it does not handle.
    /// </summary>
    internal static CssValue5 ParseSimpleValue(CssValueParser3 inputSource)
    {
        if (inputSource == null) throw new System.ArgumentNullException("inputSource");

        // A null from Next means the source is depleted, which the caller is expected to check for
        // beforehand, so it is treated as an internal error.
        var nextEntity = inputSource.Next();
        if (nextEntity == null)
            throw new System.InvalidOperationException(
                "Internal error - Input Simple Block Source should not be depleted (EOF) while trying to consume one simple value");

        // The value must be a consumed Preserved token
        if (nextEntity.qzx() != ComponentValue2.ContentType2.PreservedToken)
            return null;

        var preservedToken = nextEntity.qzu();
        var tokenType = preservedToken.ValueKind();
        switch (tokenType)
        {
            case CssTokenKind.IdentToken:
                var identToken = (IdentifierToken)preservedToken;
                var value = identToken.GetLabel();

                // Special CSS-wide keywords
                if (value.Equals("inherit", System.StringComparison.OrdinalIgnoreCase))
                    return new CssValue5(CssValue5.ContentKind.Inherit);
                if (value.Equals("initial", System.StringComparison.OrdinalIgnoreCase))
                    return new CssValue5(CssValue5.ContentKind.Initial);
                if (value.Equals("unset", System.StringComparison.OrdinalIgnoreCase))
                    return new CssValue5(CssValue5.ContentKind.Unset);

                // Any other identifier is a keyword value (e.g. "black", "lighter")
                return new CssValue5(value);

            case CssTokenKind.DimensionToken:
            case CssTokenKind.PercentageToken:
            case CssTokenKind.NumberToken:
                // Dimension, percentage and number tokens share one conversion; when ToLength
                // gives no value the method returns null rather than throwing.
                var length = NumericToken.ToLength((NumericToken)preservedToken, null); // pass a warnings log as null since we're not going to use it here
                return length.HasValue ? new CssValue5(length.Value) : null;

            case CssTokenKind.DelimToken:
                var delim = (DelimiterOrigin)preservedToken;
                var delimValue = delim.GetOriginChar();
                // Two spellings are accepted: "!important" and "! important" with a single
                // whitespace token between them, the word in any case; for example "! IMPORTANT"
                // consumes three entities and returns ImportantFlag, while any other follow-up
                // token throws.
                if (delimValue == '!')
                {
                    // possible "!important" flag
                    var secondPreservedToken = inputSource.Next();
                    if (secondPreservedToken == null)
                        throw new System.NotSupportedException(
                            "Internal error - Delim Token with value '!', after which the simple block source is depleted");
                    if (secondPreservedToken.qzx() != ComponentValue2.ContentType2.PreservedToken)
                        throw new System.NotSupportedException(string.Format(
                            "Internal error - Delim Token with value '!', after which the '{0}' entity has occured, while Preserved token is expecting", secondPreservedToken.qzx()));
                    if (secondPreservedToken.qzu().ValueKind() == CssTokenKind.WhitespaceToken)
                    {
                        var thirdPreservedToken = inputSource.Next();
                        if (thirdPreservedToken == null)
                            throw new System.NotSupportedException(
                                "Internal error - Delim Token with value '!', followed by a Whitespace token, after which the simple block source is depleted");
                        if (thirdPreservedToken.qzx() != ComponentValue2.ContentType2.PreservedToken)
                            throw new System.NotSupportedException(string.Format(
                                "Internal error - Delim Token with value '!', followed by a Whitespace token, after which the '{0}' entity has occured, while Preserved token is expecting", thirdPreservedToken.qzx()));
                        if (thirdPreservedToken.qzu().ValueKind() != CssTokenKind.IdentToken)
                            throw new System.NotSupportedException(string.Format(
                                "Internal error - Delim Token with value '!', followed by a Whitespace token, after which the Preserved token of '{0}' type has occured, while Ident token is expecting",
                                thirdPreservedToken.qzu().ValueKind()));
                        var flagValue = ((IdentifierToken)thirdPreservedToken.qzu()).GetLabel();
                        // The Ident token must be "important" in any letter case
                        if (string.Equals("important", flagValue, System.StringComparison.OrdinalIgnoreCase))
                        {
                            return new CssValue5(CssValue5.ContentKind.ImportantFlag);
                        }
                        throw new System.NotSupportedException(string.Format(
                            "Internal error - Delim Token with value '!', followed by a Whitespace token, is followed by a Preserved token of Ident type, but its value is '{0}', while only 'important' keyword is expecting", flagValue));
                    }
                    if (secondPreservedToken.qzu().ValueKind() == CssTokenKind.IdentToken)
                    {
                        var flagValue = ((IdentifierToken)secondPreservedToken.qzu()).GetLabel();
                        if (string.Equals("important", flagValue, System.StringComparison.OrdinalIgnoreCase))
                        {
                            return new CssValue5(CssValue5.ContentKind.ImportantFlag);
                        }
                        throw new System.NotSupportedException(string.Format(
                            "Internal error - Delim Token with value '!' is immediately followed by a Preserved token of Ident type, but its value is '{0}', while only 'important' keyword is expecting", flagValue));
                    }
                    throw new System.NotSupportedException(string.Format(
                        "Internal error - Delim Token with value '!' is immediately followed by a Preserved token of '{0}' type, while only Ident token and Whitespace token are allowed", secondPreservedToken.qzu().ValueKind()));
                }
                // Unsupported Delim Tokens
                throw new System.NotSupportedException(string.Format(
                    "Internal error - Unsupported Delim Token with value '{0}'", delimValue));

            // The semicolon has already been consumed by Next, and the null result tells the
            // caller that no value was read.
            case CssTokenKind.SemicolonToken:
                return null;

            default:
                // Any token kind not listed above throws NotSupportedException, with its kind and
                // text in the message.
                throw new System.NotSupportedException(string.Format(
                    "Internal error - Unsupported token type '{0}' with value '{1}'", preservedToken.ValueKind(), preservedToken.ToString()));
        }
    } // End of 'ReturnValue' method

    #region Nested at-rules processing (@media etc.)

    /// <summary>
    /// Parses the rules nested inside of a conditional group at-rule (like @media or @supports)
    /// and adds them to the children of the target rule
    /// </summary>
    internal static void ParseNestedRules(TokenGroup input, CompositeNode2 target, ErrorReporter3 warnings)
    {
        if (warnings == null) warnings = ErrorReporter3.bdbu;
        // The block's tokens are regrouped into raw rules by CssComponentParser.ParseRuleList and
        // then parsed by ParseRules, so unsupported at-rules and unparseable selectors inside the
        // block are dropped just as at top level.
        var rules = ParseRules(CssComponentParser.ParseRuleList(new CssValueParser3(input)), warnings);
        foreach (var rule in rules)
        {
            // The type checks run in order: style rules, then IPlacedElement, then INamedItem, so
            // a rule implementing both interfaces is added as a child; SetNext(target) is called
            // before each rule is added to the children.
            if (rule is StyleEntry styleRule)
            {
                styleRule.SetNext(target);
                target.Children().Add(styleRule);
                continue;
            }
            if (rule is IPlacedElement condGroupRule) // condition group rules may be nested
            {
                condGroupRule.SetNext(target);
                target.Children().Add(condGroupRule);
                continue;
            }
            if (rule is INamedItem nonNestedRule) // non-nested at-rules cannot be placed inside of a conditional group rule
            {
                var message = string.Format(
                    "Parse error - Non-nested at-rule '{0}-{1}' (that implements INonNestedAtRule) cannot be nested inside conditional group at-rule '{2}-{3}'",
                    nonNestedRule.__n85da2ea614efab0d9b04331e(), nonNestedRule.RuleType(),
                    target.__n85da2ea614efab0d9b04331e(), target.RuleType());
                // The misplaced rule is reported with a null source span and skipped, and the
                // remaining nested rules are still processed.
                warnings.bdbv(new ErrorDetails(null, message));
                continue;
            }
            // ParseRules drops null rules, so a null entry is not expected here.
            if (rule == null)
            {
                throw new System.NullReferenceException("Internal error - ICssRule instance cannot be NULL at this point");
            }
            // Any other rule type is an internal error.
            throw new System.InvalidOperationException(string.Format("Internal error - Unknown implementation of the 'ICssRule' interface: '{0}'", rule.GetType().FullName));
        }
    }
    #endregion
} // End of class
