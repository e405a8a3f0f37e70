/*
 * Style that re-encodes each color's three channels from linear to sRGB, passing azgy through
 * unchanged, and reports itself with a formatted property string and the Unknowns path.
 */
using System.Drawing.Drawing2D;
internal sealed class ColorQuantizer : StyleBase
{
    public ColorQuantizer()
    {
    }

    public override IPathHolder Copy()
    {
        return new ColorQuantizer();
    }

    public override ColorValue Resolve(ColorValue c)
    {
        int red = ToSrgbComponent(c.azgz());
        int green = ToSrgbComponent(c.azha());
        int blue = ToSrgbComponent(c.azhb());
        return new ColorValue(c.azgy(), red, green, blue);
    }

    /// <summary>
    /// Scales the 0–255 channel to 0–1, converts it, scales back by 255 and passes the result to
    /// MathUtil.adym.
    /// </summary>
    private static int ToSrgbComponent(int component)
    {
        return MathUtil.adym(SrgbConverter.LinearToSrgb((double)component / 255.0) * 255.0);
    }

    public override void SetProperty(string name, AttributeWriter2 writer)
    {
        writer.GetSettings().brds(string.Format(StringTable.cgza(1247260342), name));
    }

    public override ScaleKind GetPath()
    {
        return ScaleKind.Unknowns;
    }
}
