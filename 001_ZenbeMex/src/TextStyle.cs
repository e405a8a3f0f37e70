/// <summary>
/// Holds a text string, a prefix string, an integer level and an integer scale behind plain getters
/// and setters; scale starts at 1, level at 0 and both strings empty. Both string getters turn a
/// stored null into an empty string when read, so a setter may store null but a getter never
/// returns it. Clone makes a shallow memberwise copy that shares the string references.
/// </summary>
internal sealed class TextStyle
{
    private int level;
    private string prefix;
    private int scale;
    private string text;

    internal TextStyle()
    {
        this.prefix = string.Empty;
        this.scale = 1;
        this.text = string.Empty;
    }

    internal TextStyle(string text)
    {
        this.prefix = string.Empty;
        this.scale = 1;
        this.text = string.Empty;
        this.text = text;
    }

    internal TextStyle Clone()
    {
        return (TextStyle)this.MemberwiseClone();
    }

    internal string GetText()
    {
        if (this.text == null)
        {
            this.text = string.Empty;
        }
        return this.text;
    }

    internal void SetText(string value)
    {
        this.text = value;
    }

    internal int GetLevel()
    {
        return this.level;
    }

    internal void SetLevel(int value)
    {
        this.level = value;
    }

    internal string GetPrefix()
    {
        if (this.prefix == null)
        {
            this.prefix = string.Empty;
        }
        return this.prefix;
    }

    internal void SetPrefix(string value)
    {
        this.prefix = value;
    }

    internal int GetScale()
    {
        return this.scale;
    }

    internal void SetScale(int value)
    {
        this.scale = value;
    }
}
