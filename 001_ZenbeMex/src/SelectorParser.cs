/*
 * Parses one CSS selector group from a token list into selector objects by recursive descent. All
 * methods share a cursor made of an index, the current token and a one-token lookahead; it moves
 * only through Move, which yields EndToken past the list. Every method signals failure by
 * returning null, and each caller passes that null straight up, so any malformed or unsupported
 * part makes Parse return null; consumed tokens are never rewound. A group is a first compound
 * sequence followed by combinators, each owning its own sequence, and namespace prefixes are
 * looked up in the ResultRegistry.
 */
using System.Collections.Generic;

/// <exclude/>
internal sealed class SelectorParser
{
    private readonly IList<ContextBase3> restTokens;
    private int currTokenIndex;
    private ContextBase3 currToken;
    private ContextBase3 nextToken;
    private readonly ResultRegistry styleSelectorSource;

    private SelectorParser(IList<ContextBase3> cssSelectorTokens, ResultRegistry source)
    {
        restTokens = cssSelectorTokens;
        styleSelectorSource = source;
    }

    /// <summary>
    /// Parses the given css selector group.
    /// </summary>
    internal static ClassSelectorFactory Parse(IList<ContextBase3> selectorGroup, ResultRegistry source)
    {
        var p = new SelectorParser(selectorGroup, source);
        return p.Parse();
    }

    ClassSelectorFactory Parse()
    {
        currTokenIndex = 0;
        // A null or empty list returns null. The cursor is primed by hand here; all later advances
        // go through Move.
        if (restTokens == null || currTokenIndex >= restTokens.Count)
            return null;
        currToken = currTokenIndex < restTokens.Count ? restTokens[currTokenIndex] : ContextBase3.EndToken;
        int i = currTokenIndex + 1;
        nextToken = i < restTokens.Count ? restTokens[i] : ContextBase3.EndToken;

        SelectorNode subSelector = ParseSequence();
        if (subSelector == null)
            return null;

        // Combinators are parsed until the end token, so a non-null result means the whole token
        // list was consumed.
        List<NamedComponent> combinators = ParseContinuousToken();
        if (combinators == null)
            return null;

        // When combinators are present, the first sequence and every combinator context except the
        // last are rejected if IsEnabled() is true; only the final compound is exempt.
        if (combinators.Count > 0)
        {
            if (subSelector.IsEnabled())
                return null;

            for (int i3 = 0; i3 < combinators.Count - 1; i3++)
            {
                if (combinators[i3].GetContext().IsEnabled())
                    return null;
            }
            return new ComplexSelector(subSelector, combinators);
        }

        // Without combinators, the single sequence is the whole result, pseudo-element included.
        return subSelector;
    }

    List<NamedComponent> ParseContinuousToken()
    {
        var combinators = new List<NamedComponent>();

        while (!currToken.IsEnd())
        {
            // A whitespace token directly before +, > or ~ is dropped, so 'a > b' parses like
            // 'a>b'. Any other whitespace becomes a descendant combinator, and any other token
            // here fails the parse.
            if (currToken.IsWhitespace())
            {
                if (nextToken.IsChar('+') || nextToken.IsChar('>') || nextToken.IsChar('~'))
                    SkipWhitespace();
            }

            ContextBase3 token = currToken;
            NamedComponent combinator;
            if (token.IsChar('+'))
                combinator = ParseAdjacent();
            else if (token.IsChar('>'))
                combinator = ParseChild();
            else if (token.IsChar('~'))
                combinator = ParseGeneralSibling();
            else if (token.IsWhitespace())
                combinator = ParseDescendent();
            else
                return null;

            if (combinator == null)
                return null;
            combinators.Add(combinator);
        }

        return combinators;
    }

    /// <summary>
    /// Each explicit combinator consumes its character, at most one whitespace token, and then a
    /// full sequence.
    /// </summary>
    SiblingCombinator ParseGeneralSibling()
    {
        ContextBase3 token = ParseToken(ContextHolder4.CHAR);
        if (token == null || ((CharToken)token).CharValue() != '~')
            return null;

        SkipWhitespace();
        SelectorNode subSelector = ParseSequence();
        if (subSelector == null)
            return null;

        return new SiblingCombinator(subSelector);
    }

    ChildCombinator ParseChild()
    {
        ContextBase3 token = ParseToken(ContextHolder4.CHAR);
        if (token == null || ((CharToken)token).CharValue() != '>')
            return null;

        SkipWhitespace();
        SelectorNode subSelector = ParseSequence();
        if (subSelector == null)
            return null;

        return new ChildCombinator(subSelector);
    }

