/*
 * Holds a bool attribute value for a CAD entity. Read decodes one bool from the stream reader and
 * stores it through the typed Read overload, and GetCadBlockAttrValue returns the stored value
 * boxed as object.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[EntityAttribute]
internal sealed class BoolAttributeField : CadEntityHandlerBase<bool>
{
    public BoolAttributeField(CadEntityAttribute attrData)
    {
        this.m_entityAttribute = attrData;
    }

    public BoolAttributeField()
    {
    }

    public BoolAttributeField(CadEntityAttribute attrData, CadEntityContext code)
        : base(attrData, code)
    {
    }

    public BoolAttributeField(CadEntityAttribute attrData, CadEntityContext code, bool value)
        : base(attrData, code, value)
    {
    }

    public override void Read(CadStreamReader buffer)
    {
        this.Read(buffer.ReadBool());
    }

    internal override object GetCadBlockAttrValue()
    {
        return this.GetValue();
    }
}
