/*
 * Parses a filter expression string into a Query2 tree and returns null for any input it cannot
 * accept. ReadToken turns characters into tokens: '!', '(', ')', '&', '|', whitespace runs,
 * identifiers and numbers. Recursive descent through ParseOr, ParseAnd and ParsePrimary gives '&'
 * higher precedence than '|', with ParseGroup and ParseNot beneath them and ParseTerm at the
 * leaves. All methods share the reader and the one-token lookahead in currentToken. Each method
 * expects currentToken to already hold the next unconsumed token, so calls on one instance must
 * not overlap.
 */
using System;

internal sealed class FilterParser
{
    /// <summary>
    /// Set only while Parse runs and cleared before it returns.
    /// </summary>
    private System.IO.StringReader reader;

    private Token currentToken;

    public FilterParser()
    {
    }

    internal Query2 Parse(string text)
    {
        using (System.IO.StringReader stringReader = (this.reader = new System.IO.StringReader(text)))
        {
            // The lookahead must be primed before ParseOr, because every parse method reads
            // currentToken first.
            this.NextToken();
            Query2 result = this.ParseOr();
            // Input left over after a complete expression makes the whole parse fail instead of
            // returning a partial tree. For example, the ')' in 'a)' ends ParseOr at top level,
            // then fails this check.
            if (this.currentToken.GetKind() != TokenKind3.End)
            {
                result = null;
            }

            this.reader = null;
            return result;
        }
    }

    /// <summary>
    /// Builds a left-leaning chain of OrNode, so 'a|b|c' becomes Or(Or(a,b),c). The loop succeeds
    /// only when it reaches End or ')'; any other token there, or a failed right operand, gives
    /// null.
    /// </summary>
    private Query2 ParseOr()
    {
        Query2 query = this.ParseAnd();
        if (query == null)
        {
            return null;
        }

        while (true)
        {
            if (this.currentToken.GetKind() != TokenKind3.Or)
            {
                if (this.currentToken.GetKind() != TokenKind3.End && this.currentToken.GetKind() != TokenKind3.CloseParen)
                {
                    return null;
                }

                return query;
            }

            this.NextToken();
            Query2 right = this.ParseAnd();
            if (right == null)
            {
                break;
            }

            query = new OrNode(query, right);
        }
        return null;
    }

    /// <summary>
    /// Same shape as ParseOr, but it also stops at '|' and hands that token back to ParseOr, so
    /// 'a&amp;b|c' parses as Or(And(a,b),c).
    /// </summary>
    private Query2 ParseAnd()
    {
        Query2 query = this.ParsePrimary();
        if (query == null)
        {
            return null;
        }

        while (true)
        {
            if (this.currentToken.GetKind() != TokenKind3.And)
            {
                if (this.currentToken.GetKind() != TokenKind3.End && this.currentToken.GetKind() != TokenKind3.CloseParen && this.currentToken.GetKind() != TokenKind3.Or)
                {
                    break;
                }

                return query;
            }

            this.NextToken();
            Query2 right = this.ParsePrimary();
            if (right == null)
            {
                break;
            }

            query = new AndNode(query, right);
        }
        return null;
    }

    private Query2 ParsePrimary()
    {
        // One skip is enough, because ReadWhitespace gathers a whole run of whitespace into a
        // single token.
        this.SkipWhitespace();
        switch (this.currentToken.GetKind())
        {
            case TokenKind3.OpenParen:
                return this.ParseGroup();
            case TokenKind3.Not:
                return this.ParseNot();
            case TokenKind3.Identifier:
                return this.ParseTerm();
            default:
                return null;
        }
    }

    private Query2 ParseGroup()
    {
        // Consumes '(' and parses a full or-expression inside it. A missing ')' gives null, and
        // whitespace after ')' is skipped so the caller sees the next operator.
        this.NextToken();
        Query2 query = this.ParseOr();
        if (query == null)
        {
            return null;
        }

        if (this.currentToken.GetKind() != TokenKind3.CloseParen)
        {
            return null;
        }

        this.NextToken();
        this.SkipWhitespace();
        return query;
    }

    private Query2 ParseNot()
    {
        this.NextToken();
        this.SkipWhitespace();
        TokenKind3 kind;
        Query2 query;
        // Only a group or a term may follow '!', so a doubled '!!a' gives null.
        switch (kind = this.currentToken.GetKind())
        {
            case TokenKind3.OpenParen:
                query = this.ParseGroup();
                break;
            case TokenKind3.Identifier:
                query = this.ParseTerm();
                break;
            default:
                query = null;
                break;
        }

        if (query == null)
        {
            return null;
        }

        return new NegatedFilter(query);
    }

