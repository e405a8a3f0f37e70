/*
 * Holds a byte-array attribute value. Read decodes bytes from the stream reader and stores them
 * through SetBytes, which passes them to the typed Read overload. GetBytes and
 * GetCadBlockAttrValue both return whatever GetValue holds.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[EntityAttribute]
internal sealed class BytesAttributeField : CadEntityHandlerBase<byte[]>
{
    public BytesAttributeField(CadEntityAttribute attrData)
    {
        this.m_entityAttribute = attrData;
    }

    public BytesAttributeField(CadEntityAttribute attrData, CadEntityContext code)
        : base(attrData, code)
    {
    }

    public byte[] GetBytes()
    {
        return this.GetValue();
    }

    public void SetBytes(byte[] withItem)
    {
        this.Read(withItem);
    }

    public override void Read(CadStreamReader buffer)
    {
        this.SetBytes(buffer.ReadBytes());
    }

    internal override object GetCadBlockAttrValue()
    {
        return this.GetBytes();
    }
}
