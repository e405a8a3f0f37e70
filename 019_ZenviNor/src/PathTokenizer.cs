using System.Text;

internal sealed class PathTokenizer
{
    /// <summary>
    /// The input
    /// </summary>
    protected string source;
    /// <summary>
    /// The length
    /// </summary>
    protected int length;

    /// <summary>
    /// The current position
    /// </summary>
    protected int position = -1;

    /// <summary>
    /// The build string
    /// </summary>
    public StringBuilder buildString = new StringBuilder();

    /// <summary>
    /// The current character, or -1 at the end of the input
    /// </summary>
    protected int valueChar;

    /// <summary>
    /// The show warnings
    /// </summary>
    public bool showWarnings;

    /// <summary>
    /// Initializes a new instance of the <see cref="PathTokenizer" /> class.
    /// </summary>
    /// <param name="iput">The input.</param>
    public PathTokenizer(string iput)
    {
        source = iput;
        length = iput.Length;
        // Loading the first character here means valueChar always holds the current character; an
        // empty input starts at -1.
        Advance();
    }

    /// <summary>
    /// Reads the next token.
    /// </summary>
    /// <returns>The token kind, or -1.</returns>
    public int NextToken()
    {
        // The text buffer is cleared per token and holds text only for identifiers and bracketed
        // names.
        buildString.Length = 0;
        while (valueChar != -1)
        {
            if (valueChar == ' ' || valueChar == '\n' || valueChar == '\r' || valueChar == '\t') { Advance(); }
            else if (valueChar >= 'a' && valueChar <= 'z' ||
                valueChar >= 'A' && valueChar <= 'Z' ||
                valueChar == '_')
            {
                buildString.Append((char)valueChar);
                Advance();
                // Digits are allowed after the first character only, so "a1" is one identifier and
                // "1a" is rejected.
                while (valueChar >= 'a' && valueChar <= 'z' ||
                    valueChar >= 'A' && valueChar <= 'Z' ||
                    valueChar >= '0' && valueChar <= '9' || valueChar == '_')
                {
                    buildString.Append((char)valueChar);
                    Advance();
                }

                return Identifier;
            }
            else if (valueChar == '(') { Advance(); return LeftParenthesis; }
            else if (valueChar == ')') { Advance(); return RightParenthesis; }
            else if (valueChar == '%') { Advance(); return Percent; }
            else if (valueChar == ':') { Advance(); return Colon; }
            else if (valueChar == '.') { Advance(); return Dot; }
            else if (valueChar == '[')
            {
                Advance();
                while (valueChar != ']' && valueChar != -1)
                {
                    // A backslash before ']' yields a bare ']'; before any other character the
                    // backslash is kept, so "\x" stays "\x".
                    if (valueChar == '\\') {
                        Advance();
                        if (valueChar != ']') { buildString.Append('\\'); }
                        if (valueChar != -1) { buildString.Append((char)valueChar); }
                    }
                    else buildString.Append((char)valueChar);
                    Advance();
                }
                // This skips the closing ']'. On unterminated input it only moves past the end,
                // and the partial name is still returned.
                Advance();
                return BracketedName;
            }
            else { Advance(); showWarnings = true; return -1; }
        }

        return -1;
    }

    /// <summary>
    /// Moves to the next character.
    /// </summary>
    protected void Advance()
    {
        position += 1;
        if (position >= length)
        {
            valueChar = -1;
        }
        else valueChar = source[position];
    }

    /// <summary>
    /// The left parenthesis
    /// </summary>
    private const int LeftParenthesis = 1;

    /// <summary>
    /// The right parenthesis
    /// </summary>
    private const int RightParenthesis = 2;

    /// <summary>
    /// The identifier
    /// </summary>
    private const int Identifier = 3;

    /// <summary>
    /// The bracketed name
    /// </summary>
    private const int BracketedName = 4;

    /// <summary>
    /// The percent sign
    /// </summary>
    private const int Percent = 5;

    /// <summary>
    /// The colon
    /// </summary>
    private const int Colon = 6;

    /// <summary>
    /// The dot
    /// </summary>
    private const int Dot = 7;
}
