/*
 * Maps a cell's four border connections to one line character. Ascii and Unicode are ready-made
 * instances, each holding one vertical and one horizontal glyph. GetJunction picks a glyph only
 * for a straight pass-through and returns '\0' for corners, tees, crosses and dead ends.
 */
using System.Text;

sealed class BorderStyle
{
    public static readonly BorderStyle Ascii = new BorderStyle('|', '-');

    public static readonly BorderStyle Unicode = new BorderStyle('│', '─');

    private char vertical;

    private char horizontal;

    public BorderStyle(char vertical, char horizontal)
    {
        SetVertical(vertical);
        SetHorizontal(horizontal);
    }

    public char Vertical()
    {
        return vertical;
    }

    private void SetVertical(char value)
    {
        vertical = value;
    }

    public char Horizontal()
    {
        return horizontal;
    }

    private void SetHorizontal(char value)
    {
        horizontal = value;
    }

    /// <summary>
    /// Example with Ascii: (false, true, false, true) gives '|', (true, false, true, false) gives
    /// '-', and all four true gives '\0', because neither helper matches.
    /// </summary>
    public char GetJunction(bool left, bool up, bool right, bool down)
    {
        if (TryGetVertical(left, up, right, down, out char result) || TryGetHorizontal(left, up, right, down, out result))
        {
            return result;
        }

        return '\0';
    }

    private bool TryGetVertical(bool left, bool up, bool right, bool down, out char value)
    {
        char result = ((!(up && down) || left || right) ? '\0' : Vertical());
        value = result;
        return value != 0;
    }

    private bool TryGetHorizontal(bool left, bool up, bool right, bool down, out char value)
    {
        char result = ((!(left && right) || up || down) ? '\0' : Horizontal());
        value = result;
        return value != 0;
    }
}
