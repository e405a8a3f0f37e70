/*
 * Builds a CSS rule tree from a token stream. A top-level loop sorts each rule into an at-rule or
 * a style rule, and those parsers gather prelude component values until a '{' block ends the rule,
 * or, for at-rules, a ';' while no block is set. Component values are parsed recursively, so
 * bracketed blocks and functions nest through ParseSimpleBlock and ParseFunction until their
 * matching closer or an EndToken. Parsers peek by calling Next and then Rewind(1), so the
 * sub-parser they call reads the same token again. The block and function parsers instead read
 * their opener back with Previous, so they must be called right after it is consumed. A second set
 * of overloads does the same over CssValueParser3, whose items are already grouped component
 * values.
 */
using System;
using System.Collections.Generic;

internal static class CssComponentParser
{
    /// <summary>
    /// Entry point for a whole stylesheet: it parses with topLevel true, so CDO and CDC tokens
    /// between rules are dropped.
    /// </summary>
    internal static List<IItemProvider> ParseRules(TokenCursor source)
    {
        return CssComponentParser.ParseRules(source, true);
    }

    /// <summary>
    /// Rule-list parser over already-built component values, such as a block's contents. Whitespace
    /// tokens are skipped, at-keyword tokens start an at-rule, and anything else, including blocks
    /// and functions, starts a style rule. A null from Next ends the list early, and CDO and CDC
    /// get no special handling here.
    /// </summary>
    internal static List<IItemProvider> ParseRuleList(CssValueParser3 source)
    {
        List<IItemProvider> list = new List<IItemProvider>();
        while (!source.IsAtEnd())
        {
            ComponentValue2 value = source.Next();
            if (value == null)
            {
                return list;
            }

            if (value.GetContentType() == ComponentValue2.ContentType2.Token && value.GetToken().ValueKind() == CssTokenKind.AtKeywordToken)
            {
                // Step back so that ParseAtRule reads the at-keyword itself as the rule's name.
                source.Rewind(1);
                AtKeywordRule atRule = CssComponentParser.ParseAtRule(source);
                if (atRule != null)
                {
                    list.Add(atRule);
                }
            }
            else if (value.GetContentType() != ComponentValue2.ContentType2.Token || value.GetToken().ValueKind() != CssTokenKind.WhitespaceToken)
            {
                source.Rewind(1);
                RawStyleRule styleRule = CssComponentParser.ParseStyleRule(source);
                if (styleRule != null)
                {
                    list.Add(styleRule);
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Each ParseComponentValue call consumes one token, or one whole block or function, so this
    /// loop flattens the rest of the stream into component values.
    /// </summary>
    internal static List<ComponentValue2> ParseComponentValues(TokenCursor source)
    {
        List<ComponentValue2> list = new List<ComponentValue2>();
        while (!source.IsAtEnd())
        {
            ComponentValue2 value = CssComponentParser.ParseComponentValue(source);
            if (value != null)
            {
                list.Add(value);
            }
        }

        return list;
    }

    /// <summary>
    /// When topLevel is false, CDO and CDC are not skipped; they begin a style rule and end up in
    /// that rule's prelude.
    /// </summary>
    private static List<IItemProvider> ParseRules(TokenCursor source, bool topLevel)
    {
        List<IItemProvider> list = new List<IItemProvider>();
        while (!source.IsAtEnd())
        {
            ITokenProvider token = source.Next();
            // An EndToken ends parsing even while IsAtEnd is still false.
            if (token is EndToken)
            {
                return list;
            }

            if (!(token is WhitespaceRun))
            {
                if (token.ValueKind() == CssTokenKind.CdcToken || token.ValueKind() == CssTokenKind.CdoToken)
                {
                    if (!topLevel)
                    {
                        source.Rewind(1);
                        RawStyleRule styleRule = CssComponentParser.ParseStyleRule(source);
                        if (styleRule != null)
                        {
                            list.Add(styleRule);
                        }
                    }
                }
                else if (token.ValueKind() == CssTokenKind.AtKeywordToken)
                {
                    source.Rewind(1);
                    AtKeywordRule atRule = CssComponentParser.ParseAtRule(source);
                    if (atRule != null)
                    {
                        list.Add(atRule);
                    }
                }
                else
                {
                    source.Rewind(1);
                    RawStyleRule styleRule = CssComponentParser.ParseStyleRule(source);
                    if (styleRule != null)
                    {
                        list.Add(styleRule);
                    }
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Collects the prelude until '{'. Reaching EndToken first returns null, so a selector without
    /// a block, such as 'p.x' at the end of input, is dropped entirely.
    /// </summary>
    private static RawStyleRule ParseStyleRule(TokenCursor source)
    {
        RawStyleRule styleRule = new RawStyleRule();
        while (true)
        {
            ITokenProvider token = source.Next();
            if (token is EndToken)
            {
                return null;
            }

            if (token.ValueKind() == CssTokenKind.OpeningCurlyBracketToken)
            {
                // The '{' was just consumed, and ParseSimpleBlock reads it back through Previous
                // as its opening token.
                TokenGroup block = CssComponentParser.ParseSimpleBlock(source);
                styleRule.SetBlock(block);
                return styleRule;
            }

            source.Rewind(1);
            ComponentValue2 item = CssComponentParser.ParseComponentValue(source);
            styleRule.Items().Add(item);
        }
    }

    /// <summary>
    /// Unlike the TokenCursor version, running out at IsAtEnd returns the rule with no block set,
    /// while a null item returns null. Only a '{' block ends the prelude; '(' and '[' blocks stay
    /// as prelude items.
    /// </summary>
    private static RawStyleRule ParseStyleRule(CssValueParser3 source)
    {
        RawStyleRule styleRule = new RawStyleRule();
        while (!source.IsAtEnd())
        {
            ComponentValue2 value = source.Next();
            if (value == null)
            {
                return null;
            }

            if (value.GetContentType() == ComponentValue2.ContentType2.SimpleBlock && value.GetBlock().GetOpeningToken().ValueKind() == CssTokenKind.OpeningCurlyBracketToken)
            {
                styleRule.SetBlock(value.GetBlock());
                return styleRule;
            }

            styleRule.Items().Add(value);
        }

        return styleRule;
    }

    /// <summary>
    /// An EndToken before any '{' or ';' still returns the rule with the prelude gathered so far,
    /// whereas a style rule is dropped in that case.
    /// </summary>
    private static AtKeywordRule ParseAtRule(TokenCursor source)
    {
        VerbatimIdentifierToken atKeywordToken = source.Next() as VerbatimIdentifierToken;
        if (atKeywordToken == null)
        {
            throw new ArgumentException("Internal error - Invalid state of the input TokenSource: <at-keyword-token> was expected");
        }

        // For every at-rule, a ";" ends the rule while Provider() is null. For example, "@import
        // url(a.css);" stops at ";", and "@media x; p {}" stops at ";" before "p {}".
        AtKeywordRule atRule = new AtKeywordRule(atKeywordToken);
        while (true)
        {
            ITokenProvider token = source.Next();
            if (token is EndToken)
            {
                return atRule;
            }

            // This check comes before ParseComponentValue, so a '{' becomes the rule's block
            // rather than a nested prelude item.
            if (token.ValueKind() == CssTokenKind.OpeningCurlyBracketToken)
            {
                TokenGroup block = CssComponentParser.ParseSimpleBlock(source);
                atRule.SetBlock(block);
                return atRule;
            }

            if (atRule.Provider() == null && token.ValueKind() == CssTokenKind.SemicolonToken)
            {
                return atRule;
            }

            source.Rewind(1);
            ComponentValue2 item = CssComponentParser.ParseComponentValue(source);
            atRule.Items().Add(item);
        }
    }

    private static AtKeywordRule ParseAtRule(CssValueParser3 source)
    {
        // The caller rewound onto the at-keyword item, so this read yields its token.
        VerbatimIdentifierToken atKeywordToken = source.Next().GetToken() as VerbatimIdentifierToken;
        if (atKeywordToken == null)
        {
            throw new ArgumentException("Internal error - Invalid state of the input SimpleBlockSource: <at-keyword-token> was expected");
        }

        AtKeywordRule atRule = new AtKeywordRule(atKeywordToken);
        while (true)
        {
            ComponentValue2 value = source.Next();
            if (value == null)
            {
                return atRule;
            }

            if (value.GetContentType() == ComponentValue2.ContentType2.SimpleBlock && value.GetBlock().GetOpeningToken().ValueKind() == CssTokenKind.OpeningCurlyBracketToken)
            {
                atRule.SetBlock(value.GetBlock());
                return atRule;
            }

            if (atRule.Provider() == null && value.GetContentType() == ComponentValue2.ContentType2.Token && value.GetToken().ValueKind() == CssTokenKind.SemicolonToken)
            {
                return atRule;
            }

            atRule.Items().Add(value);
        }
    }

    /// <summary>
    /// Only the closer that matches the opener ends the block. A stray closer of another kind, such
    /// as ')' inside '[', is kept as a plain token element. An EndToken returns the block without a
    /// closing token.
    /// </summary>
    private static TokenGroup ParseSimpleBlock(TokenCursor source)
    {
        // The caller already consumed the opener, so it is read back here rather than taken with
        // Next.
        ITokenProvider token = source.Previous();
        if (token.ValueKind() != CssTokenKind.OpeningCurlyBracketToken && token.ValueKind() != CssTokenKind.OpeningRoundBracketToken && token.ValueKind() != CssTokenKind.OpeningSquareBracketToken)
        {
            throw new ArgumentException("Internal error - Invalid state of the input TokenSource");
        }

        CssTokenKind closing = CssComponentParser.GetClosingTokenType(token.ValueKind());
        TokenGroup simpleBlock = new TokenGroup((Token)token);
        while (!source.IsAtEnd())
        {
            ITokenProvider nextToken = source.Next();
            if (nextToken.ValueKind() == closing)
            {
                simpleBlock.SetClosingToken((Token)nextToken);
                return simpleBlock;
            }

            if (nextToken is EndToken)
            {
                return simpleBlock;
            }

            // Rewinding lets ParseComponentValue see nested openers and function tokens and
            // recurse. For '[a(b)]', the 'a(' function token becomes one function element holding
            // 'b', and then ']' closes the block.
            source.Rewind(1);
            ComponentValue2 item = CssComponentParser.ParseComponentValue(source);
            simpleBlock.GetElements().Add(item);
        }

        return simpleBlock;
    }

    /// <summary>
    /// Consumes exactly one token, and for an opener or function token everything up to its closer
    /// as well, so callers can loop without tracking nesting depth. Closing brackets fall through
    /// and become plain token values.
    /// </summary>
    internal static ComponentValue2 ParseComponentValue(TokenCursor source)
    {
        ITokenProvider token = source.Next();
        if (token.ValueKind() == CssTokenKind.OpeningCurlyBracketToken || token.ValueKind() == CssTokenKind.OpeningRoundBracketToken || token.ValueKind() == CssTokenKind.OpeningSquareBracketToken)
        {
            return ComponentValue2.Create(CssComponentParser.ParseSimpleBlock(source));
        }

        if (token.ValueKind() == CssTokenKind.FunctionToken)
        {
            return ComponentValue2.Create(CssComponentParser.ParseFunction(source));
        }

        return ComponentValue2.Create(token);
    }

    /// <summary>
    /// Arguments are gathered until ')'. Nested brackets and functions are parsed whole, so a ')'
    /// that closes them never reaches this loop. An EndToken returns the function unclosed.
    /// </summary>
    private static FunctionExpression ParseFunction(TokenCursor source)
    {
        FunctionNode functionToken = source.Previous() as FunctionNode;
        if (functionToken == null)
        {
            throw new ArgumentException("Internal error - Invalid state of the input TokenSource");
        }

        FunctionExpression function = new FunctionExpression(functionToken);
        while (!source.IsAtEnd())
        {
            ITokenProvider token = source.Next();
            if (token.ValueKind() == CssTokenKind.ClosingRoundBracketToken)
            {
                function.SetClosingBracket((Token)token);
                return function;
            }

            if (token is EndToken)
            {
                return function;
            }

            source.Rewind(1);
            ComponentValue2 item = CssComponentParser.ParseComponentValue(source);
            function.GetArguments().Add(item);
        }

        return function;
    }

    /// <summary>
    /// Accepts only the three openers; any other kind throws.
    /// </summary>
    private static CssTokenKind GetClosingTokenType(CssTokenKind openingTokenType)
    {
        switch (openingTokenType)
        {
            case CssTokenKind.OpeningCurlyBracketToken:
            {
                return CssTokenKind.ClosingCurlyBracketToken;
            }

            case CssTokenKind.OpeningRoundBracketToken:
            {
                return CssTokenKind.ClosingRoundBracketToken;
            }

            case CssTokenKind.OpeningSquareBracketToken:
            {
                return CssTokenKind.ClosingSquareBracketToken;
            }

            default:
            {
                throw new ArgumentOutOfRangeException("openingTokenType");
            }
        }
    }

    /// <summary>
    /// Returns the partner bracket in either direction, so '(' gives ')' and ']' gives '['. Kinds
    /// that are not brackets throw ArgumentOutOfRangeException.
    /// </summary>
    internal static CssTokenKind GetOpeningTokenType(CssTokenKind tokenType)
    {
        if (tokenType == CssTokenKind.OpeningCurlyBracketToken)
        {
            return CssTokenKind.ClosingCurlyBracketToken;
        }

        if (tokenType == CssTokenKind.OpeningRoundBracketToken)
        {
            return CssTokenKind.ClosingRoundBracketToken;
        }

        if (tokenType == CssTokenKind.OpeningSquareBracketToken)
        {
            return CssTokenKind.ClosingSquareBracketToken;
        }

        if (tokenType == CssTokenKind.ClosingCurlyBracketToken)
        {
            return CssTokenKind.OpeningCurlyBracketToken;
        }

        if (tokenType == CssTokenKind.ClosingRoundBracketToken)
        {
            return CssTokenKind.OpeningRoundBracketToken;
        }

        if (tokenType != CssTokenKind.ClosingSquareBracketToken)
        {
            throw new ArgumentOutOfRangeException("tokenType");
        }

        return CssTokenKind.OpeningSquareBracketToken;
    }

    /// <summary>
    /// True exactly for the kinds that ParseComponentValue wraps as a bare token rather than as a
    /// block or function; closing brackets count as plain.
    /// </summary>
    internal static bool IsPlainToken(CssTokenKind tokenType)
    {
        return tokenType != CssTokenKind.FunctionToken && tokenType != CssTokenKind.OpeningCurlyBracketToken && tokenType != CssTokenKind.OpeningRoundBracketToken && tokenType != CssTokenKind.OpeningSquareBracketToken;
    }
}
