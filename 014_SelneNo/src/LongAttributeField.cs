/*
 * Holds a long attribute value that Read takes from the reader as a handle and then follows with
 * reado(true); Read(object) accepts only a boxed long.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[EntityAttribute]
internal sealed class LongAttributeField : CadEntityHandlerBase<long>
{
    public LongAttributeField(CadEntityAttribute attrData)
    {
        this.m_entityAttribute = attrData;
    }

    public override void Read(CadStreamReader buffer)
    {
        this.Read(buffer.ReadHandle());
        this.reado(true);
    }

    public override void Read(object val)
    {
        this.Read((long) val);
    }

    internal override object GetCadBlockAttrValue()
    {
        return this.GetValue();
    }
}