    AdjacentCombinator ParseAdjacent()
    {
        ContextBase3 token = ParseToken(ContextHolder4.CHAR);
        if (token == null || ((CharToken)token).CharValue() != '+')
            return null;

        SkipWhitespace();
        SelectorNode subSelector = ParseSequence();
        if (subSelector == null)
            return null;

        return new AdjacentCombinator(subSelector);
    }

    /// <summary>
    /// The whitespace token itself is the descendant combinator, so nothing more is skipped before
    /// the sequence.
    /// </summary>
    NamedItemNode ParseDescendent()
    {
        if (ParseToken(ContextHolder4.WHITE_SPACE) == null)
            return null;

        SelectorNode subSelector = ParseSequence();
        if (subSelector == null)
            return null;

        return new NamedItemNode(subSelector);
    }

    SelectorNode ParseSequence()
    {
        BaseFieldHandler first = ParseFirstSimpleSelector();
        if (first == null)
            return null;

        List<BaseFieldHandler> simpleSelectors = ParseSimpleSelectors();
        if (simpleSelectors == null)
            return null;

        if (simpleSelectors.Count == 0)
            return first;

        // Simple selectors are right-nested: [a, b, c] becomes ListStyleSource(a,
        // ListStyleSource(b, c)). A PathedKindReference is accepted only as the last item; any
        // earlier one returns null.
        simpleSelectors.Insert(0, first);
        SelectorNode result = simpleSelectors[simpleSelectors.Count - 1];
        for (int i = simpleSelectors.Count - 2; i >= 0; i--)
        {
            BaseFieldHandler simple = simpleSelectors[i];
            if (simple is PathedKindReference)
                return null;
            result = new ListStyleSource(simple, result);
        }

        return result;
    }

    List<BaseFieldHandler> ParseSimpleSelectors()
    {
        var simpleSelectors = new List<BaseFieldHandler>();

        // Collection stops at a combinator, whitespace or the end. Any other token must begin a
        // class, id, attribute or pseudo selector, so a type selector can only come first.
        while (!currToken.IsChar('+') &&
            !currToken.IsChar('>') &&
            !currToken.IsChar('~') &&
            !currToken.IsWhitespace() &&
            !currToken.IsEnd())
        {
            if (IsClassStart() ||
                currToken.TokenType() == ContextHolder4.HASH ||
                currToken.TokenType() == ContextHolder4.LEFT_SQ_BRACKET ||
                currToken.TokenType() == ContextHolder4.COLON)
            {
                BaseFieldHandler simple = ParseSimpleSelector();
                if (simple == null)
                    return null;
                simpleSelectors.Add(simple);
            }
            else
            {
                return null;
            }
        }

        return simpleSelectors;
    }

    BaseFieldHandler ParseSimpleSelector()
    {
        if (IsClassStart())
            return ParseClass();

        switch (currToken.TokenType())
        {
            case ContextHolder4.HASH:
                return ParseId();
            case ContextHolder4.LEFT_SQ_BRACKET:
                return ParseAttribute();
            case ContextHolder4.COLON:
                return ParsePseudo();
            default:
                return null;
        }
    }

    BaseFieldHandler ParseFirstSimpleSelector()
    {
        // An identifier, '*' or '|' starts a type selector with an optional namespace prefix.
        // Otherwise the sequence must begin with another simple selector.
        if (currToken.TokenType() == ContextHolder4.IDENT || currToken.IsChar('*') || currToken.IsChar('|'))
            return ParseTypeSelector();

        return ParseSimpleSelector();
    }

    /// <summary>
    /// Reached from ParsePseudo on the matching function token. The argument is a single simple
    /// selector, and a pseudo-element or nested negation makes it fail. At most one whitespace
    /// token is skipped on each side.
    /// </summary>
    NegationSelector ParseNegation()
    {
        if (ParseToken(ContextHolder4.FUNCTION) == null)
            return null;

        SkipWhitespace();
        BaseFieldHandler argument = ParseNegationArgument();
        if (argument == null)
            return null;
        if (argument is PathedKindReference)
            return null;
        if (argument is NegationSelector)
            return null;

        SkipWhitespace();
        if (ParseToken(ContextHolder4.CLOSE_PAREN) == null)
            return null;

        return new NegationSelector(argument);
    }

