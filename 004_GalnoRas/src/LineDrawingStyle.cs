/// <summary>
/// Set of characters used to draw lines.
/// </summary>
internal sealed class LineDrawingStyle
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LineDrawingStyle"/> class.
    /// </summary>
    /// <param name="verticalAlignedChar">Character to represent vertical alignment</param>
    /// <param name="horizontalAlignedChar">Character to represent horizontal alignment</param>
    public LineDrawingStyle(char verticalAlignedChar, char horizontalAlignedChar)
    {
        SetVerticalChar(verticalAlignedChar);
        SetHorizontalChar(horizontalAlignedChar);
    }

    /// <summary>
    /// Preset styles. Their characters are fixed at construction and never change.
    /// </summary>
    public static readonly LineDrawingStyle Ascii = new LineDrawingStyle('|', '-');
    public static readonly LineDrawingStyle BoxDrawing = new LineDrawingStyle('│', '─');

    /// <summary>
    /// Gets character to represent vertical alignment
    /// </summary>
    public char GetVerticalChar()
    {
        return this.verticalChar;
    }

    private void SetVerticalChar(char value)
    {
        this.verticalChar = value;
    }


    /// <summary>
    /// Gets character to represent horizontal alignment
    /// </summary>
    public char GetHorizontalChar()
    {
        return this.horizontalChar;
    }

    private void SetHorizontalChar(char value)
    {
        this.horizontalChar = value;
    }
    #region Methods

    /// <summary>
    /// Gets wrapped character by surroundings requirements
    /// </summary>
    /// <param name="textLeft">True if character on left is filled</param>
    /// <param name="textTop">True if character on top is filled</param>
    /// <param name="textRight">True if character on right is filled</param>
    /// <param name="textBottom">True if character on bottom is filled</param>
    /// <returns>Console character which describes right alignment</returns>
    public char GetChar(bool textLeft, bool textTop, bool textRight, bool textBottom)
    {
        // Returns the vertical character only for filled top and bottom with empty left and right.
        // Returns the horizontal character only for filled left and right with empty top and
        // bottom. Corners, crossings and isolated cells give '\0'. For example, with Ascii,
        // (false, true, false, true) gives '|'.
        char result;
        if (this.TryGetVertical(textLeft, textTop, textRight, textBottom, out result)
            || this.TryGetHorizontal(textLeft, textTop, textRight, textBottom, out result))
        {
            return result;
        }

        return '\0';
    }

    private bool TryGetVertical(bool textLeft, bool textTop, bool textRight, bool textBottom, out char result)
    {
        // The two tests exclude each other: each requires the other axis to be empty, so at most
        // one of them succeeds.
        bool vertical = textTop & textBottom;
        bool noSides = !textLeft && !textRight;
        result = (vertical & noSides) ? this.GetVerticalChar() : '\0';
        // '\0' doubles as "no match", so a style built with '\0' as a character never reports a
        // match for that direction.
        return result != '\0';
    }

    private bool TryGetHorizontal(bool textLeft, bool textTop, bool textRight, bool textBottom, out char result)
    {
        bool horizontal = textLeft & textRight;
        bool noSides = !textTop && !textBottom;
        result = (horizontal & noSides) ? this.GetHorizontalChar() : '\0';
        return result != '\0';
    }

    #endregion

    #region Fields and properties

    private char verticalChar;
    private char horizontalChar;

    #endregion
}
