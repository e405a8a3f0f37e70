/*
 * Turns text tokens into values. ParseDatum classifies a token and hands it to the matching
 * parser. A procedure token is split by a TokenReader into sub-tokens, and each one goes back
 * through ParseDatum, so nested procedures are handled recursively. A procedure becomes an
 * ArrayValue flagged as both procedure and executable.
 */
using System;
using System.Collections.Generic;

internal static class ExpressionParser3
{
    public static object ParseDatum(string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            throw new ArgumentException("Null or empty strings cannot be used to create a new AdobeType1Object.");
        }
        // Token types without a case reach the NotSupportedException below, which classifies the
        // string a second time to build its message.
        switch (TokenClassifier.ClassifyToken(s))
        {
            case TokenType.String:
                return StringParsers.ParseBinaryValue(s);
            case TokenType.Number:
                return StringParsers.ParseDouble(s);
            case TokenType.RadixNumber:
                return StringParsers.ParseIndexedName(s);
            case TokenType.Procedure:
                return ParseProcedure(s);
            case TokenType.Name:
                return StringParsers.ParseWhitespace(s);
        }
        throw new NotSupportedException(string.Format("TokenType {0} is not supported.", TokenClassifier.ClassifyToken(s)));
    }

    private static ArrayValue ParseProcedure(string s)
    {
        System.Collections.Generic.IEnumerable<object> items;
        if (!string.IsNullOrEmpty(s))
        {
            // The procedure text is trimmed and unquoted into bytes before it is tokenized.
            items = ReadList(new TokenReader(StringBytes.ToByteArrayUnquoted(s.Trim())));
        }
        else
        {
            System.Collections.Generic.IEnumerable<object> empty = new List<object>(0);
            items = empty;
        }
        return new ArrayValue(items)
        {
            IsProcedure = true,
            IsExecutable = true
        };
    }

    public static System.Collections.Generic.IEnumerable<object> ReadList(TokenReader s)
    {
        string token;
        System.Collections.Generic.List<object> result = new System.Collections.Generic.List<object>();
        // Reads tokens until the reader returns null. Any empty token passed to ParseDatum makes
        // it throw an ArgumentException.
        while ((token = s.ReadValue()) != null)
        {
            result.Add(ExpressionParser3.ParseDatum(token));
        }
        return result;
    }
}