    BaseFieldHandler ParseNegationArgument()
    {
        if (IsClassStart())
            return ParseClass();

        if (currToken.IsChar('*') || currToken.IsChar('|'))
            return ParseTypeSelector();

        switch (currToken.TokenType())
        {
            case ContextHolder4.IDENT:
                return ParseTypeSelector();
            case ContextHolder4.HASH:
                return ParseId();
            case ContextHolder4.LEFT_SQ_BRACKET:
                return ParseAttribute();
            case ContextHolder4.COLON:
                return ParsePseudo();
            default:
                return null;
        }
    }

    BaseFieldHandler ParsePseudo()
    {
        if (ParseToken(ContextHolder4.COLON) == null)
            return null;

        // After one colon, four identifier names go to ParsePseudoElement and the rest to
        // ParsePseudoClass. Function tokens are split the same way between negation and functional
        // pseudo-classes. A second colon always leads to ParsePseudoElement.
        ContextHolder4 type = currToken.TokenType();
        switch (type)
        {
            case ContextHolder4.IDENT:
                {
                    string name = StringHelper.ToLowerInvariant(((LabeledWrapper)currToken).GetLabel());
                    if (name == StringTable.Get(1246931023) ||
                        name == StringTable.Get(1246931027) ||
                        name == StringTable.Get(1247609515) ||
                        name == StringTable.Get(1247609498))
                        return ParsePseudoElement();
                    return ParsePseudoClass();
                }
            case ContextHolder4.FUNCTION:
                if (StringHelper.ToLowerInvariant(((LabeledWrapper)currToken).GetLabel()) == StringTable.Get(1247136297))
                    return ParseNegation();
                return ParseFunctionalPseudo();
        }

        if (type == ContextHolder4.COLON)
        {
            Move();
            return ParsePseudoElement();
        }

        return null;
    }

