/// <summary>
/// Color table holding eight RGB entries set on construction: white, black, red, green, yellow,
/// blue, magenta and cyan. GetColorCount reports the fixed colorCount field. GetData builds a fresh
/// palette and hands it to the base CopyColorsTo. Equals needs the same runtime type, equal counts,
/// and colors that object.Equals accepts, which for two arrays means the same array instance;
/// GetHashCode is the base one.
/// </summary>
internal sealed class StandardPalette : ColorTableBase
{
    private Color5[] colors;

    private readonly int colorCount = 3;

    public StandardPalette()
    {
        InitializeColors();
    }

    private void InitializeColors()
    {
        colors = new Color5[]
        {
            new Color5(255, 255, 255),
            new Color5(0, 0, 0),
            new Color5(255, 0, 0),
            new Color5(0, 255, 0),
            new Color5(255, 255, 0),
            new Color5(0, 0, 255),
            new Color5(255, 0, 255),
            new Color5(0, 255, 255)
        };
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override Color5[] GetColors()
    {
        return colors;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetColors(Color5[] value)
    {
        colors = value;
    }

    public override int GetColorCount()
    {
        return colorCount;
    }

    public override object GetData()
    {
        ColorTableBase copy = new StandardPalette();
        CopyColorsTo(copy);
        return copy;
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj == null || GetType() != obj.GetType())
        {
            return false;
        }

        StandardPalette other = (StandardPalette)obj;
        if (!object.Equals(colors, other.colors) || colorCount != other.colorCount)
        {
            return false;
        }

        return true;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
