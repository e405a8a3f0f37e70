/*
 * Turns the raw top-level rules from the CSS syntax pass into rule objects, either as a
 * CssStyleSheet (ParseStyleSheet) or as a flat list (ParseRuleList). Both entry points probe only
 * the first raw rule for a charset at-rule. They then send each SimpleBlockContainer to
 * ParseRuleSet, which pairs a parsed selector with a declaration block, and each CssAtRule to
 * ParseAtRule, which dispatches on the at-keyword name. ParseDeclarations walks declaration text
 * through a CssTokenReader, ParseComponentValue reads one value token, and ParseNestedRules reuses
 * ParseRuleList for a grouping at-rule's body. Recoverable problems go to the ItemCollection3
 * handler; malformed structure throws.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Viewer.HtmlCss.Css.Parsing;

internal static partial class CssRuleParser
{
    /// <summary>
    /// Builds a stylesheet named sourceName; a ruleset whose selector is already present is
    /// resolved by the mode returned from cssParsingOptions.bxfn(). Throws ArgumentException for a
    /// null or empty list, and InvalidOperationException for null entries, unknown rule types,
    /// prohibited duplicates and unknown modes.
    /// </summary>
    internal static CssStyleSheet ParseStyleSheet(List<ISectionsHolder> generalRuleList, string sourceName, MergeOptions3 cssParsingOptions, ItemCollection3 errorHandler)
    {
        // A null handler is swapped for ItemCollection3.bbmo, so the Add calls further down never
        // run on null.
        if (errorHandler == null) errorHandler = ItemCollection3.bbmo;
        // The empty check has to come first, because the charset probe below reads index 0
        // unconditionally.
        if (CollectionExtensions.IsNullOrEmpty<ISectionsHolder>(generalRuleList))
        {
            throw new ArgumentException("Input data cannot be NULL or empty", "input");
        }

        CssStyleSheet cssStyleSheet = new CssStyleSheet(sourceName);
        SelectorRule ruleSet1;
        int index = 0, i; ISectionsHolder currentRule; ComparisonBase2 atRule1; SimpleBlockContainer previousRuleSet; CssAtRule atRule; CharsetRule? charsetRule;
        // Only the first entry is probed. When it parses as a charset, its encoding is stored and
        // the loop starts at 1, so it is not parsed a second time. A charset at-rule anywhere else
        // reaches ParseAtRule like any other at-rule.
        if ((charsetRule = CharsetRule.Parse(generalRuleList[index] as CssAtRule, errorHandler)).HasValue == true)
        {
            cssStyleSheet.SetCharset(charsetRule.Value.Encoding());
            index++;
        }

        for (i = index; i < generalRuleList.Count; i++)
        {
            currentRule = generalRuleList[i];
            if (currentRule == null)
            {
                throw new InvalidOperationException("Internal error - NULL value in a top-level rule list after syntax analyzer");
            }
            if ((previousRuleSet = currentRule as SimpleBlockContainer) != null)
            {
                // Ruleset
                ruleSet1 = ParseRuleSet(previousRuleSet, errorHandler);
                // ParseRuleSet returns null when the selector fails to parse; that ruleset is
                // skipped and the rest of the list is still parsed.
                if (ruleSet1 != null)
                {
                    // The selector overload of ayei decides the path: a new selector is added with
                    // the single-argument call, and a repeated one goes to the mode branches
                    // below.
                    if (cssStyleSheet.GetRuleSets().ayei(ruleSet1.GetSelector()) == false)
                    {
                        cssStyleSheet.GetRuleSets().ayei(ruleSet1);
                    }
                    else
                    {
                        // a ruleset with such selector already exists in a CSSOM
                        if (cssParsingOptions.bxfn() == MergeOptions3.MergeMode.Prohibit)
                        {
                            // Under Prohibit, a repeated '.style0' selector is the one exception:
                            // its declarations are copied into the existing ruleset through
                            // InjectFrom instead of raising the error. Any other repeated
                            // selector, such as a second 'p', throws.
                            if (ruleSet1.GetSelector().ToString() == ".style0")
                            {
                                cssStyleSheet.SelectRuleSet(ruleSet1.GetSelector(), true).GetDeclarationBlock().InjectFrom(ruleSet1.GetDeclarationBlock(), true);
                            }
                            else
                            {
                                throw new InvalidOperationException(string.Format("Cannot add specified ruleset with {0} declarations(s) to '{1}' CSSOM, because there is another top-level ruleset with the same selector '{2}' in this CSSOM, and 'selector parsing strategy' option is set to 'prohibit'", ruleSet1.GetDeclarationBlock().Count, cssStyleSheet.GetStylesheetName(), ruleSet1.GetSelector()));
                            }

                        }
                        else if (cssParsingOptions.bxfn() == MergeOptions3.MergeMode.MergeDifferent)
                        {
                            // The flag passed to ayei is false here and true for MergeLastWins;
                            // that flag is the only difference between the two merge modes in this
                            // method.
                            cssStyleSheet.GetRuleSets().ayei(ruleSet1, false);
                        }
                        else if (cssParsingOptions.bxfn() == MergeOptions3.MergeMode.MergeLastWins)
                        {
                            cssStyleSheet.GetRuleSets().ayei(ruleSet1, true);
                        }
                        else
                        {
                            throw new InvalidOperationException(string.Format("Internal error - Unknown value '{0}' of CssParsingOptions.DuplicateSelectorsSolvingStrategy enum", cssParsingOptions.bxfn().ToString()));
                        }
                    }
                }
            }
            else if ((atRule = currentRule as CssAtRule) != null)
            {
                atRule1 = ParseAtRule(atRule, errorHandler);
                if (atRule1 != null)
                {
                    // Rules of kind NonNestedAtRule go through TryInsertRule after the cast to
                    // CssRule2; every other at-rule kind is appended with Add.
                    if (atRule1.RuleKind() == ajd.NonNestedAtRule)
                    {
                        cssStyleSheet.TryInsertRule((CssRule2)atRule1);
                    }
                    else
                    {
                        cssStyleSheet.Add(atRule1);
                    }
                }
            }
            else
            {
                throw new InvalidOperationException(string.Format("Specified instance of type '{0}', which implements 'IRawRule', is unknown", currentRule.GetType().FullName));
            }
        }

        return cssStyleSheet;
    }

    /// <summary>
    /// Performs the same walk as ParseStyleSheet but builds no stylesheet. Rules come back in input
    /// order, duplicate selectors are all kept, and a leading charset becomes the first item.
    /// Rulesets whose selector fails and at-rules that ParseAtRule rejects are left out, so the
    /// result can be shorter than the input.
    /// </summary>
    internal static List<CssRule2> ParseRuleList(List<ISectionsHolder> generalRuleList, ItemCollection3 errorHandler)
    {
        if (errorHandler == null) errorHandler = ItemCollection3.bbmo;
        if (CollectionExtensions.IsNullOrEmpty<ISectionsHolder>(generalRuleList))
        {
            throw new ArgumentException("Input data cannot be NULL or empty", "input");
        }

        // Capacity is the input count, because each raw rule yields at most one result.
        List<CssRule2> ruleList = new List<CssRule2>(generalRuleList.Count); int i;
        CharsetRule? charsetRule;
        // i is set to 0 inside the index expression, so the loop below starts after the charset
        // when one was found.
        if ((charsetRule = CharsetRule.Parse(generalRuleList[i = 0] as CssAtRule, errorHandler)).HasValue == true)
        {
            ruleList.Add(charsetRule.Value);
            i++;
        }
        for (; i < generalRuleList.Count; i++)
        {
            ISectionsHolder rule = generalRuleList[i];
            if (rule == null)
            {
                throw new InvalidOperationException("Internal error - NULL value in a top-level rule list after syntax analyzer");
            }

            if (rule is SimpleBlockContainer)
            {
                // Ruleset
                SelectorRule ruleSet = ParseRuleSet((SimpleBlockContainer)rule, errorHandler);
                // A null rule, from a selector that does not parse, is dropped.
                if (ruleSet != null)
                {
                    ruleList.Add(ruleSet);
                }
            }
            else if (rule is CssAtRule)
            {
                // at-rule
                ComparisonBase2 atRule = ParseAtRule((CssAtRule)rule, errorHandler);
                if (atRule != null)
                {
                    // The cast assumes every non-null ComparisonBase2 from ParseAtRule is also a
                    // CssRule2; any other result throws InvalidCastException.
                    ruleList.Add((CssRule2)atRule);
                }
            }
            else
            {
                throw new InvalidOperationException(string.Format("Specified instance of type '{0}', which implements 'IRawRule', is unknown", rule.GetType().FullName));
            }
        }

        return ruleList;
    }

    /// <summary>
    /// Sections() feeds the selector parser and Header() feeds the declaration block. When the
    /// selector yields null, null is returned before the declaration block is parsed at all.
    /// </summary>
    static SelectorRule ParseRuleSet(SimpleBlockContainer rawRuleSet, ItemCollection3 errorHandler)
    {
        GroupedSelector selector = CssSelectorParser.ParseComponents(rawRuleSet.Sections(), errorHandler);
        if (selector == null)
        {
            return null;
        }

        DeclarationBlock declarationBlock = ParseDeclarationBlock(rawRuleSet.Header(), errorHandler);
        var ruleSet = new SelectorRule(selector, declarationBlock);
        return ruleSet;
    }

    static ComparisonBase2 ParseAtRule(CssAtRule rawAtRule, ItemCollection3 errorHandler)
    {
        string ruleName = rawAtRule.GetAtKeywordToken().GetName();
        if (ruleName.Equals("charset", StringComparison.OrdinalIgnoreCase) == true)
        {
            // A charset that fails to parse returns null rather than a default value, so the
            // caller skips it.
            CharsetRule? parsedCharset = CharsetRule.Parse(rawAtRule, errorHandler);
            if (parsedCharset.HasValue == false)
            {
                return null;
            }
            return parsedCharset.Value;
        }
        else if (ruleName.Equals("font-face", StringComparison.OrdinalIgnoreCase) == true)
        {
            return FontFaceParser.ParseFontFaceRule(rawAtRule);
        }
        else if (ruleName.Equals("media", StringComparison.OrdinalIgnoreCase) == true)
        {
            return DocumentFactory4.BuildLoadSettings(rawAtRule);
        }
        else if (ruleName.Equals("supports", StringComparison.OrdinalIgnoreCase) == true)
        {
            return DocumentLoader8.CreateSource(rawAtRule);
        }
        else if (string.Equals(ruleName, "page", StringComparison.OrdinalIgnoreCase))
        {
            return global::FileInfoReader.ReadFileInfo(rawAtRule, errorHandler);
        }
        else if (String.Equals(ruleName, "namespace", StringComparison.OrdinalIgnoreCase))
        {
            return global::NamespaceRuleParser.ParseNamespaceRule(rawAtRule, errorHandler);
        }
        else
        {
            string errorMessage = string.Format("At-rule '{0}' is not supported yet", ruleName);
            errorHandler.Add(new ParseError(rawAtRule.GetSourceSpan(), errorMessage));
        }
        return null;
    }

    /// <summary>
    /// Throws ArgumentNullException on null input. An empty body, or a body not opened by '{',
    /// gives an empty DeclarationBlock without reporting an error.
    /// </summary>
    static DeclarationBlock ParseDeclarationBlock(SimpleBlock2 rawSimpleBlock, ItemCollection3 errorHandler)
    {
        if (rawSimpleBlock == null) { throw new System.ArgumentNullException("input"); }

        var block = new DeclarationBlock();
        if (rawSimpleBlock.aqiv().Count == 0) { return block; }
        // && binds tighter than ||, so this reads A || (B && C). A missing closing token (aqiw()
        // null) is accepted; only a present token of another type rejects the block.
        if (rawSimpleBlock.aqiu().Shape() != CssTokenType.OpeningCurlyBracketToken || rawSimpleBlock.aqiw() != null && rawSimpleBlock.aqiw().Shape() != CssTokenType.ClosingCurlyBracketToken)
        {
            return block;
        }
        // Declarations in a ruleset body are always parsed with cascadedPropertiesMode off.
        return ParseDeclarations(new CssTokenReader(rawSimpleBlock), false, errorHandler);
    }

    /// <summary>
    /// Reads declarations until azub() reports true. Whitespace and semicolons between declarations
    /// are skipped, and each ident token starts a declaration read by bjld. A nested simple block
    /// or any other token throws, so the input must already be a flat declaration list. A null
    /// declaration from bjld is skipped.
    /// </summary>
    internal static DeclarationBlock ParseDeclarations(CssTokenReader inputSource, bool cascadedPropertiesMode, ItemCollection3 errorHandler)
    {
        if (errorHandler == null) errorHandler = ItemCollection3.bbmo;
        var block = new DeclarationBlock();
        ComponentValue parseValue;
        while (inputSource.azub() == false)
        {
            parseValue = inputSource.azuf();
            if (parseValue.ReadContentType() == ComponentValueType.SimpleBlock)
            {
                throw new InvalidOperationException(string.Format("Parser error - SimpleBlock with content '{0}' should not be inside of content of a declaration block", parseValue.GetSimpleBlock().ToString()));
            }

            if (parseValue.ReadContentType() == ComponentValueType.PreservedToken && (parseValue.GetPreservedToken().Shape() == CssTokenType.WhitespaceToken || parseValue.GetPreservedToken().Shape() == CssTokenType.SemicolonToken))
            {
                continue;
            }
            if (parseValue.ReadContentType() == ComponentValueType.PreservedToken && parseValue.GetPreservedToken().Shape() == CssTokenType.IdentToken)
            {
                inputSource.azuj(1);
                IVersionedItem declaration = bjld(inputSource, cascadedPropertiesMode, errorHandler);
                if (declaration != null)
                {
                    // SetDeclaration throws ArgumentException when the block already holds a
                    // declaration of the same name, and that exception is handled below.
                    try
                    {
                        block.SetDeclaration(declaration);
                    }
                    catch (ArgumentException exc)
                    {
                        // A repeated 'border-right' or 'border-bottom' is dropped and parsing
                        // moves on. Any other repeated name is rethrown as
                        // InvalidOperationException, with the original exception attached as
                        // inner.
                        if (declaration.Version() == "border-right" || declaration.Version() == "border-bottom")
                        {
                            continue;
                        }
                        throw new System.InvalidOperationException(string.Format("Cannot add correctly parsed CSS declaration '{0}' of type '{1}' with value '{2}' to the declaration block with {3} declarations, because it already contains a declaration with the same name, that is of type '{4}' and has a value '{5}'", declaration.Version(), declaration.GetType().FullName, declaration.Revision(), block.Count, block[declaration.Version()].GetType().FullName, block[declaration.Version()].Revision()), exc);
                    }
                }
            }
            else
            {
                if (parseValue.ReadContentType() == ComponentValueType.PreservedToken)
                {
                    // Anythnig else is an error 
                    throw new NotSupportedException(string.Format("Internal error - Preserved token with type '{0}' and content '{1}' is not permitted in declaration block. Overall content of input Simple block is '{2}'.", parseValue.GetPreservedToken().Shape(), parseValue.GetPreservedToken().ToString(), inputSource.Range().bhjc()));
                }
                else
                {
                    throw new NotSupportedException(string.Format("Internal error - Unknown combination of ContentType ('{0}') in ComponentValue and its content '{1}'", parseValue.ReadContentType(), parseValue.ToString()));
                }
            }
        }
        return block;
    }

    /// <summary>
    /// Reads exactly one component value and maps it to a CssValue4. Returns null for a non-token
    /// component, for a numeric token that yields no measurement and for a semicolon, so callers
    /// cannot tell these cases apart. Throws when the reader is null or already depleted, and for
    /// any other token type.
    /// </summary>
    internal static CssValue4 ParseComponentValue(CssTokenReader inputSource)
    {
        if (inputSource == null) { throw new System.ArgumentNullException("inputSource"); }

        ComponentValue inputValue1 = inputSource.azuf();
        if (inputValue1 == null) { throw new InvalidOperationException("Internal error - Input Simple Block Source should not be depleted (EOF) while trying to consume one simple value"); }
        if (inputValue1.ReadContentType() != ComponentValueType.PreservedToken) { return null; }

        CssTokenType tokenType = inputValue1.GetPreservedToken().Shape();
        if (tokenType == CssTokenType.IdentToken)
        {
            string policyValue = ((IdentifierToken2)inputValue1.GetPreservedToken()).GetName();
            // The CSS-wide keywords are matched ignoring case, so 'INHERIT' gives Inherit. Any
            // other ident, such as 'bold', becomes a CssValue4 holding the name as written.
            if (policyValue.Equals("inherit", StringComparison.OrdinalIgnoreCase) == true)
            {
                return new CssValue4(CssValue4.ValueKind.Inherit);
            }
            else if (policyValue.Equals("initial", StringComparison.OrdinalIgnoreCase) == true)
            {
                return new CssValue4(CssValue4.ValueKind.Initial);
            }
            else if (policyValue.Equals("unset", StringComparison.OrdinalIgnoreCase) == true)
            {
                return new CssValue4(CssValue4.ValueKind.Unset);
            }
            else
            {
                return new CssValue4(policyValue);
            }
        }
        if (tokenType == CssTokenType.DelimToken)
        {
            DelimToken delimToken = ((DelimToken)inputValue1.GetPreservedToken());
            // Only '!' is accepted as a delimiter, and it must lead to 'important'. Both
            // '!important' and '! important' give Important, but just one whitespace token is
            // skipped, so a second whitespace token throws.
            if (delimToken.abyy() == '!')
            {
                ComponentValue delimValue1 = inputSource.azuf();
                if (delimValue1 == null) { throw new NotSupportedException("Internal error - Delim Token with value '!', after which the simple block source is depleted"); }
                if (delimValue1.ReadContentType() != ComponentValueType.PreservedToken) { throw new NotSupportedException(string.Format("Internal error - Delim Token with value '!', after which the '{0}' entity has occured, while Preserved token is expecting", delimValue1.ReadContentType())); }

                var importantValue = delimValue1.GetPreservedToken();
                if (importantValue.Shape() == CssTokenType.WhitespaceToken)
                {
                    ComponentValue importantValue1 = inputSource.azuf();
                    if (importantValue1 == null) { throw new NotSupportedException("Internal error - Delim Token with value '!', followed by a Whitespace token, after which the simple block source is depleted"); }
                    if (importantValue1.ReadContentType() != ComponentValueType.PreservedToken) { throw new NotSupportedException(string.Format("Internal error - Delim Token with value '!', followed by a Whitespace token, after which the '{0}' entity has occured, while Preserved token is expecting", importantValue1.ReadContentType())); }
                    if (importantValue1.GetPreservedToken().Shape() != CssTokenType.IdentToken) { throw new NotSupportedException(string.Format("Internal error - Delim Token with value '!', followed by a Whitespace token, after which the Preserved token of '{0}' type has occured, while Ident token is expecting", importantValue1.GetPreservedToken().Shape())); }

                    var importantValue2 = ((IdentifierToken2)importantValue1.GetPreservedToken()).GetName();
                    // Compared ordinally ignoring case, so any letter case matches.
                    if (String.Equals("important", importantValue2, StringComparison.OrdinalIgnoreCase))
                    {
                        return new CssValue4(CssValue4.ValueKind.Important);
                    }
                    throw new NotSupportedException(string.Format("Internal error - Delim Token with value '!', followed by a Whitespace token, is followed by a Preserved token of Ident type, but its value is '{0}', while only 'important' keyword is expecting", importantValue2));
                }
                else if (importantValue.Shape() == CssTokenType.IdentToken)
                {
                    var importantValue3 = ((IdentifierToken2)importantValue).GetName();
                    if (String.Equals("important", importantValue3, StringComparison.OrdinalIgnoreCase))
                    {
                        return new CssValue4(CssValue4.ValueKind.Important);
                    }
                    throw new NotSupportedException(string.Format("Internal error - Delim Token with value '!' is immediately followed by a Preserved token of Ident type, but its value is '{0}', while only 'important' keyword is expecting", importantValue3));
                }
                else
                {
                    throw new NotSupportedException(string.Format("Internal error - Delim Token with value '!' is immediately followed by a Preserved token of '{0}' type, while only Ident token and Whitespace token are allowed", delimValue1.GetPreservedToken().Shape()));
                }
            }
            else
            {
                throw new NotSupportedException(string.Format("Internal error - Unsupported Delim Token with value '{0}'", delimToken.abyy()));
            }
        }
        if (tokenType == CssTokenType.NumberToken || tokenType == CssTokenType.PercentageToken || tokenType == CssTokenType.DimensionToken)
        {
            // Number, percentage and dimension tokens go through NumericTokenBase.ToMeasurement
            // with a null second argument; a result without a value becomes null rather than an
            // error.
            CssLength2? measurement = NumericTokenBase.ToMeasurement((NumericTokenBase)inputValue1.GetPreservedToken(), null);
            if (!measurement.HasValue)
            {
                return null;
            }
            return new CssValue4(measurement.Value);
        }
        // A semicolon right away means no value was given, and null is returned.
        if (tokenType == CssTokenType.SemicolonToken)
        {
            return null;
        }
        throw new NotSupportedException(string.Format("Internal error - Unsupported token type '{0}' with value '{1}'", inputValue1.GetPreservedToken().Shape(), inputValue1.GetPreservedToken().ToString()));
    }

    /// <summary>
    /// Parses the body of a grouping at-rule into ownerParent's children.
    /// CssTreeBuilder.ParseComponentRules turns the block into raw rules, which then pass through
    /// ParseRuleList, so an empty raw list throws ArgumentException there. Rulesets and
    /// IFontResource rules are linked to the owner with SetNext before they are added to its
    /// children.
    /// </summary>
    internal static void ParseNestedRules(SimpleBlock2 atRulePreludeSimpleBlock, ElementGroup ownerParent, ItemCollection3 errorHandler)
    {
        if (errorHandler == null) errorHandler = ItemCollection3.bbmo;
        foreach (CssRule2 item in ParseRuleList(global::CssTreeBuilder.ParseComponentRules(new CssTokenReader(atRulePreludeSimpleBlock)), errorHandler))
        {
            {
                SelectorRule ruleSet;
                IFontResource atRule1;
                IAtRule atRule2;
                string errorMessage;
                if ((ruleSet = item as SelectorRule) != null)
                {
                    ruleSet.SetNext(ownerParent);
                    ownerParent.GetChildren().Add(ruleSet);
                }
                else if ((atRule1 = item as IFontResource) != null)
                {
                    // IFontResource is tested before IAtRule, so a rule implementing both is
                    // nested rather than rejected.
                    atRule1.SetNext(ownerParent);
                    ownerParent.GetChildren().Add(atRule1);
                }
                else if ((atRule2 = item as IAtRule) != null)
                {
                    errorMessage = string.Format("Parse error - Non-nested at-rule '{0}-{1}' (that implements INonNestedAtRule) cannot be nested inside conditional group at-rule '{2}-{3}'", atRule2.AtRuleName(), atRule2.RuleKind(), ownerParent.AtRuleName(), ownerParent.RuleKind());
                    // An IAtRule item is reported but not added. The error carries a null source
                    // span, unlike the errors from ParseAtRule.
                    errorHandler.Add(new ParseError(null, errorMessage));
                }
                else
                {
                    // Reaching this branch with null throws NullReferenceException; any other type
                    // throws InvalidOperationException.
                    if (item == null) { throw new System.NullReferenceException("Internal error - ICssRule instance cannot be NULL at this point"); }

                    throw new System.InvalidOperationException(string.Format("Internal error - Unknown implementation of the 'ICssRule' interface: '{0}'", item.GetType().FullName));
                }
            }
        }
    }
}
