/*
 * Holds a double attribute value, which is filled either from the stream reader or from an object
 * and returned boxed by GetCadBlockAttrValue.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[EntityAttribute]
internal sealed class DoubleAttributeField : CadEntityHandlerBase<double>
{
    public DoubleAttributeField(CadEntityAttribute attrData)
    {
        this.m_entityAttribute = attrData;
    }

    public DoubleAttributeField()
    {
    }

    public DoubleAttributeField(CadEntityAttribute attrData, CadEntityContext code)
        : base(attrData, code)
    {
    }

    public DoubleAttributeField(CadEntityAttribute attrData, CadEntityContext code, double value)
        : base(attrData, code, value)
    {
    }

    public override void Read(CadStreamReader buffer)
    {
        this.Read(buffer.ReadDouble());
    }

    public override void Read(object val)
    {
        // This is an unboxing cast: a boxed float or int throws InvalidCastException rather than
        // converting, and null throws NullReferenceException.
        this.Read((double) val);
    }

    internal override object GetCadBlockAttrValue()
    {
        return this.GetValue();
    }
}
