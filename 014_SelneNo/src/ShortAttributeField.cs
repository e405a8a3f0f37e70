/*
 * Holds a short attribute value, which is filled from the reader's short or from an object and
 * returned boxed by GetCadBlockAttrValue.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[EntityAttribute]
internal sealed class ShortAttributeField : CadEntityHandlerBase<short>
{
    public ShortAttributeField(CadEntityAttribute attrData)
    {
        this.m_entityAttribute = attrData;
    }

    public ShortAttributeField()
    {
    }

    public ShortAttributeField(CadEntityAttribute attrData, CadEntityContext code)
        : base(attrData, code)
    {
    }

    public ShortAttributeField(CadEntityAttribute attrData, CadEntityContext code, short value)
        : base(attrData, code, value)
    {
    }

    public override void Read(CadStreamReader buffer)
    {
        this.Read(buffer.ReadShort());
    }

    public override void Read(object val)
    {
        // Unboxing needs exactly a boxed short; a boxed int such as 5 throws InvalidCastException,
        // and null throws NullReferenceException.
        this.Read((short) val);
    }

    internal override object GetCadBlockAttrValue()
    {
        return this.GetValue();
    }
}
