/// <summary>
/// Stores a text with x and y coordinates in mutable fields behind get/set methods, and can produce
/// a copy.
/// </summary>
internal sealed class LabelPosition
{
    private string text;

    private double x;

    private double y;

    /// <summary>
    /// Leaves text null and both coordinates at 0 until the setters are called.
    /// </summary>
    internal LabelPosition()
    {
    }

    internal LabelPosition(string text, double x, double y)
    {
        this.text = text;
        this.x = x;
        this.y = y;
    }

    internal LabelPosition Clone()
    {
        // The shallow copy shares the text reference, but strings are immutable, so setters on the
        // copy leave the original unchanged.
        return (LabelPosition)MemberwiseClone();
    }

    internal string GetText()
    {
        return text;
    }

    internal void SetText(string value)
    {
        text = value;
    }

    internal double GetX()
    {
        return x;
    }

    internal void SetX(double value)
    {
        x = value;
    }

    internal double GetY()
    {
        return y;
    }

    internal void SetY(double value)
    {
        y = value;
    }
}
