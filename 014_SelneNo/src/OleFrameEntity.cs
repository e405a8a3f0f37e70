/*
 * Entity for an OLE frame holding four attributes: a short under Cad070, an int under Cad090,
 * binary data under Cad310 and a string under Cad001. WriteEntityData writes the common entity
 * data first, then these four attributes in that order, then the extended data. The accessors read
 * and write the attribute objects directly, and AcceptPrimary sends visitors to VisitEntity61.
 */
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

/// <summary>
/// AcDbOleFrame AutoCAD entity.
/// </summary>
[Label]
internal sealed class OleFrameEntity : CadEntity5
{
    private readonly CadShortEntry version;
    private readonly CadInt32EntityProperty type;
    private readonly CadBinaryEntry binaryData;
    private readonly CadStringEntry path;

    /// <summary>
    /// Initializes a new instance of the <see cref="OleFrameEntity" /> class.
    /// </summary>
    public OleFrameEntity()
    {
        // Three attributes come from the factory with this entity as owner and are cast to their
        // concrete entry types. The binary entry is constructed directly.
        this.version = (CadShortEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad070, this, StringTable.GetString(1522673853));
        this.type = (CadInt32EntityProperty)CadAttributeFactory.Create(CadEntityAttribute.Cad090, this, StringTable.GetString(1522673853));
        this.binaryData = new CadBinaryEntry(CadEntityAttribute.Cad310, AttributeDataKind.Binary);
        // Starting with an empty array lets WriteEntityData skip the binary chunks for a new
        // frame.
        this.binaryData.SetBinaryValue(new byte[0]);
        this.path = (CadStringEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad001, this, StringTable.GetString(1522673853));
        SetEntityType(CadEntityTypeName.OLEFRAME);
    }

    public string GetPath()
    {
        return this.path.GetValue52();
    }

    public void SetPath(string value)
    {
        this.path.SetValue(value);
    }

    /// <summary>
    /// Binary data
    /// </summary>
    public byte[] GetData()
    {
        return this.binaryData.GetBinaryValue();
    }

    public void SetData(byte[] value)
    {
        this.binaryData.SetBinaryValue(value);
    }

    public int GetCount3()
    {
        return this.type.GetValue52();
    }

    public void SetCount4(int value)
    {
        this.type.SetValue(value);
    }

    /// <summary>
    /// GetColorIndex and SetColorIndex use the Cad070 short held in the version field, while
    /// GetCount3 and SetCount4 use the Cad090 int held in the type field.
    /// </summary>
    public short GetColorIndex()
    {
        return this.version.GetValue52();
    }

    public void SetColorIndex(short value)
    {
        this.version.SetValue(value);
    }

    /// <summary>
    /// Calls visitor handler function.
    /// </summary>
    /// <param name="visitor">The visitor instance.</param>
    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity61(this);
    }

    internal override void WriteEntityData(CadDxfWriter writer, StreamContainer streamContainer)
    {
        WriteEntity(writer, streamContainer, string.Empty, false);
        // The object-type marker must follow the common entity data and precede the attributes.
        // Changing the order of the writes below changes the output layout.
        writer.WriteObjectType(streamContainer, StringTable.GetString(1522881431), StringTable.GetString(1522673853), CadAcadVersion.NONE, 3, 1);
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad070, GetColorIndex(), StringTable.GetString(1522673853));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad090, GetCount3(), StringTable.GetString(1522673853));
        // Binary data is written only when non-empty, split by WriteByteChunks with 254 passed as
        // its last argument.
        if (GetData().Length != 0)
        {
            writer.WriteByteChunks(GetData(), streamContainer, CadEntityAttribute.Cad310, 254);
        }

        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad001, GetPath(), StringTable.GetString(1522673853));
        writer.WriteExtendedData(streamContainer, GetHeader());
    }
}
