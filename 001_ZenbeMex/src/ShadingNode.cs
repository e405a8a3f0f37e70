/*
 * Fill style built around one ColorConverter4 holder, created as a LinkNode the first time
 * Holder() finds none. ResolveColor reads the holder using two values from the render context,
 * while ResolveShading and ResolveFormat wrap ResolveForeColor as a solid shading or a SolidFill.
 * Equals, GetHashCode and Copy each involve the holder.
 */
using System;
using ZenbeMex;
using ZenbeMex.XAttr;
internal sealed class ShadingNode : FillStyle3
{
    [xxb]
    private ColorConverter4 holder;

    internal ShadingNode() { }

    internal ShadingNode(ColorConverter4 gradStops) { holder = gradStops; }

    public override void WriteEntry(ColorConverter4 gradientStopCollection) { Holder().abmo(gradientStopCollection); }

    internal override Shading ResolveShading(RenderContext6 g) { return ShadingFactory.CreateSolid(ResolveForeColor(g)); }

    public override bool Equals(Object obj)
    {
        if (!base.Equals(obj))
            return false;
        return Object.Equals(((ShadingNode)obj).Holder(), Holder());
    }

    public override int GetHashCode()
    {
        return base.GetHashCode() ^ Holder().GetHashCode();
    }

    internal override FillStyle3 Copy() { ShadingNode cs = new ShadingNode(); cs.Holder(Holder().abmo()); return cs; }

    internal override FillSource2 ResolveFormat(RenderContext6 g) { return new SolidFill(ResolveForeColor(g)); }

    internal override ColorValue2 ResolveColor(RenderContext6 g) { return Holder().fbvb(g.cxzc(), g.cxzd()); }

    internal override ColorConverter4 GetPrimarySource()
    {
        return Holder();
    }

    internal override void SetPrimary(ColorConverter4 cs)
    {
        Holder(cs);
    }

    internal override FillKind GetFillType() { return FillKind.BlipFill; }

    [DisplayName]
    internal ColorConverter4 Holder()
    {
        // Because of this lazy creation Holder() never returns null, so Equals, GetHashCode,
        // IsEmpty and WriteEntry all create a holder on a node that has none.
        if (holder == null)
            holder = new LinkNode();
        return holder;
    }

    internal void Holder(ColorConverter4 gradStops) { holder = gradStops; }

    internal bool IsEmpty()
    {
        return Holder().abmt();
    }
}
