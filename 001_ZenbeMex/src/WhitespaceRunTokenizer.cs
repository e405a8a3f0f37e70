/*
 * Splits text into maximal runs of code points of one class: spaces and tabs, carriage returns and
 * line feeds, or anything else. Initialize primes the enumerator, and each ReadNextRun call stores
 * the next run and its class. For "ab  c" the calls give "ab", "  " and "c", and then false.
 */
using System;
using System.Text;

internal sealed class WhitespaceRunTokenizer : IMetadataSource
{
    public WhitespaceRunTokenizer()
    {
    }

    public void Initialize(string text)
    {
        // Null is read as empty text, so the first ReadNextRun returns false.
        if (text == null)
            text = String.Empty;

        codePoints = new CodePointEnumerator(text);
        hasMore = codePoints.MoveNext();
    }

    private bool hasMore;

    public bool ReadNextRun()
    {
        if (!hasMore)
            return false;

        var isFirstChar = true;
        var sb = new StringBuilder();
        do
        {
            var ch = codePoints.Current;
            var kind = Classify(ch);
            if (isFirstChar)
            {
                currentClass = kind;
                isFirstChar = false;
            }

            if (kind == currentClass)
            {
                UnicodeHelper2.AppendCodePoint(sb, ch);
            }
            else
            {
                // The differing code point is not consumed: the enumerator stays on it, so it
                // starts the next run.
                currentText = sb.ToString();
                return true;
            }
        } while (codePoints.MoveNext());

        currentText = sb.ToString();
        hasMore = false;
        return true;
    }

    private string currentText;

    public override string ToString()
    {
        return CurrentText();
    }

    [System.Runtime.CompilerServices.SpecialName]
    [ZenbeMex.XAttr.DisplayNameAttribute]
    public string CurrentText()
    {
        return currentText;
    }

    private static bool IsLineBreak(int ch)
    {
        // CR and LF share one class, so a CR LF pair, or several blank lines, form a single run.
        return ch == ('\n' /*10*/) || ch == ('\r'/*13*/);
    }

    private static bool IsSpaceOrTab(int ch)
    {
        return ch == (' ' /*32*/) || ch == ('\t' /*9*/);
    }

    private static CharClass Classify(int ch)
    {
        if (IsSpaceOrTab(ch)) return CharClass.Whitespace;
        if (IsLineBreak(ch)) return CharClass.LineBreak;
        return CharClass.Other;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public CharClass CurrentClass()
    {
        return currentClass;
    }

    private CharClass currentClass;
    private CodePointEnumerator codePoints;
}
