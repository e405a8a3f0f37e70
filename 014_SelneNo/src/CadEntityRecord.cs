/*
 * Entity record holding a layer reference; its constructor registers three attributes with
 * empty-string defaults, and visitors dispatch it to VisitEntity110.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed class CadEntityRecord : CadEntity8
{
    private CadTableFormat layer;

    public CadEntityRecord()
    {
        // The same empty-string default is shared by all three attribute registrations.
        string defaultValue = string.Empty;
        CadAttributeFactory.aseg(CadEntityAttribute.Cad090, this, defaultValue);
        CadAttributeFactory.aseg(CadEntityAttribute.Cad091, this, defaultValue);
        CadAttributeFactory.aseg(CadEntityAttribute.Cad300, this, defaultValue);
    }

    public CadTableFormat GetLayer()
    {
        return this.layer;
    }

    public void SetLayer(CadTableFormat value)
    {
        this.layer = value;
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity110(this);
    }
}
