/// <summary>
/// Holds the five junction characters used where border lines meet, and picks one according to
/// which of the four directions a line leaves the point from. GetJunction tries the cases in turn.
/// All four directions give the cross character, exactly three give the character named after the
/// missing side, and two or fewer give '\0'.
/// </summary>
internal sealed class BorderCharSet
{
    private char left;
    private char top;
    private char right;
    private char bottom;
    private char cross;

    public BorderCharSet(char leftChar, char topChar, char rightChar, char bottomChar, char crossChar)
    {
        SetLeft(leftChar);
        SetTop(topChar);
        SetRight(rightChar);
        SetBottom(bottomChar);
        SetCross(crossChar);
    }

    /// <summary>
    /// Ascii uses '+' for every junction, so the distinction between missing sides disappears in
    /// this set.
    /// </summary>
    public static readonly BorderCharSet Ascii = new BorderCharSet('+', '+', '+', '+', '+');

    public static readonly BorderCharSet BoxDrawing = new BorderCharSet('├', '┬', '┤', '┴', '┼');

    public char Left()
    {
        return left;
    }

    private void SetLeft(char value)
    {
        left = value;
    }

    public char Top()
    {
        return top;
    }

    private void SetTop(char value)
    {
        top = value;
    }

    public char Right()
    {
        return right;
    }

    private void SetRight(char value)
    {
        right = value;
    }

    public char Bottom()
    {
        return bottom;
    }

    private void SetBottom(char value)
    {
        bottom = value;
    }

    public char Cross()
    {
        return cross;
    }

    private void SetCross(char value)
    {
        cross = value;
    }

    public char GetJunction(bool hasLeft, bool hasTop, bool hasRight, bool hasBottom)
    {
        // The five cases are mutually exclusive, so their order affects only how many tests run.
        // Example: with left absent and top, right and bottom present, the cross test fails and
        // TryGetLeft then yields '├' for BoxDrawing.
        if (TryGetCross(hasLeft, hasTop, hasRight, hasBottom, out char c) || TryGetLeft(hasLeft, hasTop, hasRight, hasBottom, out c) || TryGetTop(hasLeft, hasTop, hasRight, hasBottom, out c) ||
            TryGetRight(hasLeft, hasTop, hasRight, hasBottom, out c) || TryGetBottom(hasLeft, hasTop, hasRight, hasBottom, out c))
        {
            return c;
        }
        return '\0';
    }

    private bool TryGetCross(bool hasLeft, bool hasTop, bool hasRight, bool hasBottom, out char c)
    {
        // Each TryGet helper assigns c in every case and reports success as c != '\0'. A set built
        // with '\0' in a slot therefore behaves as if that case did not match, and the result is
        // still '\0'.
        return (c = (hasLeft && hasRight && hasTop && hasBottom) ? Cross() : '\0') != '\0';
    }

    private bool TryGetLeft(bool hasLeft, bool hasTop, bool hasRight, bool hasBottom, out char c)
    {
        return (c = (hasTop && hasRight && hasBottom && !hasLeft) ? Left() : '\0') != '\0';
    }

    private bool TryGetTop(bool hasLeft, bool hasTop, bool hasRight, bool hasBottom, out char c)
    {
        return (c = (hasLeft && hasRight && hasBottom && !hasTop) ? Top() : '\0') != '\0';
    }

    private bool TryGetRight(bool hasLeft, bool hasTop, bool hasRight, bool hasBottom, out char c)
    {
        return (c = (hasLeft && hasTop && hasBottom && !hasRight) ? Right() : '\0') != '\0';
    }

    private bool TryGetBottom(bool hasLeft, bool hasTop, bool hasRight, bool hasBottom, out char c)
    {
        return (c = (hasLeft && hasTop && hasRight && !hasBottom) ? Bottom() : '\0') != '\0';
    }
}
