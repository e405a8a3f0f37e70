/*
 * Represents one CSS punctuation character as a token. The constructor accepts only the nine
 * colon, semicolon, comma and bracket token types, together with a one-character text slice.
 * ToChar and ToString rebuild the character from the token type alone.
 */
using System;
using System.ComponentModel;

internal sealed class PunctuatorToken : IStyleToken, IHasTarget
{
    private readonly StringSlice _text;
    private readonly CssTokenType _tokenType;

    public PunctuatorToken(StringSlice text, CssTokenType tokenType)
    {
        // The type is checked before the text, so an invalid type with null text reports the type
        // error. IsPunctuator and ToChar list the same nine types, so a new punctuator has to be
        // added to both.
        if (IsPunctuator(tokenType))
        {
            _tokenType = tokenType;
        }
        else
        {
            throw new InvalidEnumArgumentException(StringTable.Lookup(678465886), (int)tokenType, typeof(CssTokenType));
        }

        if (text == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678561955));
        }

        // Only the slice's length is checked. Its character is not compared with the token type,
        // so ToString follows the type even when the text holds a different character.
        if (text.GetLength() != 1)
        {
            throw new ArgumentException(StringTable.Lookup(678562229), StringTable.Lookup(678561976));
        }

        _text = text;
    }

    public StringSlice GetTarget()
    {
        return _text;
    }

    public CssTokenType GetTokenType()
    {
        return _tokenType;
    }

    public char ToChar()
    {
        switch (_tokenType)
        {
            case CssTokenType.ColonToken:
                return ':';
            case CssTokenType.SemicolonToken:
                return ';';
            case CssTokenType.CommaToken:
                return ',';
            case CssTokenType.OpeningRoundBracketToken:
                return '(';
            case CssTokenType.ClosingRoundBracketToken:
                return ')';
            case CssTokenType.OpeningSquareBracketToken:
                return '[';
            case CssTokenType.ClosingSquareBracketToken:
                return ']';
            case CssTokenType.OpeningCurlyBracketToken:
                return '{';
            case CssTokenType.ClosingCurlyBracketToken:
                return '}';
            default:
                // Instances built through the constructor never get here, because it admits only
                // the nine types handled above.
                throw new InvalidOperationException(string.Format(StringTable.Lookup(678561973), _tokenType));
        }
    }

    public override string ToString()
    {
        return ToChar().ToString();
    }

    private static bool IsPunctuator(CssTokenType tokenType)
    {
        switch (tokenType)
        {
            case CssTokenType.ColonToken:
            case CssTokenType.SemicolonToken:
            case CssTokenType.CommaToken:
            case CssTokenType.OpeningRoundBracketToken:
            case CssTokenType.ClosingRoundBracketToken:
            case CssTokenType.OpeningSquareBracketToken:
            case CssTokenType.ClosingSquareBracketToken:
            case CssTokenType.OpeningCurlyBracketToken:
            case CssTokenType.ClosingCurlyBracketToken:
                return true;
            default:
                return false;
        }
    }
}
