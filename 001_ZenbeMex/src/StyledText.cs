internal sealed partial class StyledText : System.Collections.Generic.IEnumerable<StyledChar>, System.Collections.IEnumerable
{
    internal StyledText(System.Collections.Generic.List<StyledChar> source)
    {
        // ToArray copies the list, so later changes to the list don't reach this text.
        chars = source.ToArray();
    }
    internal StyledText(params StyledChar[] source)
    {
        // Copies the params array, so a caller that passed its own array can't change this text
        // through it later.
        chars = new StyledChar[source.Length];
        source.CopyTo(chars, 0);
    }
    static StyledText()
    {
        // Empty is one shared zero-length instance, and Trim returns it when every character is
        // whitespace.
        Empty = new StyledText(System.Array.Empty<StyledChar>());
    }
    internal static StyledText Parse(string text, TextStyle style)
    {
        // Null input returns null, not Empty.
        if (text == null)
        {
            return null;
        }
        StyledTextBuilder builder = new StyledTextBuilder();
        builder.AppendStyled(text, style);
        return builder.ToStyledText();
    }
    internal static StyledText Parse(string text)
    {
        // Each call creates a new default TextStyle, and that style is applied to every character
        // of text.
        return Parse(text, new TextStyle());
    }
    public StyledChar this[int index]
    {
        get
        {
            return chars[index];
        }
    }
    public int IndexOf3(string value)
    {
        // The search runs on ToString2's plain text, so styles are ignored. ToString2 adds one
        // char per StyledChar, so the result is also an index into chars. string.IndexOf(string)
        // compares using the current culture.
        return ToString2().IndexOf(value);
    }
    public int IndexOf2(string value, int startIndex)
    {
        return ToString2().IndexOf(value, startIndex);
    }
    public StyledText Substring(int startIndex, int length)
    {
        // Copies all chars into a list before calling GetRange, so a bad range throws from
        // GetRange. For example, Substring(3, 4) on a five-char text throws ArgumentException
        // because 3 + 4 > 5.
        System.Collections.Generic.List<StyledChar> range = new System.Collections.Generic.List<StyledChar>(chars).GetRange(startIndex, length);
        return new StyledText(range);
    }
    public StyledText Replace(string oldValue, string newValue)
    {
        // Replace and Remove edit a StyledTextBuilder made from this text and return that
        // builder's ToStyledText result.
        StyledTextBuilder builder = new StyledTextBuilder(this);
        return builder.Replace(oldValue, newValue).ToStyledText();
    }
    public StyledText Remove(int startIndex, int count)
    {
        StyledTextBuilder builder = new StyledTextBuilder(this);
        return builder.Remove2(startIndex, count).ToStyledText();
    }
    public StyledText ToUpper()
    {
        // Converts one StyledChar at a time with StyledChar.ToUpper. The builder is presized to
        // Length() because one item is appended per character.
        StyledTextBuilder builder = new StyledTextBuilder(chars.Length);
        foreach (StyledChar styledChar in chars)
        {
            builder.Append3(styledChar.ToUpper());
        }
        return builder.ToStyledText();
    }
    public StyledText ToLower()
    {
        // Same as ToUpper, using StyledChar.ToLower.
        StyledTextBuilder builder = new StyledTextBuilder(chars.Length);
        foreach (StyledChar styledChar in chars)
        {
            builder.Append3(styledChar.ToLower());
        }
        return builder.ToStyledText();
    }
    public string ToString2()
    {
        // The plain text is built on the first call and cached. No method here changes chars after
        // construction, so the cache stays correct.
        if (cachedText == null)
        {
            // The capacity is the char count because one char is appended for each StyledChar.
            System.Text.StringBuilder text = new System.Text.StringBuilder(chars.Length);
            foreach (StyledChar styledChar in chars)
            {
                text.Append(styledChar.GetChar());
            }
            cachedText = text.ToString();
        }
        return cachedText;
    }
    internal StyledText Trim()
    {
        // An empty text returns this instance unchanged.
        if (Length() == 0)
        {
            return this;
        }
        int i;
        int first = -1;
        int j;
        int last = -1;
        StyledTextBuilder builder;
        // One pass records the first and last non-whitespace positions. For example, with "  ab "
        // first is 2 and last is 3, so the copy loop keeps chars 2 to 3 with their styles.
        for (i = 0; i < Length(); i++)
        {
            bool isWhiteSpace = char.IsWhiteSpace(this[i].GetChar());
            if (!isWhiteSpace)
            {
                last = i;
                if (first == -1)
                {
                    first = i;
                }
            }
        }
        // If first is still -1, every character is whitespace, so the shared Empty is returned.
        if (first == -1)
        {
            return Empty;
        }
        builder = new StyledTextBuilder();
        for (j = first; j <= last; j++)
        {
            builder.Append3(this[j]);
        }
        return builder.ToStyledText();
    }
    internal StyledText WithStyles(int[] styleKeys)
    {
        StyledTextBuilder builder = new StyledTextBuilder();
        foreach (StyledChar styledChar in this)
        {
            // The keys are applied to a clone of each char's style, not to the style object the
            // char holds, in array order. A null styleKeys throws only once a character is
            // reached.
            TextStyle style = (TextStyle)styledChar.GetStyle().Clone();
            foreach (int key in styleKeys)
            {
                style.ApplyStyle(key);
            }
            builder.AppendStyled(styledChar.GetChar(), style);
        }
        return builder.ToStyledText();
    }
    internal StyledRun[] GetRuns()
    {
        // Runs are built once and cached, and each call returns a new array from the cached list.
        // Callers can't add or remove cached runs, but they share the StyledRun objects.
        if (runCache == null)
        {
            runCache = new System.Collections.Generic.List<StyledRun>();
            TextStyle style;
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            style = null;
            foreach (StyledChar styledChar in chars)
            {
                // A run ends when the next char's style differs from the previous one by
                // StyleComparer.AreEqual with a null key array. For example, styles A A B on "aab"
                // give "aa" with A and "b" with B.
                if (style != null && !StyleComparer.AreEqual((StyleComparer)style, (StyleComparer)styledChar.GetStyle(), (int[])null))
                {
                    runCache.Add(new StyledRun(text.ToString(), style));
                    // Clears the StringBuilder so the next run starts empty.
                    text.Length = 0;
                }
                style = styledChar.GetStyle();
                text.Append(styledChar.GetChar());
            }
            // Adds the last run after the loop. For empty text this adds one run with an empty
            // string and a null style.
            runCache.Add(new StyledRun(text.ToString(), style));
        }
        return runCache.ToArray();
    }
    public int Length()
    {
        return chars.Length;
    }
    System.Collections.Generic.IEnumerator<StyledChar> System.Collections.Generic.IEnumerable<StyledChar>.GetEnumerator()
    {
        // Enumerates the chars array directly, in index order.
        return ((System.Collections.Generic.IEnumerable<StyledChar>)chars).GetEnumerator();
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return ((System.Collections.Generic.IEnumerable<StyledChar>)this).GetEnumerator();
    }
}
