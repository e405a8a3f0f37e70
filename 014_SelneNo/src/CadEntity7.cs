/*
 * Adds one CadPoint to the CadEntity5 base. The constructor builds it from attribute codes Cad210,
 * Cad220 and Cad230, and CopyFrom carries it over.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal abstract class CadEntity7 : CadEntity5, IDrawable, INodeBase, IStyleSheetPart, CadNamedObject, IStreamWriter
{
    private CadPoint fill;

    public CadEntity7()
    {
        fill = new CadPoint(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230);
    }

    public CadPoint GetFill()
    {
        return fill;
    }

    public void SetFill(CadPoint value)
    {
        fill = value;
    }

    internal override void CopyFrom(CadDocumentBase source)
    {
        // The base copy runs first; the point is taken only from another CadEntity7, so any other
        // source leaves this one unchanged.
        base.CopyFrom(source);
        CadEntity7 entity = source as CadEntity7;
        if (entity != null)
        {
            fill = entity.fill;
        }
    }
}
