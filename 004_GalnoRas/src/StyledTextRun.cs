/// <summary>
/// Node of single linked list.
/// </summary>
internal sealed class StyledTextRun
{
    private readonly FlagPair _style;
    private readonly string _fontName;
    private string _text;
    private StyledTextRun _next;
    /// <summary>
    /// Initializes a new instance of the <see cref = "StyledTextRun" /> class.
    /// </summary>
    /// <param name = "text">The text to store in this node.</param>
    /// <param name = "fontName">The font name.</param>
    /// <param name = "style">The style.</param>
    public StyledTextRun(string text, string fontName, FlagPair style)
    {
        _text = text;
        _fontName = fontName;
        _style = style;
    }

    /// <summary>
    /// Gets the text itself.
    /// </summary>
    public string GetText()
    {
        StyledTextRun node = this;
        return node._text;
    }

    /// <summary>
    /// Gets the font name.
    /// </summary>
    public string GetFontName()
    {
        StyledTextRun node = this;
        return node._fontName;
    }

    /// <summary>
    /// Gets a value indicating whether this is font specific.
    /// </summary>
    /// <value><c>true</c> if font specific; otherwise, <c>false</c>.</value>
    public bool HasFontName()
    {
        // Null and empty font names both count as having no font.
        return !string.IsNullOrEmpty(GetFontName());
    }

    /// <summary>
    /// Gets the next node.
    /// </summary>
    /// <value>The next node.</value>
    public StyledTextRun GetNext()
    {
        StyledTextRun node = this;
        return node._next;
    }

    /// <summary>
    /// Gets a value indicating whether this node has no next node.
    /// </summary>
    public bool IsLast()
    {
        return GetNext() == null;
    }

    /// <summary>
    /// Gets the style of this node.
    /// </summary>
    public FlagPair GetStyle()
    {
        StyledTextRun node = this;
        return node._style;
    }

    /// <summary>
    /// Adds the specified text.
    /// </summary>
    /// <param name = "text">The text.</param>
    public StyledTextRun Append(string text)
    {
        // Passes a null font name, so this only merges into a run whose font name is also null.
        return AppendWithStyle(text, null, FlagPair.None);
    }

    /// <summary>
    /// Adds the specified text.
    /// </summary>
    /// <param name = "text">The text.</param>
    /// <param name="fontName">The font name.</param>
    public StyledTextRun Append(string text, string fontName)
    {
        return AppendWithStyle(text, fontName, FlagPair.None);
    }

    /// <summary>
    /// Adds the specified text.
    /// </summary>
    /// <param name = "text">The text.</param>
    /// <param name="style">The style.</param>
    public StyledTextRun Append(string text, FlagPair style)
    {
        return AppendWithStyle(text, null, style);
    }

    /// <summary>
    /// Adds the specified text.
    /// </summary>
    /// <param name = "text">The text.</param>
    /// <param name="fontName">The font name.</param>
    /// <param name="style">The style.</param>
    /// <exception cref = "System.InvalidOperationException">This node is not the last node.</exception>
    public StyledTextRun AppendWithStyle(string text, string fontName, FlagPair style)
    {
        // Appending is allowed only on the tail node, so the list cannot be split or branched.
        if (!IsLast())
        {
            throw new global::System.InvalidOperationException();
        }

        // A run is extended only when both style and font name match. Font names are compared with
        // ==, so a null font and an empty font count as different.
        if (GetStyle() == style && GetFontName() == fontName)
        {
            // Merging keeps the list short: for example, Append("ab") then Append("cd") with the
            // same style and font leaves one node holding "abcd".
            _text += text;
            return this;
        }
        else
        {
            // The returned node is the new tail. Callers must continue appending on the returned
            // value, not on the original node.
            _next = new StyledTextRun(text, fontName, style);
            return _next;
        }
    }
}