    private Query2 ParseTerm()
    {
        // The token text is normalized, then matched against two table strings that yield a
        // BooleanLiteral, true for the first of them. The matching token is consumed.
        string text = StringHelper.Normalize(this.currentToken.GetText());
        if (text == StringTable2.Lookup(-2076897078) || text == StringTable2.Lookup(-2076897058))
        {
            bool value = text == StringTable2.Lookup(-2076897078);
            this.NextToken();
            this.SkipWhitespace();
            return new BooleanLiteral(value);
        }

        // When the text matches one of four comparison keywords, that token is consumed and the
        // field name is the identifier after it. Otherwise the current identifier is itself the
        // field name.
        ComparisonKind comparison;
        if (!(text == StringTable2.Lookup(-2076770304)))
        {
            if (!(text == StringTable2.Lookup(-2076766524)))
            {
                if (!(text == StringTable2.Lookup(-2076909467)))
                {
                    if (!(text == StringTable2.Lookup(-2076766478)))
                    {
                        comparison = ComparisonKind.None;
                    }
                    else
                    {
                        comparison = ComparisonKind.GreaterThan;
                    }
                }
                else
                {
                    comparison = ComparisonKind.LessThan;
                }
            }
            else
            {
                comparison = ComparisonKind.NotEquals;
            }
        }
        else
        {
            comparison = ComparisonKind.Equals;
        }

        if (comparison != ComparisonKind.None)
        {
            this.NextToken();
            this.SkipWhitespace();
        }

        if (this.currentToken.GetKind() != TokenKind3.Identifier)
        {
            return null;
        }

        string fieldName = this.currentToken.GetText();
        this.NextToken();
        this.SkipWhitespace();
        ComparisonValue comparand;
        // A following number becomes the comparand. Without a comparison keyword the number is
        // optional, so 'a' yields TermNode(None, a, null). With a keyword, a field not followed by
        // a number gives null.
        if (this.currentToken.GetKind() == TokenKind3.Number)
        {
            comparand = ComparisonValue.Parse(this.currentToken.GetText());
            this.NextToken();
        }
        else
        {
            if (comparison != ComparisonKind.None)
            {
                return null;
            }

            comparand = null;
        }

        this.SkipWhitespace();
        return new TermNode(comparison, fieldName, comparand);
    }

    private void NextToken()
    {
        this.currentToken = this.ReadToken();
    }

    private void SkipWhitespace()
    {
        if (this.currentToken.GetKind() == TokenKind3.Whitespace)
        {
            this.NextToken();
        }
    }

    private Token ReadToken()
    {
        // Read returns -1 at the end of the text. The other cases are the ASCII codes of '!', '(',
        // ')', '&' and '|'.
        int num = this.reader.Read();
        switch (num)
        {
            case -1:
                return new Token(TokenKind3.End, string.Empty);
            case 33:
                return new Token(TokenKind3.Not, StringTable2.Lookup(-2076729808));
            case 40:
                return new Token(TokenKind3.OpenParen, StringTable2.Lookup(-2076844192));
            case 41:
                return new Token(TokenKind3.CloseParen, StringTable2.Lookup(-2076844136));
            case 38:
                return new Token(TokenKind3.And, StringTable2.Lookup(-2076847908));
            case 124:
                return new Token(TokenKind3.Or, StringTable2.Lookup(-2076729817));
            default:
                // The tests run in order: whitespace, then identifier, then number start, so a
                // character that fits more than one class goes to the first. Anything else becomes
                // an Invalid token, which ends up failing the parse.
                if (StringHelper.IsWhitespace(num))
                {
                    return new Token(TokenKind3.Whitespace, this.ReadWhitespace((char)num));
                }

                if (StringHelper.IsValid(num))
                {
                    return new Token(TokenKind3.Identifier, this.ReadIdentifier((char)num));
                }

                if (StringHelper.IsNumberStart(num))
                {
                    return new Token(TokenKind3.Number, this.ReadNumber((char)num));
                }

                return new Token(TokenKind3.Invalid, string.Empty);
        }
    }

    private string ReadWhitespace(char first)
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        stringBuilder.Append(first);
        while (true)
        {
            // Peek looks ahead without consuming, so the first character outside the run stays in
            // the reader for the next ReadToken.
            int num = this.reader.Peek();
            if (!StringHelper.IsWhitespace(num))
            {
                break;
            }

            stringBuilder.Append((char)num);
            this.reader.Read();
        }
        return stringBuilder.ToString();
    }

    private string ReadIdentifier(char first)
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        stringBuilder.Append(first);
        while (true)
        {
            int num = this.reader.Peek();
            if (!StringHelper.IsIdentifierPart(num))
            {
                break;
            }

            stringBuilder.Append((char)num);
            this.reader.Read();
        }
        return stringBuilder.ToString();
    }

    private string ReadNumber(char first)
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        stringBuilder.Append(first);
        while (true)
        {
            int num = this.reader.Peek();
            // Numbers accept identifier characters and '.' (46), so '1.5' is read as one token and
            // passed whole to ComparisonValue.Parse.
            if (!StringHelper.IsIdentifierPart(num) && num != 46)
            {
                break;
            }

            stringBuilder.Append((char)num);
            this.reader.Read();
        }
        return stringBuilder.ToString();
    }
}
