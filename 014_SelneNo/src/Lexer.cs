/// <summary>
/// Splits a string into tokens, returning a kind per NextToken and leaving the text of names and
/// bracket groups in buffer. The constructor reads the first character so that current holds the
/// lookahead, with -1 once position passes the end. Whitespace is skipped; a letter or underscore
/// starts a name of letters, digits and underscores (kind 3); (, ), %, : and . give 1, 2, 5, 6 and
/// 7; [ reads up to ] as kind 4, where a backslash before ] is dropped and before anything else is
/// kept. Any other character sets hasError, and both it and end of input return -1.
/// </summary>
internal sealed class Lexer
{
    protected string text;
    protected int current;
    protected int length;
    public bool hasError;

    protected int position = -1;
    public System.Text.StringBuilder buffer = new System.Text.StringBuilder();

    public Lexer(string text)
    {
        this.text = text;
        length = text.Length;
        Advance();
    }

    public int NextToken()
    {
        buffer.Length = 0;
        while (current != -1)
            if (current == ' ' || current == 10 || current == 13 || current == 9)
            {
                Advance();
            }
            else if ((current >= 'a' && current <= 'z') || (current >= 'A' && current <= 'Z') ||
                     current == '_')
            {
                buffer.Append((char) current);
                Advance();
                while ((current >= 'a' && current <= 'z') || (current >= 'A' && current <= 'Z') ||
                       (current >= '0' && current <= '9') || current == '_')
                {
                    buffer.Append((char) current);
                    Advance();
                }

                return 3;
            }
            else
            {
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

                if (current == '[')
                {
                    Advance();
                    while (current != ']' && current != -1)
                    {
                        if (current == '\\')
                        {
                            Advance();
                            if (current != ']')
                            {
                                buffer.Append('\\');
                            }

                            if (current != -1)
                            {
                                buffer.Append((char) current);
                            }
                        }
                        else
                        {
                            buffer.Append((char) current);
                        }

                        Advance();
                    }

                    Advance();
                    return 4;
                }

                Advance();
                hasError = true;
                break;
            }

        return -1;
    }

    protected void Advance()
    {
        position++;
        if (position >= length)
        {
            current = -1;
        }
        else
        {
            current = text[position];
        }
    }
}
