/*
 * Represents a DXF VBA_PROJECT object holding an integer flags value under code 90 and a binary
 * payload under code 310. The payload starts as an empty byte array. The getters and setters pass
 * straight through to those two attribute objects.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
internal sealed partial class CadVbaProject : CadEntity8
{
    public CadVbaProject()
    {
        this.SetObjectType(CadObjectTypeName.VBA_PROJECT);
        this.flags = (CadInt32EntityProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad090, this, StringTable.GetString(1522672933));
        this.data = new CadBinaryEntry(CadEntityAttribute.Cad310, AttributeDataKind.Common);
        this.data.SetBinaryValue(new byte[0]);
    }

    public int GetFlags()
    {
        return this.flags.GetValue52();
    }

    public void SetFlags(int value)
    {
        this.flags.SetValue(value);
    }

    public byte[] GetData()
    {
        return this.data.GetBinaryValue();
    }

    public void SetData(byte[] value)
    {
        this.data.SetBinaryValue(value);
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity12(this);
    }
}
