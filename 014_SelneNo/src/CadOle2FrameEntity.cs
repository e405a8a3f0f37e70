/*
 * Holds the data of an OLE2FRAME entity and writes it as DXF group codes. The constructor creates
 * each attribute through CadAttributeFactory under one string-table group key and keeps typed
 * handles in fields, so the Get and Set pairs read and write those entries directly.
 * WriteEntityData emits the common entity data, a marker, the attributes in a fixed code order,
 * the binary payload, the text and finally the extended data.
 */
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

/// <summary>
/// OLE2FRAME Cad Entity.
/// </summary>
internal sealed partial class CadOle2FrameEntity : CadEntity5
{
	/// <summary>
	/// Each corner groups three coordinate codes: 10/20/30 for the lower-left corner and 11/21/31
	/// for the upper-right corner.
	/// </summary>
	private CadPoint lowerLeftCorner = null;
	private CadPoint upperRightCorner = null;
	public CadOle2FrameEntity()
		: base()
	{
		// Attributes are created in the same code order in which WriteEntityData writes them.
		this.apnc = (CadShortEntry) (object) CadAttributeFactory.CreateEntity(CadEntityAttribute.Cad070, (CadDocumentBase) this, StringTable.GetString(1522675678));
		this.apne = (CadStringEntry) (object) CadAttributeFactory.CreateEntity(CadEntityAttribute.Cad003, (CadDocumentBase) this, StringTable.GetString(1522675678));
		this.lowerLeftCorner = new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030);
		this.lowerLeftCorner.SaveTo(StringTable.GetString(1522675678), this);
		this.upperRightCorner = new CadPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031);
		this.upperRightCorner.SaveTo(StringTable.GetString(1522675678), this);
		this.apnh = (CadShortEntry) (object) CadAttributeFactory.CreateEntity(CadEntityAttribute.Cad071, (CadDocumentBase) this, StringTable.GetString(1522675678));
		this.apni = (CadShortEntry) (object) CadAttributeFactory.CreateEntity(CadEntityAttribute.Cad072, (CadDocumentBase) this, StringTable.GetString(1522675678));
		// Code 73 gets no field; WriteEntityData reads it back by indexing EntityTable with the
		// group key and the code.
		CadAttributeFactory.CreateEntity(CadEntityAttribute.Cad073, (CadDocumentBase) this, StringTable.GetString(1522675678));
		this.apnj = (CadInt32EntityProperty) (object) CadAttributeFactory.CreateEntity(CadEntityAttribute.Cad090, (CadDocumentBase) this, StringTable.GetString(1522675678));
		// The binary entry is built directly instead of through the factory and starts as an empty
		// array, so GetBinaryData is non-null and the payload is skipped on write until
		// SetBinaryData supplies bytes.
		this.apnd = new CadBinaryEntry(CadEntityAttribute.Cad310, AttributeDataKind.Binary);
		this.apnd.SetBinaryValue(new byte[0]);
		this.apnk = (CadStringEntry) (object) CadAttributeFactory.CreateEntity(CadEntityAttribute.Cad001, (CadDocumentBase) this, StringTable.GetString(1522675678));

		this.SetEntityType(CadEntityTypeName.OLE2FRAME);
	}

	public string GetText() => this.apnk.diqf();
	public void SetText(string value) => this.apnk.diqg(value);
	public byte[] GetBinaryData() => this.apnd.GetBinaryValue();
	public void SetBinaryData(byte[] value) => this.apnd.SetBinaryValue(value);
	public int GetDataLength() { return this.apnj.diqf(); }
	public void SetDataLength(int value) { this.apnj.diqg(value); }
	public short GetDisplayFlags() { return this.apni.diqf(); }
	public void SetDisplayFlags(short value) { this.apni.diqg(value); }
	public short GetObjectType() { return this.apnh.diqf(); }
	/// <summary>
	/// SetObjectType(short) sets the code 71 value; the entity type itself is set once in the
	/// constructor through SetEntityType.
	/// </summary>
	public void SetObjectType(short value) { this.apnh.diqg(value); }
	public CadPoint GetUpperRightCorner() { return this.upperRightCorner; }
	/// <summary>
	/// The corner setters swap the point object, and WriteEntityData reads coordinates from
	/// whichever point is current when it runs.
	/// </summary>
	public void SetUpperRightCorner(CadPoint value) { this.upperRightCorner = value; }
	public CadPoint GetLowerLeftCorner() { return this.lowerLeftCorner; }
	public void SetLowerLeftCorner(CadPoint value) { this.lowerLeftCorner = value; }
	public string GetApplicationName() { return this.apne.diqf(); }
	public void SetApplicationName(string value) { this.apne.diqg(value); }
	public short GetVersion() { return this.apnc.diqf(); }
	public void SetVersion(short value) { this.apnc.diqg(value); }

	/// <summary>
	/// Accepts the specified visitor.
	/// </summary>
	internal override void AcceptVisitor(CadEntityVisitor e) => e.VisitEntity60(this);
	/// <summary>
	/// Writes the entity data to the specified dest.
	/// </summary>
	/// <param name="dest">The dest.</param>
	/// <param name="stream">The target stream.</param>
	internal override void WriteEntityData(CadDxfWriter dest, StreamContainer stream)
	{
		// The common entity fields go first, followed by the marker written through cmfj, before
		// any OLE2FRAME-specific code.
		this.WriteEntity(dest, stream, string.Empty, false);
		dest.cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522675678), CadAcadVersion.NONE, 3, 1);
		dest.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad070, GetVersion(), StringTable.GetString(1522675678));
		dest.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad003, GetApplicationName(), StringTable.GetString(1522675678));
		dest.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad010, GetLowerLeftCorner().cdav(), StringTable.GetString(1522675678));
		dest.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad020, GetLowerLeftCorner().cdax(), StringTable.GetString(1522675678));
		dest.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad030, GetLowerLeftCorner().GetZ(), StringTable.GetString(1522675678));
		dest.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad011, GetUpperRightCorner().cdav(), StringTable.GetString(1522675678));
		dest.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad021, GetUpperRightCorner().cdax(), StringTable.GetString(1522675678));
		dest.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad031, GetUpperRightCorner().GetZ(), StringTable.GetString(1522675678));
		dest.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad071, GetObjectType(), StringTable.GetString(1522675678));
		dest.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad072, GetDisplayFlags(), StringTable.GetString(1522675678));
		dest.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad073, this.EntityTable[StringTable.GetString(1522675678)][CadEntityAttribute.Cad073], StringTable.GetString(1522675678));
		// Code 90 is written from the value last passed to SetDataLength; it is not derived from
		// the length of the binary data.
		dest.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad090, GetDataLength(), StringTable.GetString(1522675678));

		if (GetBinaryData().Length != 0)
		{
			// WriteByteChunks splits the payload into consecutive code 310 records, using a chunk
			// size of 64.
			dest.WriteByteChunks(GetBinaryData(), stream, CadEntityAttribute.Cad310, 64);
		}
		dest.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad001, GetText(), StringTable.GetString(1522675678));

        // Extended data is written after all of the entity codes.
        dest.WriteExtendedData(stream, this.GetHeader());
    }
}
