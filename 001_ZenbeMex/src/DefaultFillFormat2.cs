/*
 * A fill style meaning no fill: it reports FillKind.None, is disabled, has a fore opacity of zero
 * that ignores writes, an empty shading and colour, and no primary source. The only writes are
 * turning Visible on or calling SetPrimary, and each installs a new ShadingNode in the pattern
 * from GetPattern.
 */
using ZenbeMex;

internal sealed class DefaultFillFormat2 : FillStyle3
{
    public DefaultFillFormat2()
    {
    }

    internal override Shading ResolveShading(RenderContext6 context)
    {
        return ShadingFactory.CreateEmpty();
    }

    internal override FillStyle3 Copy()
    {
        return new DefaultFillFormat2();
    }

    internal override ColorValue2 ResolveColor(RenderContext6 context)
    {
        return ColorValue2.Empty;
    }

    public override bool IsEnabled
    {
        get
        {
            return false;
        }
    }

    public override bool Visible
    {
        set
        {
            if (value)
            {
                GetPattern().SetStyle(new ShadingNode());
            }
        }
    }

    public override double ForeOpacity
    {
        get
        {
            return 0d;
        }
        set
        {
        }
    }

    internal override FillKind GetFillType()
    {
        return FillKind.None;
    }

    internal override ColorConverter4 GetPrimarySource()
    {
        return null;
    }

    internal override void SetPrimary(ColorConverter4 value)
    {
        ShadingNode node = new ShadingNode(value);
        GetPattern().SetStyle(node);
    }
}
