/*
 * Holds a string attribute value. Read decodes text with the reader's code-page method,
 * Read(object) casts its argument, and GetCadBlockAttrValue returns the stored string.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[EntityAttribute]
internal sealed class StringAttributeField : CadEntityHandlerBase<string>
{
    public StringAttributeField(CadEntityAttribute attrData)
    {
        this.m_entityAttribute = attrData;
    }

    public StringAttributeField()
    {
    }

    public StringAttributeField(CadEntityAttribute attrData, CadEntityContext code)
        : base(attrData, code)
    {
    }

    public StringAttributeField(CadEntityAttribute attrData, CadEntityContext code, string withText)
        : base(attrData, code, withText)
    {
    }

    public override void Read(CadStreamReader buffer)
    {
        this.Read(buffer.ReadTextUsingCodePage());
    }

    public override void Read(object val)
    {
        // This is a reference cast, so null passes through as a null string, while any non-string
        // object throws InvalidCastException.
        this.Read((string) val);
    }

    internal override object GetCadBlockAttrValue()
    {
        return this.GetValue();
    }
}
