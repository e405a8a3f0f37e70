/// <summary>
/// Splits a string into tokens one at a time, guided by a subclass that maps each code point to a
/// FontDescriptor2 rule. Advance moves past the current token and scans forward code point by code
/// point. A code point that matches its own rule becomes a one-code-point token when it sits at the
/// token start; otherwise it ends the run of non-matching text before it. Text with no match left
/// becomes one final token running to the end. The accessors describe the token found by the latest
/// Advance, and Reset starts over on new text.
/// </summary>
internal abstract class TokenScanner
{
    private int start;
    private int length;
    private string text;
    private bool isMatchAtStart;
    private bool endsToken;
    private FontDescriptor2 currentRule;
    [MarkerAttribute2(true)]
    protected abstract FontDescriptor2 GetRule(int codePoint);
    /// <summary>
    /// One enumerator is reused, with its text replaced on each Advance.
    /// </summary>
    private readonly CodePointEnumerator codePoints = new CodePointEnumerator(string.Empty);
    protected TokenScanner(string text)
    {
        this.text = text;
        this.ResetState();
    }
    private void ResetState()
    {
        this.start = 0;
        this.length = 0;
        this.currentRule = null;
        this.isMatchAtStart = false;
        this.endsToken = false;
    }
    protected void Reset(string text)
    {
        this.text = text;
        this.ResetState();
    }
    /// <summary>
    /// Before the first Advance this returns an empty string, since start and length are both 0.
    /// </summary>
    public string CurrentToken()
    {
        return this.text.Substring(this.start, this.length);
    }
    public FontDescriptor2 CurrentRule()
    {
        return this.currentRule;
    }
    public bool IsMatchAtStart()
    {
        return this.isMatchAtStart;
    }
    public bool EndsToken()
    {
        return this.endsToken;
    }
    public bool Advance()
    {
        // The scan starts right after the previous token; on the first call length is 0, so it
        // starts at 0.
        this.start += this.length;
        bool flag = this.start >= this.text.Length;
        bool result;
        if (flag)
        {
            result = false;
        }
        else
        {
            int position = this.start;
            string remaining = this.text.Substring(position);
            this.codePoints.SetText(remaining);
            while (this.codePoints.MoveNext())
            {
                int codePoint = this.codePoints.Current;
                // A code point outside the Basic Multilingual Plane counts as two UTF-16 units,
                // keeping positions aligned with string indexes.
                int charLength = CodePoints.GetUtf16Length(codePoint);
                this.currentRule = this.GetRule(codePoint);
                bool flag2 = CodePointMatching.MatchesCodePoint(codePoint, this.currentRule);
                if (flag2)
                {
                    // Example with "ab," where only ',' matches: the first Advance returns "ab"
                    // with isMatchAtStart false, the second returns "," as a match at start, and
                    // the third returns false.
                    bool flag3 = position == this.start;
                    if (flag3)
                    {
                        this.length = charLength;
                        this.isMatchAtStart = true;
                        this.endsToken = CodePointMatching.HasCodePoint(codePoint, this.currentRule);
                    }
                    else
                    {
                        this.length = position - this.start;
                        this.isMatchAtStart = false;
                        this.endsToken = false;
                    }
                    return true;
                }
                position += charLength;
            }
            // With no match, the rest of the text is one token, and currentRule keeps the rule of
            // the last code point scanned.
            this.length = this.text.Length - this.start;
            this.isMatchAtStart = false;
            this.endsToken = false;
            result = true;
        }
        return result;
    }
}
