/*
 * Splits a string into tokens, one per NextToken call. current holds the character at position, or
 * -1 past the end; the text of identifiers and bracketed tokens goes into buffer.
 */
using System.Text;

internal sealed class TokenReader
{
    protected string input;
    protected int current;
    protected int length;
    public bool hasError;
    /// <summary>
    /// Starts at -1 so that the constructor's Advance loads index 0; an empty string makes current
    /// -1 at once.
    /// </summary>
    protected int position = -1;
    public StringBuilder buffer = new StringBuilder();

    public TokenReader(string text)
    {
        input = text;
        length = text.Length;
        Advance();
    }

    /// <summary>
    /// Skips whitespace, then returns 3 for an identifier, 1 for '(', 2 for ')', 5 for '%', 6 for
    /// ':', 7 for '.' and 4 for bracketed text. It returns -1 at end of input, or after consuming
    /// an unknown character and setting hasError. buffer is cleared on each call.
    /// </summary>
    public int NextToken()
    {
        buffer.Length = 0;
        while (current != -1)
        {
            if (current == 32 || current == '\n' || current == '\r' || current == '\t')
            {
                Advance();
                continue;
            }

            // An identifier starts with an ASCII letter or underscore and continues with letters,
            // digits or underscores, so "a1_b" is one token.
            if ((current >= 'a' && current <= 'z') || (current >= 'A' && current <= 'Z') || current == '_')
            {
                buffer.Append((char)current);
                Advance();
                while ((current >= 'a' && current <= 'z') || (current >= 'A' && current <= 'Z') || (current >= '0' && current <= '9') || current == '_')
                {
                    buffer.Append((char)current);
                    Advance();
                }

                return 3;
            }

            if (current == '(')
            {
                Advance();
                return 1;
            }

            if (current == ')')
            {
                Advance();
                return 2;
            }

            if (current == '%')
            {
                Advance();
                return 5;
            }

            if (current == ':')
            {
                Advance();
                return 6;
            }

            if (current == '.')
            {
                Advance();
                return 7;
            }

            // Reads up to the closing ']' or end of input. Unterminated text still returns 4 with
            // what was read.
            if (current == '[')
            {
                Advance();
                while (current != ']' && current != -1)
                {
                    // A backslash before ']' yields just ']', so "[a\]b]" gives "a]b". Before any
                    // other character both are kept, so a backslash followed by n stays two
                    // characters.
                    if (current == '\\')
                    {
                        Advance();
                        if (current != ']')
                        {
                            buffer.Append('\\');
                        }

                        if (current != -1)
                        {
                            buffer.Append((char)current);
                        }
                    }
                    else
                    {
                        buffer.Append((char)current);
                    }

                    Advance();
                }

                // Steps past the closing ']'. At end of input it only moves position further, and
                // current stays -1.
                Advance();
                return 4;
            }

            Advance();
            hasError = true;
            return -1;
        }

        return -1;
    }

    /// <summary>
    /// Once position reaches length, current stays -1 on every later call.
    /// </summary>
    protected void Advance()
    {
        position++;
        if (position >= length)
        {
            current = -1;
        }
        else
        {
            current = input[position];
        }
    }
}
