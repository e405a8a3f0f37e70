/// <summary>
/// Holds a text with its width and height. The setters are private, so the values are fixed once
/// either constructor has run. The Size2D constructor copies the two dimensions rather than keeping
/// the size object.
/// </summary>
internal sealed class TextMetrics
{
    private string text;
    private float width;
    private float height;

    public TextMetrics(string text, Size2D size)
    {
        SetText(text);
        SetWidth(size.Width());
        SetHeight(size.Height());
    }

    public TextMetrics(string text, float width, float height)
    {
        SetText(text);
        SetWidth(width);
        SetHeight(height);
    }

    internal string Text()
    {
        return text;
    }

    private void SetText(string value)
    {
        text = value;
    }

    internal float Width()
    {
        return width;
    }

    private void SetWidth(float value)
    {
        width = value;
    }

    internal float Height()
    {
        return height;
    }

    private void SetHeight(float value)
    {
        height = value;
    }
}
