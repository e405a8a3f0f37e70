/// <summary>
/// Fill style for the no-fill case: it reports type None, zero opacity and disabled. Shading,
/// format and colour queries go to the parent fill from context.cxzb().bhdc(). Without a parent
/// they fall back to null, FillSource2.efxv() and ColorValue2.Auto.
/// </summary>
internal sealed class NoBorderStyle : FillStyle3
{
    public NoBorderStyle()
    {
    }

    internal override ZenbeMex.Shading ResolveShading(RenderContext6 context)
    {
        FillStyle3 parentFill = context.cxzb().bhdc();
        return parentFill == null ? null : parentFill.GetFillShading(context);
    }

    internal override ColorConverter4 GetPrimarySource()
    {
        return null;
    }

    internal override void SetPrimary(ColorConverter4 color)
    {
        ShadingNode shading = new ShadingNode(color);
        GetPattern().cbpc(shading);
    }

    internal override FillSource2 ResolveFormat(RenderContext6 context)
    {
        FillStyle3 parentFill = context.cxzb().bhdc();
        return parentFill == null ? FillSource2.efxv() : parentFill.ResolveFormat(context);
    }

    /// <summary>
    /// The class has no fields of its own, so a fresh instance serves as the copy.
    /// </summary>
    internal override FillStyle3 Copy()
    {
        return new NoBorderStyle();
    }

    internal override ColorValue2 ResolveColor(RenderContext6 context)
    {
        FillStyle3 parentFill = context.cxzb().bhdc();
        return parentFill == null ? ColorValue2.Auto : parentFill.ResolveForeColor(context);
    }

    internal override FillKind GetFillType()
    {
        return FillKind.None;
    }

    public override double ForeOpacity
    {
        get
        {
            return 0.0d;
        }
        // Assignments are ignored, so ForeOpacity stays 0.
        set
        {
        }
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
            // Only true installs an empty ShadingNode on the pattern; false changes nothing.
            if (value)
            {
                GetPattern().cbpc(new ShadingNode());
            }
        }
    }
}
