/*
 * Turns CSS selector text into a GroupedSelector tree. ParseSelectorText normalizes and tokenizes
 * the text, folds the tokens into component values, and hands them to ParseComponents.
 * ParseComponents walks them once with a CssTokenReader while holding three pieces of state: the
 * compound of simple parts being built, the complex selector built so far, and the combinator that
 * will join the next compound to it. Whitespace and the '>', '+' and '~' delimiters close the
 * pending compound into the complex selector, and commas flush the current selector into the group
 * through MergeGroup. Attribute blocks and colon-led pseudo selectors go to their own helpers, and
 * most failures add a ParseError and make the whole parse return null.
 */
using GalnoRas.Viewer.HtmlCss.Css.Parsing;
using System.Collections.Generic;
internal static class CssSelectorParser {
    /// <summary>
    /// Whitespace-only text returns null before any tokenizing; errors found later are added to
    /// ItemCollection3.Stub rather than to a collection passed in by the caller.
    /// </summary>
    internal static GroupedSelector ParseSelectorText(string text) {
        if (TextDirectionHelper.IsWhiteSpaceOnly(text)) {
            return null;
        }
        TokenStream tokens = SelectorTokenizer.Tokenize(TextNormalizer.NormalizeText(text));
        List<ComponentValue> components = new List<ComponentValue>();
        // Component values are built until the token stream is exhausted, and null results are
        // dropped so the list holds only real components.
        while (!tokens.IsAtEnd()) {
            ComponentValue component = CssTreeBuilder.ParseComponentValue(tokens);
            if (component != null) {
                components.Add(component);
            }
        }
        return ParseComponents(components, ItemCollection3.Stub);
    }
    /// <summary>
    /// A null errors argument is replaced by ItemCollection3.Stub, so the many later Add calls
    /// never run on null.
    /// </summary>
    internal static GroupedSelector ParseComponents(List<ComponentValue> components, ItemCollection3 errors) {
        if (errors == null) {
            errors = ItemCollection3.Stub;
        }
        // Both a null and an empty list are rejected, with a ParseError that carries no source
        // range.
        if (CollectionExtensions.IsNullOrEmpty<ComponentValue>(components)) {
            errors.Add((IDisplayNamed)new ParseError((SubstringView)null, "Prelude should not be empty"));
            return null;
        }
        // compound collects simple parts (ident, class, id, attribute, pseudo) until whitespace, a
        // combinator or a comma closes it; it stays null until AppendToCompound receives its first
        // part.
        AttributeSelector2 compound = null;
        // complex holds the chain built so far; combinator is the joint that links the next
        // finished compound onto it, and it is reset to Descendant after each use.
        ComplexSelector2 complex = null;
        SelectorCombinator combinator = SelectorCombinator.Descendant;
        // result holds the comma-separated group and stays null until the first comma or the final
        // MergeGroup.
        GroupedSelector result = null;
        CssTokenReader reader = new CssTokenReader(components);
        while (!reader.IsAtEnd()) {
            ComponentValue current = reader.ReadNext();
            // Function blocks are valid only after a colon, where ParsePseudoSelector consumes
            // them itself, so one reached here stands alone and fails the parse.
            if (current.ReadContentType() == GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.FunctionBlock) {
                errors.Add((IDisplayNamed)new ParseError(current.Range(), string.Format("Prelude contains a FunctionBlock component type with value '{0}', while FunctionBlock is not allowed in prelude", (object)current.GetFunctionBlock().ToString())));
                return null;
            }
            string className;
            ISelector pseudo;
            // A simple block must be a square-bracket pair and is parsed as one attribute
            // selector, e.g. [href]; any other pair such as (a) fails, and the message reports
            // both bracket tokens.
            if (current.ReadContentType() == GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.SimpleBlock) {
                if (current.GetSimpleBlock().GetOpeningToken().Shape() != CssTokenType.OpeningSquareBracketToken || current.GetSimpleBlock().GetClosingToken().Shape() != CssTokenType.ClosingSquareBracketToken) {
                    errors.Add((IDisplayNamed)new ParseError(current.Range(), string.Format("Attribute selectors should be enclosed with '[' and ']' tokens pair, while opening token is of '{0}' type with '{1}' value, and closing token is of '{2}' type with '{3}' value. Overall content of simple block is '{4}'.", new object[]
                    {
                        current.GetSimpleBlock().GetOpeningToken().Shape().ToString(),
                        current.GetSimpleBlock().GetOpeningToken().ToString(),
                        current.GetSimpleBlock().GetClosingToken().Shape().ToString(),
                        current.GetSimpleBlock().GetClosingToken().ToString(),
                        current.GetSimpleBlock().ToString()
                    })));
                    return null;
                }
                // A null result means ParseAttributeSelector has already recorded its error, so
                // the failure is only propagated.
                AttributeSelector attribute = ParseAttributeSelector(current.GetSimpleBlock(), errors);
                if (attribute == null) {
                    return null;
                }
                AppendToCompound(ref compound, (ContentElement)attribute);
            } else {
                // Outside a block, every component is taken as a preserved token.
                IShapeProvider token = current.GetPreservedToken();
                // Whitespace acts as a descendant combinator only between compounds. Leading
                // whitespace is skipped, whitespace after a compound moves that compound into
                // complex, and repeated whitespace is skipped so the pending combinator survives.
                if (token.Shape() == CssTokenType.WhitespaceToken) {
                    if (complex == null && compound == null) {
                        continue;
                    }
                    // This branch falls through, but a whitespace token matches none of the later
                    // checks, so the iteration ends without further effect.
                    if (complex == null && compound != null) {
                        complex = new ComplexSelector2((ISelector)compound);
                        compound = null;
                        combinator = SelectorCombinator.Descendant;
                    } else {
                        // A later compound is attached with the pending combinator; in 'a b c' the
                        // second space appends b to the chain started by a.
                        if (complex != null && compound != null) {
                            complex.AppendSelector(combinator, (ISelector)compound);
                            combinator = SelectorCombinator.Descendant;
                            compound = null;
                            continue;
                        }
                        if (complex != null && compound == null) {
                            continue;
                        }
                    }
                }
                DelimToken delim;
                if ((delim = token as DelimToken) != null) {
                    // '.' must be followed directly by an ident that passes class-name validation,
                    // so '.nav' adds ClassSelector("nav"). In '. nav' the next component is a
                    // whitespace token, which fails the Ident check below.
                    if (delim.DelimChar() == '.') {
                        if (reader.IsAtEnd()) {
                            errors.Add((IDisplayNamed)new ParseError(delim.Range(), "Input string is truncated right after a '.' (point) Delim token, while mandatory class name is expected right after it"));
                            return null;
                        }
                        ComponentValue nameComponent = reader.ReadNext();
                        if (nameComponent.ReadContentType() != GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken) {
                            errors.Add((IDisplayNamed)new ParseError(nameComponent.Range(), string.Format("A '.' (point) Delim token has occured and a Preserved Ident token as a class name is expecting, while actually is '{0}' entity", (object)nameComponent.ReadContentType())));
                            return null;
                        }
                        if (nameComponent.GetPreservedToken().Shape() != CssTokenType.IdentToken) {
                            errors.Add((IDisplayNamed)new ParseError(nameComponent.Range(), string.Format("A '.' (point) Delim token has occured and a Ident token as a class name is expecting, while actually is a '{0}' Preserved token", (object)nameComponent.GetPreservedToken().Shape())));
                            return null;
                        }
                        className = ((IdentifierToken2)nameComponent.GetPreservedToken()).GetName();
                        // A non-null ParseError means the name broke a class-name rule, and its
                        // message is folded into the reported error.
                        ParseError classError = CssIdentifiers.ValidateClassName(className, false);
                        if (classError != null) {
                            errors.Add((IDisplayNamed)new ParseError(nameComponent.Range(), string.Format("A '.' (point) Delim token has occured and a valid Ident token, supposed to be a class name, is following it, but its content '{0}' violated the rules of the class selectors: {1}", (object)className, (object)classError.Message())));
                            return null;
                        }
                        ClassSelector classSelector = new ClassSelector(className);
                        AppendToCompound(ref compound, (ContentElement)classSelector);
                        continue;
                    }
                    // '*' adds a universal part to the compound, so '*.x' gives one compound with
                    // two parts.
                    if (delim.DelimChar() == '*') {
                        AppendToCompound(ref compound, (ContentElement)default(UniversalSelector));
                        continue;
                    }
                    // Explicit child combinator. Whitespace after it is consumed at once so it
                    // cannot be read as a descendant combinator. With nothing before it, the parse
                    // returns null without recording an error.
                    if (delim.DelimChar() == '>') {
                        reader.ConsumeWhitespace();
                        if (complex == null && compound == null) {
                            return null;
                        }
                        // Trace 'a > b': a becomes the compound, and the space moves it into
                        // complex with Descendant. '>' then finds complex set and no compound, so
                        // only the combinator changes to Child. b becomes the compound, and the
                        // final MergeGroup appends it with Child.
                        if (complex == null && compound != null) {
                            complex = new ComplexSelector2((ISelector)compound);
                            compound = null;
                            combinator = SelectorCombinator.Child;
                            continue;
                        } else {
                            if (complex != null && compound != null) {
                                complex.AppendSelector(combinator, (ISelector)compound);
                                combinator = SelectorCombinator.Child;
                                compound = null;
                                continue;
                            }
                            if (complex == null || compound != null) {
                                continue;
                            }
                            // Reached when complex is set and no compound is pending, as after
                            // whitespace; the explicit combinator replaces the Descendant one that
                            // whitespace left.
                            combinator = SelectorCombinator.Child;
                            continue;
                        }
                    }
                    // '+' follows the same state rules as '>', but the pending combinator becomes
                    // NextSibling.
                    if (delim.DelimChar() == '+') {
                        reader.ConsumeWhitespace();
                        if (complex == null && compound == null) {
                            return null;
                        }
                        if (complex == null && compound != null) {
                            complex = new ComplexSelector2((ISelector)compound);
                            compound = null;
                            combinator = SelectorCombinator.NextSibling;
                            continue;
                        } else {
                            if (complex != null && compound != null) {
                                complex.AppendSelector(combinator, (ISelector)compound);
                                combinator = SelectorCombinator.NextSibling;
                                compound = null;
                                continue;
                            }
                            if (complex == null || compound != null) {
                                continue;
                            }
                            combinator = SelectorCombinator.NextSibling;
                            continue;
                        }
                    }
                    // '~' follows the same state rules as '>', with SubsequentSibling as the
                    // pending combinator.
                    if (delim.DelimChar() == '~') {
                        reader.ConsumeWhitespace();
                        if (complex == null && compound == null) {
                            return null;
                        }
                        if (complex == null && compound != null) {
                            complex = new ComplexSelector2((ISelector)compound);
                            compound = null;
                            combinator = SelectorCombinator.SubsequentSibling;
                            continue;
                        } else {
                            if (complex != null && compound != null) {
                                complex.AppendSelector(combinator, (ISelector)compound);
                                combinator = SelectorCombinator.SubsequentSibling;
                                compound = null;
                                continue;
                            }
                            if (complex == null || compound != null) {
                                continue;
                            }
                            combinator = SelectorCombinator.SubsequentSibling;
                            continue;
                        }
                    }
                    // A '#' delimiter with nothing after it is reported as truncated input.
                    if (delim.DelimChar() == '#' && reader.IsAtEnd()) {
                        errors.Add((IDisplayNamed)new ParseError(delim.Range(), "Input string is truncated right after a '#' (hash symbol) Delim token, while mandatory ID value is expected right after it"));
                        return null;
                    }
                    throw new System.NotImplementedException("How to process DelimToken with '" + delim.DelimChar().ToString() + "' delim char?");
                }
                HashSelector hash;
                ElementId elementId;
                IdentifierToken2 ident;
                TextValue3 textValue;
                // Hash tokens and idents each add one part to the pending compound, so 'div#main'
                // yields a compound holding a TextValue3 and an ElementId.
                if ((hash = token as HashSelector) != null) {
                    elementId = new ElementId(hash.GetName());
                    AppendToCompound(ref compound, (ContentElement)elementId);
                    continue;
                }
                if ((ident = token as IdentifierToken2) != null) {
                    textValue = new TextValue3(ident.GetName());
                    AppendToCompound(ref compound, (ContentElement)textValue);
                    continue;
                }
                ISelector parsed;
                IdentifierBase identifier;
                // The colon is the reader's current component when ParsePseudoSelector is called,
                // and that method reads the following name, function or second colon itself.
                if (token.Shape() == CssTokenType.ColonToken) {
                    pseudo = ParsePseudoSelector(reader, errors);
                    if (pseudo == null) {
                        return null;
                    }
                    parsed = pseudo;
                    // Results deriving from IdentifierBase join the compound as content elements.
                    // Other results go through the compound's SelectorKeyword overload, and the
                    // compound is created first if none is pending.
                    if ((identifier = parsed as IdentifierBase) != null) {
                        AppendToCompound(ref compound, (ContentElement)identifier);
                        continue;
                    }
                    if (compound == null) {
                        compound = new AttributeSelector2();
                    }
                    compound.Append(new System.Nullable<SelectorKeyword>((SelectorKeyword)(object)pseudo));
                    continue;
                }
                // A comma ends one member of the group: MergeGroup folds the pending state into
                // result, whitespace after the comma is consumed, and the state is reset. For 'a,
                // b', the group is created from a, and b is appended at the end.
                if (token.Shape() == CssTokenType.CommaToken) {
                    result = MergeGroup(result, complex, compound, combinator);
                    reader.ConsumeWhitespace();
                    complex = null;
                    compound = null;
                    combinator = SelectorCombinator.Descendant;
                }
            }
        }
        // Flushes whatever is still pending. Input that builds nothing, such as a lone comma,
        // returns null because MergeGroup returns null for an empty first group.
        return MergeGroup(result, complex, compound, combinator);
    }
    /// <summary>
    /// Folds one finished selector into the group, joining a pending compound to complex with the
    /// pending combinator. With no group yet, a new GroupedSelector is created; otherwise the
    /// selector is appended and the same instance is returned.
    /// </summary>
    private static GroupedSelector MergeGroup(GroupedSelector group, ComplexSelector2 complex, AttributeSelector2 compound, SelectorCombinator combinator) {
        if (group == null) {
            if (compound == null && complex == null) {
                return null;
            }
            if (compound == null && complex != null) {
                return new GroupedSelector(new ISelector[]
                {
                    complex
                });
            }
            // A lone compound is wrapped in a ComplexSelector2 before it becomes the first member
            // of a new group.
            if (compound != null && complex == null) {
                return new GroupedSelector(new ISelector[]
                {
                    new ComplexSelector2(compound)
                });
            }
            if (compound != null && complex != null) {
                complex.AppendSelector(combinator, compound);
                return new GroupedSelector(new ISelector[]
                {
                    complex
                });
            }
            // The four null/non-null combinations above cover every case, so this throw is not
            // reached.
            throw new System.Exception("This will never happen, but C# compiler cannot understand it");
        }
        else {
            if (compound == null && complex == null) {
                return group;
            }
            if (compound == null && complex != null) {
                group.AppendSelector(complex);
                return group;
            }
            if (compound != null && complex == null) {
                group.AppendSelector(compound);
                return group;
            }
            if (compound != null && complex != null) {
                complex.AppendSelector(combinator, compound);
                group.AppendSelector(complex);
                return group;
            }
            throw new System.Exception("This will never happen, but C# compiler cannot understand it");
        }
    }
    /// <summary>
    /// Creates the compound lazily from its first part; the ref parameter lets the caller's local
    /// change from null to the new instance.
    /// </summary>
    private static void AppendToCompound(ref AttributeSelector2 compound, ContentElement element) {
        if (compound == null) {
            compound = new AttributeSelector2(element);
            return;
        }
        compound.Append(element);
    }
    /// <summary>
    /// Reads the inside of one bracket block token by token. The first ident becomes the name, and
    /// a later ident or a string becomes the value. '=' or a match token sets the kind, and
    /// whitespace is ignored. With no operator, the kind stays AttributeNameIsSet, so [disabled]
    /// gives name disabled and a null value.
    /// </summary>
    private static AttributeSelector ParseAttributeSelector(SimpleBlock2 block, ItemCollection3 errors) {
        string name = null;
        string value = null;
        AttributeSelectorKind kind = AttributeSelectorKind.AttributeNameIsSet;
        CssTokenReader reader = new CssTokenReader(block);
        while (!reader.IsAtEnd()) {
            ComponentValue component = reader.ReadNext();
            // Nested blocks or functions inside the brackets are rejected.
            if (component.ReadContentType() != GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken) {
                errors.Add((IDisplayNamed)new ParseError(component.Range(), string.Format("Parse error - Inner content of the attribute selector should be only a Preserved token, but actually is a '{0}'", (object)component.ReadContentType())));
                return null;
            }
            IShapeProvider token = component.GetPreservedToken();
            if (token.Shape() == CssTokenType.IdentToken) {
                string identName = ((IdentifierToken2)token).GetName();
                // A second ident is an unquoted value, as in [type=text].
                if (name == null) {
                    name = identName;
                    continue;
                }
                value = identName;
            }
            else {
                DelimToken delim;
                // Trace [lang|="en"]: lang sets the name, DashMatchToken sets ValueIsOrPrefix, and
                // the string token sets the value en.
                if (token.Shape() == CssTokenType.StringToken) {
                    value = ((QuotedStringToken)token).GetName();
                } else if ((delim = token as DelimToken) != null) {
                    if (delim.DelimChar() != '=') {
                        errors.Add((IDisplayNamed)new ParseError(delim.Range(), string.Format("Parse error - DelimToken with unknown value '{0}' has occured while parsing an attribute selector '{1}'", (object)delim.DelimChar(), (object)block.ToString())));
                        return null;
                    }
                    kind = AttributeSelectorKind.AttributeAndValue;
                } else if (token.Shape() == CssTokenType.IncludeMatchToken) {
                    kind = AttributeSelectorKind.OneValueInList;
                } else if (token.Shape() == CssTokenType.PrefixMatchToken) {
                    kind = AttributeSelectorKind.ValueStart;
                } else if (token.Shape() == CssTokenType.DashMatchToken) {
                    kind = AttributeSelectorKind.ValueIsOrPrefix;
                } else if (token.Shape() == CssTokenType.SubstringMatchToken) {
                    kind = AttributeSelectorKind.ValueSubstring;
                } else if (token.Shape() == CssTokenType.SuffixMatchToken) {
                    kind = AttributeSelectorKind.ValueEnd;
                } else if (token.Shape() != CssTokenType.WhitespaceToken) {
                    errors.Add((IDisplayNamed)new ParseError(token.Range(), string.Format("Parse error - Unknown token of type '{0}' has occured while parsing an attribute selector '{1}'", (object)token.Shape(), (object)block.ToString())));
                    return null;
                }
            }
        }
        return new AttributeSelector(name, value, kind);
    }
    /// <summary>
    /// Precondition: the reader's current component is the colon just read by ParseComponents, and
    /// anything else throws ArgumentException. The method resolves a function, a '::' pseudo
    /// element or a single-colon name.
    /// </summary>
    private static ISelector ParsePseudoSelector(CssTokenReader reader, ItemCollection3 errors) {
        if (reader.GetCurrent().GetPreservedToken().Shape() != CssTokenType.ColonToken) {
            throw new System.ArgumentException("Internal error - Input SimpleBlockSource is in invalid state", "input");
        }
        // A colon at the very end of the input is reported as truncated.
        if (reader.IsAtEnd()) {
            errors.Add((IDisplayNamed)new ParseError(reader.GetCurrent().GetPreservedToken().Range(), "Input string is truncated right after a ':' (colon) Delim token, while mandatory pseudo element or pseudo-class selector is expected right after it"));
            return null;
        }
        ComponentValue current = reader.ReadNext();
        if (current.ReadContentType() == GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.SimpleBlock) {
            errors.Add((IDisplayNamed)new ParseError(current.Range(), string.Format("Supposed name of pseudo-class selector, which follows a single colon, cannot be a simple block with value '{0}'", (object)current.ToString())));
            return null;
        }
        ComponentValue next;
        string functionName, name;
        // A function whose name IsNthPseudoName rejects is kept as a SelectorKey holding the whole
        // function text, so such functions do not fail the parse.
        if (current.ReadContentType() == GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.FunctionBlock) {
            functionName = current.GetFunctionBlock().GetNameToken().GetName();
            if (!NthPseudoClass.IsNthPseudoName(functionName)) {
                return new SelectorKey(current.GetFunctionBlock().ToString());
            }
            // Accepted names have their arguments parsed as An+B, such as 2n+1; an empty result
            // means the arguments did not form that syntax, and the parse fails.
            System.Nullable<NthExpression> expression = NumberParser2.ParseAnPlusB(current.GetFunctionBlock().GetArguments(), errors);
            if (!expression.HasValue) {
                errors.Add((IDisplayNamed)new ParseError(current.GetFunctionBlock().Range(), string.Format("Function with valid name '{0}', which represents tree-structural pseudo-class selector, has invalid argument '{1}', which should contain a An+B microsyntax", (object)functionName, (object)current.GetFunctionBlock().ToString())));
                return null;
            }
            return NthPseudoClass.Parse(functionName, expression.Value);
        } else {
            // A second colon right after the first marks a pseudo element, whose name must be the
            // next component and a plain ident, as in '::before'.
            if (current.GetPreservedToken().Shape() == CssTokenType.ColonToken) {
                if (reader.IsAtEnd()) {
                    errors.Add((IDisplayNamed)new ParseError(current.GetPreservedToken().Range(), "Input string is truncated right after a '::' (double colon) char sequence, while mandatory pseudo element selector is expected right after it"));
                    return null;
                }
                next = reader.ReadNext();
                if (next.ReadContentType() != GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken) {
                    string notPreservedFormat = "Pseudo element name, which follows two consecutive colon tokens, should be a preserved token, but not '{0}' with value '{1}'";
                    GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType contentType = next.ReadContentType();
                    errors.Add((IDisplayNamed)new ParseError(next.Range(), string.Format(notPreservedFormat, (object)contentType.ToString(), (object)next.ToString())));
                    return null;
                }
                if (next.GetPreservedToken().Shape() != CssTokenType.IdentToken) {
                    string notIdentFormat = "Pseudo element name, which follows two consecutive colon tokens and is a preserved token, should be an Ident token, but not the '{0}' token with value '{1}'";
                    CssTokenType tokenType = next.GetPreservedToken().Shape();
                    errors.Add((IDisplayNamed)new ParseError(next.Range(), string.Format(notIdentFormat, (object)tokenType.ToString(), (object)next.GetPreservedToken().ToString())));
                    return null;
                }
                // The double-colon name is resolved by SelectorKeyword.Parse alone, with no
                // PseudoSelector lookup and no SelectorKey fallback.
                return (ISelector)SelectorKeyword.Parse(((IdentifierToken2)next.GetPreservedToken()).GetName());
            }
            if (current.GetPreservedToken().Shape() != CssTokenType.IdentToken) {
                string format = "Preserved token, which follows a single colon, is not a consecutive colon, so it should be an Ident token, but rather is '{0}' token with value '{1}'";
                CssTokenType currentType = current.GetPreservedToken().Shape();
                errors.Add((IDisplayNamed)new ParseError(current.Range(), string.Format(format, (object)currentType.ToString(), (object)current.GetPreservedToken().ToString())));
                return null;
            }
            // Single-colon names try PseudoSelector.FromName first, then SelectorKeyword.Parse,
            // and finally fall back to a SelectorKey with the raw name, so an unrecognized name
            // still yields a selector.
            name = ((IdentifierToken2)current.GetPreservedToken()).GetName();
            PseudoSelector pseudoSelector = PseudoSelector.FromName(name);
            if (pseudoSelector != null) {
                return pseudoSelector;
            }
            System.Nullable<SelectorKeyword> keyword = SelectorKeyword.Parse(name);
            if (keyword.HasValue) {
                return (ISelector)keyword.GetValueOrDefault();
            }
            return new SelectorKey(name);
        }
    }
}