    BaseFieldHandler ParseFunctionalPseudo()
    {
        var function = (LabeledWrapper)ParseToken(ContextHolder4.FUNCTION);
        if (function == null)
            return null;

        SkipWhitespace();
        var arguments = new List<ContextBase3>();
        // Whitespace is kept as an argument, but only directly after a non-whitespace token; two
        // in a row fail. Collection stops at ')' or the end, and a missing ')' makes the following
        // ParseToken fail.
        bool afterArgument = false;
        while (currToken.TokenType() != ContextHolder4.CLOSE_PAREN && !currToken.IsEnd())
        {
            if (currToken.IsWhitespace())
            {
                if (afterArgument)
                {
                    arguments.Add(currToken);
                    Move();
                    afterArgument = false;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                arguments.Add(currToken);
                Move();
                afterArgument = true;
            }
        }

        if (ParseToken(ContextHolder4.CLOSE_PAREN) == null)
            return null;

        return CreateFunctionalPseudo(function.GetLabel(), arguments);
    }

    /// <summary>
    /// The lowered name picks the selector. The four nth forms share NthExpressionParser, and
    /// arguments it rejects yield null, just as an unknown name does.
    /// </summary>
    static BaseFieldHandler CreateFunctionalPseudo(string functionName, IList<ContextBase3> arguments)
    {
        string name = StringHelper.ToLowerInvariant(functionName);

        if (name == StringTable.Get(1247602404))
        {
            string language = ArgumentReader.ReadIdentifier(arguments);
            if (language == null)
                return null;
            return new LangSelector(language);
        }

        if (name == StringTable.Get(1247609487))
        {
            NthExpression expression = NthExpressionParser.Parse(arguments);
            if (expression == null)
                return null;
            return new NthChildSelector(expression);
        }

        if (name == StringTable.Get(1247609471))
        {
            NthExpression expression = NthExpressionParser.Parse(arguments);
            if (expression == null)
                return null;
            return new NthLastChildSelector(expression);
        }

        if (name == StringTable.Get(1247609442))
        {
            NthExpression expression = NthExpressionParser.Parse(arguments);
            if (expression == null)
                return null;
            return new NthOfTypeSelector(expression);
        }

        if (name == StringTable.Get(1247609424))
        {
            NthExpression expression = NthExpressionParser.Parse(arguments);
            if (expression == null)
                return null;
            return new NthLastOfTypeSelector(expression);
        }

        return null;
    }

    /// <summary>
    /// Unknown names return null and so fail the whole parse. The four shorthand names build the
    /// same selector types as the functional forms, with a fixed NthExpression(0, 1).
    /// </summary>
    BaseFieldHandler ParsePseudoClass()
    {
        var token = (LabeledWrapper)ParseToken(ContextHolder4.IDENT);
        if (token == null)
            return null;

        string name = StringHelper.ToLowerInvariant(token.GetLabel());

        if (name == StringTable.Get(1247158514))
            return new ValueMatcher();
        if (name == StringTable.Get(1247613152))
            return new EmptyMatcher();
        if (name == StringTable.Get(1247609401))
            return new NthChildSelector(new NthExpression(0, 1));
        if (name == StringTable.Get(1247609391))
            return new NthLastChildSelector(new NthExpression(0, 1));
        if (name == StringTable.Get(1247609374))
            return new NthOfTypeSelector(new NthExpression(0, 1));
        if (name == StringTable.Get(1247609346))
            return new NthLastOfTypeSelector(new NthExpression(0, 1));
        if (name == StringTable.Get(1247612382))
            return new LeafNodeMatcher();
        if (name == StringTable.Get(1247612337))
            return new DuplicateNodeRule();
        if (name == StringTable.Get(1247103720))
            return new LinkMatcher();
        if (name == StringTable.Get(1247609335))
            return new NoOpFilter();
        if (name == StringTable.Get(1247620130))
            return new ActiveMatcher();
        if (name == StringTable.Get(1247614663))
            return new HoverMatcher();

        return null;
    }

    BaseFieldHandler ParsePseudoElement()
    {
        var token = (LabeledWrapper)ParseToken(ContextHolder4.IDENT);
        if (token == null)
            return null;

        string label = token.GetLabel();
        string name = StringHelper.ToLowerInvariant(label);

        ElementId kind;
        if (name == StringTable.Get(1246931023))
            kind = ElementId.Before;
        else if (name == StringTable.Get(1246931027))
            kind = ElementId.After;
        else if (name == StringTable.Get(1247609498))
            kind = ElementId.FirstLine;
        else if (name == StringTable.Get(1247609515))
            kind = ElementId.FirstLetter;
        else
            return null;

        // The kind is chosen from the lowered name, so letter case in the source does not matter.
        return new PathedKindReference(kind, StringHelper.ToLowerInvariant(label));
    }

    BaseFieldHandler ParseAttribute()
    {
        if (ParseToken(ContextHolder4.LEFT_SQ_BRACKET) == null)
            return null;

        SkipWhitespace();
        // Attribute names default to FieldContext.None, not to the registry default used for type
        // selectors. Names are lowered, but values keep their case.
        FieldContext namespaceContext = ParseNamespacePrefix(FieldContext.None);
        if (namespaceContext == null)
            return null;

        var nameToken = (LabeledWrapper)ParseToken(ContextHolder4.IDENT);
        if (nameToken == null)
            return null;

        SkipWhitespace();
        string name = StringHelper.ToLowerInvariant(nameToken.GetLabel());
        BaseFieldHandler condition = ParseAttribCondition(namespaceContext, name);
        if (ParseToken(ContextHolder4.RIGHT_SQ_BRACKET) == null)
            return null;

        return condition;
    }

    BaseFieldHandler ParseAttribCondition(FieldContext namespaceContext, string name)
    {
        char op;
        // For ^, $, *, ~ and |, the op character is kept and the '=' after it is consumed by the
        // shared Move; a lone '=' is its own op. Any other character is skipped as well and then
        // fails in the switch. [href^=x] gives op '^' and an AttributePrefixRule.
        if (currToken.TokenType() == ContextHolder4.CHAR)
        {
            op = ((CharToken)currToken).CharValue();
            if (op == '^' || op == '$' || op == '*' || op == '~' || op == '|')
            {
                Move();
                if (!currToken.IsChar('='))
                    return null;
            }

            Move();
        }
        else
        {
            // The ']' is left in place for ParseAttribute to consume.
            if (currToken.TokenType() == ContextHolder4.RIGHT_SQ_BRACKET) // [att]
                return new ExistenceRule(namespaceContext, name);
            return null;
        }

        SkipWhitespace();

        string parsedValue = ParseAttributeValue();
        if (parsedValue == null)
            return null;

        SkipWhitespace();

        switch (op)
        {
            case '^':
                return new AttributePrefixRule(namespaceContext, name, parsedValue);
            case '$':
                return new AttributeSuffixRule(namespaceContext, name, parsedValue);
            case '*':
                return new AttributeSubstringRule(namespaceContext, name, parsedValue);
            case '=':
                return new AttributeEqualsRule(namespaceContext, name, parsedValue);
            case '~':
                return new AttributeIncludesRule(namespaceContext, name, parsedValue);
            case '|':
                return new AttributeDashRule(namespaceContext, name, parsedValue);
            default:
                return null;
        }
    }

    string ParseAttributeValue()
    {
        ContextBase3 token = currToken;
        // Any other token type leaves the cursor in place and fails the attribute.
        ContextHolder4 type = token.TokenType();
        if (type == ContextHolder4.IDENT || type == ContextHolder4.STRING)
        {
            Move();
            return ((LabeledWrapper)token).GetLabel();
        }
        return null;
    }

    NameMatchRule ParseClass()
    {
        // Skips the '.'; IsClassStart has already checked that an identifier follows it.
        Move();
        var name = (LabeledWrapper)ParseToken(ContextHolder4.IDENT);
        if (name == null)
            return null;
        return new NameMatchRule(name.GetLabel());
    }

    BaseFieldHandler ParseId()
    {
        var token = (ReferenceToken)ParseToken(ContextHolder4.HASH);
        // Hash tokens whose IsIdentifier() is false are rejected.
        if (token == null || !token.IsIdentifier())
            return null;
        return new IdSelector(token.GetLabel());
    }

    BaseFieldHandler ParseTypeSelector()
    {
        // An unprefixed type selector takes the registry's default namespace. '*' yields a
        // TextRuleHandler, and names are lowered.
        FieldContext namespaceContext = ParseNamespacePrefix(styleSelectorSource.GetDefaultEntry());
        if (namespaceContext == null)
            return null;

        if (currToken.IsChar('*'))
        {
            Move();
            return new TextRuleHandler(namespaceContext);
        }

        if (currToken.TokenType() == ContextHolder4.IDENT)
        {
            var token = (LabeledWrapper)currToken;
            Move();
            string name = StringHelper.ToLowerInvariant(token.GetLabel());
            return new LinkedSource(namespaceContext, name);
        }

        return null;
    }

    FieldContext ParseNamespacePrefix(FieldContext defaultContext)
    {
        if (currToken.IsChar('*') || currToken.TokenType() == ContextHolder4.IDENT)
        {
            // An identifier or '*' followed by '|' is a prefix unless '=' comes next, so the '|='
            // in [lang|=en] is not mistaken for one. An unknown prefix returns null and '*|' means
            // any namespace. Both tokens are consumed only for a prefix; otherwise the default is
            // returned without moving. A bare leading '|' means no namespace.
            if (nextToken.IsChar('|') && !IsTokenAfterNext('='))
            {
                FieldContext namespaceContext;
                if (currToken.TokenType() == ContextHolder4.IDENT)
                {
                    string prefix = ((LabeledWrapper)currToken).GetLabel();
                    namespaceContext = styleSelectorSource.GetEntry(prefix);
                    if (namespaceContext == null)
                        return null;
                }
                else
                {
                    namespaceContext = FieldContext.Any;
                }

                Move();
                Move();
                return namespaceContext;
            }
            return defaultContext;
        }

        if (currToken.IsChar('|'))
        {
            Move();
            return FieldContext.None;
        }

        return null;
    }

    void Move()
    {
        // The index may step once past the list, making currToken EndToken. Further calls then do
        // nothing, so loops that test IsEnd stop there.
        if (currTokenIndex < restTokens.Count)
        {
            currTokenIndex++;
            currToken = nextToken;
            int i = currTokenIndex + 1;
            nextToken = i < restTokens.Count ? restTokens[i] : ContextBase3.EndToken;
        }
    }

    ContextBase3 ParseToken(ContextHolder4 type)
    {
        // The cursor advances only on a type match; on a mismatch this returns null without
        // consuming anything.
        ContextBase3 token = currToken;
        if (token.TokenType() != type)
            return null;
        Move();
        return token;
    }

    void SkipWhitespace()
    {
        // Skips at most one whitespace token.
        if (currToken.IsWhitespace())
            Move();
    }

    private bool IsClassStart()
    {
        return currToken.IsChar('.') && nextToken.TokenType() == ContextHolder4.IDENT;
    }

    private bool IsTokenAfterNext(char chr)
    {
        // Reads the list directly, two tokens ahead; a position past the end counts as no match.
        var i3 = currTokenIndex + 2;
        if (i3 >= restTokens.Count)
            return false;

        return restTokens[i3].IsChar(chr);
    }
}
