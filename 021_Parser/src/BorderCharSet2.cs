/// <summary>
/// Represents a set of border corner characters.
/// </summary>
internal sealed class BorderCharSet2
{
    #region Fields

    /// <summary>
    /// The border drawn with plain ASCII characters.
    /// </summary>
    public static readonly BorderCharSet2 AsciiBorder = new BorderCharSet2('+', '+', '+', '+');

    /// <summary>
    /// The border drawn with box drawing characters.
    /// </summary>
    public static readonly BorderCharSet2 BoxDrawingBorder = new BorderCharSet2('┌', '┐', '└', '┘');

    private char _topLeft;
    private char _topRight;
    private char _bottomLeft;
    private char _bottomRight;

    #endregion

    #region <<Constructors>>

    /// <summary>
    /// Initializes a new instance of the <see cref="BorderCharSet2"/> class.
    /// </summary>
    /// <param name="topLeft">The top left corner.</param>
    /// <param name="topRight">The top right corner.</param>
    /// <param name="bottomLeft">The bottom left corner.</param>
    /// <param name="bottomRight">The bottom right corner.</param>
    public BorderCharSet2(char topLeft, char topRight, char bottomLeft, char bottomRight)
    {
        TopLeft = topLeft;
        TopRight = topRight;
        BottomLeft = bottomLeft;
        BottomRight = bottomRight;
    }

    #endregion

    #region <<Properties>>

    /// <summary>
    /// Gets the top left corner.
    /// </summary>
    public char TopLeft
    {
        get { return _topLeft; }
        private set { _topLeft = value; }
    }

    /// <summary>
    /// Gets the top right corner.
    /// </summary>
    public char TopRight
    {
        get { return _topRight; }
        private set { _topRight = value; }
    }

    /// <summary>
    /// Gets the bottom left corner.
    /// </summary>
    public char BottomLeft
    {
        get { return _bottomLeft; }
        private set { _bottomLeft = value; }
    }

    /// <summary>
    /// Gets the bottom right corner.
    /// </summary>
    public char BottomRight
    {
        get { return _bottomRight; }
        private set { _bottomRight = value; }
    }

    #endregion

    #region <<Methods>>

    /// <summary>
    /// Resolves the corner character for the lines that meet at a point.
    /// </summary>
    /// <param name="hasLeft">Whether a line goes to the left.</param>
    /// <param name="hasTop">Whether a line goes up.</param>
    /// <param name="hasRight">Whether a line goes to the right.</param>
    /// <param name="hasBottom">Whether a line goes down.</param>
    /// <returns>The corner character, or '\0' when the lines form no corner.</returns>
    public char ResolveCorner(bool hasLeft, bool hasTop, bool hasRight, bool hasBottom)
    {
        // A corner needs exactly two lines that meet at a right angle. Straight lines, junctions
        // of three or more, and an isolated point all return '\0'.
        char corner;
        bool found = TryGetTopLeft(hasLeft, hasTop, hasRight, hasBottom, out corner)
                     || TryGetTopRight(hasLeft, hasTop, hasRight, hasBottom, out corner)
                     || TryGetBottomLeft(hasLeft, hasTop, hasRight, hasBottom, out corner)
                     || TryGetBottomRight(hasLeft, hasTop, hasRight, hasBottom, out corner);

        if (!found)
        {
            return '\0';
        }

        return corner;
    }

    private bool TryGetTopLeft(bool hasLeft, bool hasTop, bool hasRight, bool hasBottom, out char corner)
    {
        bool hasLines = hasRight & hasBottom;
        bool noLines = !hasLeft && !hasTop;
        // A corner character equal to '\0' would be reported as not found.
        corner = hasLines & noLines ? TopLeft : '\0';
        return corner != 0;
    }

    private bool TryGetTopRight(bool hasLeft, bool hasTop, bool hasRight, bool hasBottom, out char corner)
    {
        bool hasLines = hasLeft & hasBottom;
        bool noLines = !hasTop && !hasRight;
        corner = hasLines & noLines ? TopRight : '\0';
        return corner != 0;
    }

    private bool TryGetBottomLeft(bool hasLeft, bool hasTop, bool hasRight, bool hasBottom, out char corner)
    {
        bool hasLines = hasTop & hasRight;
        bool noLines = !hasLeft && !hasBottom;
        corner = hasLines & noLines ? BottomLeft : '\0';
        return corner != 0;
    }

    private bool TryGetBottomRight(bool hasLeft, bool hasTop, bool hasRight, bool hasBottom, out char corner)
    {
        bool hasLines = hasLeft & hasTop;
        bool noLines = !hasRight && !hasBottom;
        corner = noLines & hasLines ? BottomRight : '\0';
        return corner != 0;
    }

    #endregion
}
