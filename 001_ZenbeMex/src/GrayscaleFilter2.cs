/// <summary>
/// Turns a colour grey by weighting its three channels 0.299, 0.587 and 0.114, truncating the sum
/// and writing it to all three, with azgy unchanged. For example 255,0,0 gives 76. Copy returns a
/// new instance.
/// </summary>
internal sealed class GrayscaleFilter2 : StyleBase
{
    public GrayscaleFilter2()
    {
    }

    public override ColorValue Resolve(ColorValue color)
    {
        var num = (double) (0.299 * (double) color.azgz() + 0.587 * (double) color.azha() + 0.114 * (double) color.azhb());
        return new ColorValue(color.azgy(), (int) num, (int) num, (int) num);
    }

    public override IPathHolder Copy()
    {
        return new GrayscaleFilter2();
    }

    public override void SetProperty(string name, AttributeWriter2 writer)
    {
        writer.GetSettings().brds(string.Format(StringTable.cgza(1247260326), new object[]
        {
            name
        }));
    }

    public override ScaleKind GetPath()
    {
        return ScaleKind.aazm;
    }
}
