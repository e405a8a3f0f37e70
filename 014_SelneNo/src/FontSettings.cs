/*
 * Holds the settings for one font: family name, bold flag, size and numeric weight. CreateFont
 * turns them into a GDI+ Font whose style is worked out from the bold flag and the weight.
 * ToString lists the property values through ObjectDescriber.
 */
using SelneNo;

internal sealed class FontSettings
{
    private string _fontName;
    private bool _bold;
    private float _sizeInPixels;
    private int _weight;

    public string GetFontFamily()
    {
        return _fontName;
    }
    public void SetFontFamily(string value)
    {
        _fontName = value;
    }
    public bool IsBold()
    {
        return _bold;
    }
    public void SetBold(bool value)
    {
        _bold = value;
    }
    public float GetSize()
    {
        return _sizeInPixels;
    }
    public void SetSize(float value)
    {
        _sizeInPixels = value;
    }
    public int GetWeight()
    {
        return _weight;
    }
    public void SetWeight(int value)
    {
        _weight = value;
    }

    public override string ToString()
    {
        return ObjectDescriber.DescribeProperties<FontSettings>(this);
    }

    public Font CreateFont()
    {
        var fontStyle = (IsBold() ? FontStyle.Italic : FontStyle.Regular);
        // Bold is added on top of any style already chosen only when the weight is strictly above
        // 600, so 700 adds it but 600 does not.
        if (GetWeight() > 600)
            fontStyle |= FontStyle.Bold;
        // GraphicsUnit.World makes GetSize be read in world units rather than points.
        return new Font(GetFontFamily(), GetSize(), fontStyle, GraphicsUnit.World);
    }
}
