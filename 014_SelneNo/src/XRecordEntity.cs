/*
 * A CAD XRECORD object. The constructor sets the object type and creates the flags attribute, two
 * binary payload entries that each start with an empty byte array, and an empty child list.
 * Visitors reach it through AcceptPrimary.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

#nullable enable

[Label]
internal sealed partial class XRecordEntity : CadEntity8
{
    
    private System.Collections.Generic.List<CadEntityValue> children;

    public XRecordEntity()
    {
        SetObjectType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.XRECORD);
        // The factory result is cast to CadShortEntry, so a different return type fails here with
        // InvalidCastException.
        this.flags = (CadShortEntry)CadAttributeFactory.CreateAttribute(
           CadEntityAttribute.Cad280,
            this,
           "Num Data Pages"
        );
        this.payload = new CadBinaryEntry(CadEntityAttribute.Cad310, AttributeDataKind.Binary);
        this.payload.SetBinaryValue(new byte[0]);
        this.extraPayload = new CadBinaryEntry(CadEntityAttribute.Cad311, AttributeDataKind.Binary);
        this.extraPayload.SetBinaryValue(new byte[0]);
        this.children = new System.Collections.Generic.List<CadEntityValue>();
    }

    
    public System.Collections.Generic.List<CadEntityValue> GetChildren4()
    {
        return this.children;
    }

    public void SetChildren4(System.Collections.Generic.List<CadEntityValue> value)
    {
        this.children = value;
    }

    
    /// <summary>
    /// Flags are read and written through the attribute entry, not kept in a field of their own.
    /// </summary>
    public short GetFlags()
    {
        return this.flags.GetValue52();
    }

    public void SetFlags(short value)
    {
        this.flags.SetValue(value);
    }

    
    public CadBinaryEntry GetPayload()
    {
        return this.payload;
    }

    /// <summary>
    /// Replaces the whole entry object, so this record no longer refers to the previous one.
    /// </summary>
    public void SetPayload(CadBinaryEntry value)
    {
        this.payload = value;
    }

    
    public CadBinaryEntry GetExtraPayload()
    {
        return this.extraPayload;
    }

    public void SetExtraPayload(CadBinaryEntry value)
    {
        this.extraPayload = value;
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity78(this);
    }
}
