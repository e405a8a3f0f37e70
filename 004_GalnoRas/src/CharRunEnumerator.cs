#pragma warning disable 1591

using System.Text;

/// <summary>The lexer for csv tokens.</summary>
internal sealed class CharRunEnumerator : ICharRunSource
{
    private string text;
    private ElementContext kind;
    private CodePointEnumerator codePoints;
    private bool hasMore;

    /// <summary>
    /// A null input is treated as empty, so AdvanceRun then returns false on its first call.
    /// </summary>
    public void Start(string input)
    {
        if (input == null)
            input = string.Empty;

        codePoints = new CodePointEnumerator(input);
        // Reads the first code point ahead so that hasMore tells AdvanceRun whether any input
        // remains.
        hasMore = codePoints.MoveNext();   /* prime the pump */
    }
    public bool AdvanceRun()
    {
        if (!hasMore)
        {
            return false;
        }
        var firstToken = true;
        var sb = new StringBuilder();
        do
        {
            var c = codePoints.Current;
            ElementContext type = Classify(c);

            /* the first character determines the type of the next token */

            if (firstToken)
            {
                kind = type;	 /* set property LastTokenType */
                firstToken = false;
            }

            /* continue building the token as long as the current character is of the same type */

            if (type == kind)
            {
                sb.Append(CodePoints.FromCodePoint(c));
            }
            else /* end of token */
            {
                // Returns without advancing: the code point that ended this run stays current and
                // starts the next run.
                text = sb.ToString();	 /* return NextToken=token */
                return true;
            }
        }
        while (codePoints.MoveNext());/* get next char from Input=stream */

        // Input ran out while inside a run, so this is the last run.
        text = sb.ToString();    /* return NextToken=token */
        hasMore = false;     /* set done flag: next call to AdvanceRun returns false */
        return true;
    }

    public override string ToString() => Text();

    /// <summary>
    /// Checks whether the code point is LF or CR.
    /// </summary>
    /// <param name="ch">The code point.</param>
    /// <returns>True if it is LF or CR.</returns>

    private static bool IsLineBreak(int ch) => ch == '\n' || ch == '\r';

    /// <summary>
    /// Checks whether the code point is SPACE or TAB.
    /// </summary>
    /// <param name="ch">The code point.</param>
    /// <returns>True if it is SPACE or TAB.</returns>

    private static bool IsBlank(int ch) => ch == ' ' || ch == '\t';

    /// <summary>
    /// Determines the kind of run a code point belongs to.
    /// </summary>
    /// <param name="ch">The code point.</param>
    /// <returns>The kind of run.</returns>

    private static ElementContext Classify(int ch)
    {
        // Order matters: blanks and line breaks are tested before the East Asian check, and any
        // other code point is Unknow.
        if (IsBlank(ch))
            return ElementContext.Space;

        // Adjacent code points of the same kind join, so "ab\r\n c" yields "ab", "\r\n", " ", "c".
        if (IsLineBreak(ch))
            return ElementContext.EndOfLine;

        if (CharacterClassifier.IsEastAsian((char)ch))
            return ElementContext.Word;

        return ElementContext.Unknow;
    }
    [ExposedMember]
    public string Text()
    {
        // Null until AdvanceRun has produced a run.
        return text;
    }
    public ElementContext Kind()
    {
        return kind;
    }
}
