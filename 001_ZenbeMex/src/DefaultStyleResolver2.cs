/*
 * Acts as an inherited fill. Shading, default anchor and fore color all come from the fill format
 * of the bounds source's parent node, falling back to null, an empty anchor or ColorValue.Empty
 * when that parent has none. Its own state is fixed at opacity 0, not visible and no fore format.
 * Assigning a fore format or turning visibility on instead adds a FormulaNode to the owner, and
 * Copy returns a fresh instance.
 */
using ZenbeMex;

/// <summary>
/// Fill format that defers to the fill format of the parent of the bounds source.
/// </summary>
internal sealed class DefaultStyleResolver2 : FillFormat2
{
    internal override Shading GetBackShading(IBoundsSource d)
    {
        FillFormat2 e = d.GetParentNode().GetFillFormat();
        if (e == null)
            return null;

        return e.GetShadingFor(d);
    }

    internal override ColorSource ForeFormat()
    {
        return null;
    }

    internal override void ApplyForeFormat(ColorSource d)
    {
        FormulaNode e = new FormulaNode(d);
        Owner().AddNode(e);
    }

    internal override AnchorResult GetDefaultValue(IBoundsSource d)
    {
        FillFormat2 e = d.GetParentNode().GetFillFormat();
        if (e == null)
            return AnchorResult.CreateEmpty();

        return e.GetDefaultValue(d);
    }

    internal override FillFormat2 Copy()
    {
        return new DefaultStyleResolver2();
    }

    internal override ColorValue GetForeColor(IBoundsSource d)
    {
        FillFormat2 e = d.GetParentNode().GetFillFormat();
        if (e == null)
            return ColorValue.Empty;

        return e.GetColorOrDefault(d);
    }

    internal override TextRunKind FillKind()
    {
        return TextRunKind.Inherited;
    }

    public override double Opacity()
    {
        return 0;
    }

    public override void Opacity(double d)
    {
        //ignore.
    }

    public override bool Visible()
    {
        return false;
    }

    public override void Visible(bool d)
    {
        if (d)
            Owner().AddNode(new FormulaNode());
    }
}
