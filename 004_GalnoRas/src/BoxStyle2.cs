using System.Text;

/// <summary>
/// Contains single characters for drawing table corners.
/// </summary>
internal sealed class BoxStyle2
{
    char topLeft;
    char topRight;
    char bottomLeft;
    char bottomRight;
    /// <summary>
    /// Arguments are stored in the order top-left, top-right, bottom-left and bottom-right,
    /// whatever the parameter names say.
    /// </summary>
    public BoxStyle2(
        char topintersectionchar,
        char botintersectionchar,
        char intersectionleftchar,
        char intersectionrightchar)
    {
        SetTopLeft(topintersectionchar);
        SetTopRight(botintersectionchar);
        SetBottomLeft(intersectionleftchar);
        SetBottomRight(intersectionrightchar);
    }

    /// <summary>
    /// Default row and column separator characters. Uses ASCII symbols.
    /// </summary>
    public static readonly BoxStyle2 Ascii = new BoxStyle2('+', '+', '+', '+');

    /// <summary>
    /// Default row and column separator characters. Uses unicode symbols.
    /// </summary>
    public static readonly BoxStyle2 BoxDrawing = new BoxStyle2('┌', '┐', '└', '┘');

    /// <summary>
    /// Character for the top-left corner.
    /// </summary>
    public char GetTopLeft()
    {
        BoxStyle2 t = this;
        return t.topLeft;
    }
    /// <summary>
    /// Character for the top-left corner.
    /// </summary>
    void SetTopLeft(char @char)
    {
        this.topLeft = @char;
    }
    /// <summary>
    /// Character for the top-right corner.
    /// </summary>
    public char GetTopRight()
    {
        BoxStyle2 t = this;
        return t.topRight;
    }
    /// <summary>
    /// Character for the top-right corner.
    /// </summary>
    void SetTopRight(char @char)
    {
        this.topRight = @char;
    }
    /// <summary>
    /// Character for the bottom-left corner.
    /// </summary>
    public char GetBottomLeft()
    {
        BoxStyle2 t = this;
        return t.bottomLeft;
    }
    /// <summary>
    /// Character for the bottom-left corner.
    /// </summary>
    void SetBottomLeft(char @char)
    {
        this.bottomLeft = @char;
    }
    /// <summary>
    /// Character for the bottom-right corner.
    /// </summary>
    public char GetBottomRight()
    {
        BoxStyle2 t = this;
        return t.bottomRight;
    }
    /// <summary>
    /// Character for the bottom-right corner.
    /// </summary>
    void SetBottomRight(char @char)
    {
        this.bottomRight = @char;
    }


    /// <summary>
    /// Returns the corner character that matches the given neighbourhood of an intersection point,
    /// or '\0' if none matches.
    /// </summary>
    public char GetJunction(
        bool aboveLeft, bool aboveRight,
        bool belowLeft, bool belowRight)
    {
        // Each pattern needs exactly two set flags, and no two patterns share the same pair, so at
        // most one matches and the order of the checks does not change the result. Any other
        // pattern, such as none, one, three or four set flags, yields '\0'.
        return
            
                TryGetTopLeft(aboveLeft, aboveRight, belowLeft, belowRight, out var character) ||
                TryGetTopRight(aboveLeft, aboveRight, belowLeft, belowRight, out character) ||
                TryGetBottomLeft(aboveLeft, aboveRight, belowLeft, belowRight, out character) ||
                TryGetBottomRight(aboveLeft, aboveRight, belowLeft, belowRight, out character) 
                ? character
                : default;
    }


    /// <summary>
    /// Matches only when both lower neighbours are set and both upper ones are clear.
    /// </summary>
    private bool TryGetTopLeft(
        bool aboveLeft, bool aboveRight,
        bool belowLeft, bool belowRight,
        out char character)
    {
        var canMatch = belowRight & belowLeft;
        var cannotMatch = !aboveLeft && !aboveRight;

        if (canMatch && cannotMatch)
        {
            character = GetTopLeft();
        }
        else
        {
            character = default;
        }

        // A style built with '\0' as this corner can never report a match.
        return character != default;
    }

    /// <summary>
    /// Matches only when aboveLeft and belowRight are set and the other two are clear.
    /// </summary>
    private bool TryGetTopRight(
        bool aboveLeft, bool aboveRight,
        bool belowLeft, bool belowRight,
        out char character)
    {
        var canMatch = aboveLeft & belowRight;
        var cannotMatch = !aboveRight && !belowLeft;

        if (canMatch && cannotMatch)
        {
            character = GetTopRight();
        }
        else
        {
            character = default;
        }

        return character != default;
    }

    /// <summary>
    /// Matches only when aboveRight and belowLeft are set and the other two are clear.
    /// </summary>
    private bool TryGetBottomLeft(
        bool aboveLeft, bool aboveRight,
        bool belowLeft, bool belowRight,
        out char character)
    {
        var canMatch = aboveRight & belowLeft;
        var cannotMatch = !aboveLeft && !belowRight;

        if (canMatch && cannotMatch)
        {
            character = GetBottomLeft();
        }
        else
        {
            character = default;
        }

        return character != default;
    }

    /// <summary>
    /// Matches only when both upper neighbours are set and both lower ones are clear.
    /// </summary>
    private bool TryGetBottomRight(
        bool aboveLeft, bool aboveRight,
        bool belowLeft, bool belowRight,
        out char character)
    {
        var canMatch = aboveLeft & aboveRight;
        var cannotMatch = !belowLeft && !belowRight;

        if (cannotMatch && canMatch)
        {
            character = GetBottomRight();
        }
        else
        {
            character = default;
        }

        return character != default;
    }
}
