/*
 * A table record whose name, owner handle, flags, two other short values, binary data and
 * extended-data values are attribute entries. The constructor creates them, and the accessors read
 * and write their values.
 */
using System.Text;

using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;
[Label]
internal sealed class TableRecord : CadEntityWithHandles
{
	private CadObjectBase applicationName;

	private CadObjectBase extendedString;

	public TableRecord()
	{
		string text = StringTable.GetString(1522673311);
		// The entries for codes 2, 340, 70, 280 and 281 are all tied to this record under one
		// table key.
		blbm = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad002, this, text);
		blbp = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad340, this, text);
		blbl = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad070, this, text);
		blbk = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad280, this, text);
		blbn = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad281, this, text);
		// The binary entry gets no owner or key and starts as an empty array, so GetBinaryData
		// returns empty rather than null until something else is stored.
		blbj = (CadBinaryEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad310, AttributeDataKind.Binary);
		blbj.SetBinaryValue(new byte[0]);
		applicationName = CadAttributeFactory.aseg(CadEntityAttribute.Cad1001, this, text);
		extendedString = CadAttributeFactory.aseg(CadEntityAttribute.Cad1000, this, text);
		// The two code 1070 entries are built directly rather than through the factory, and only
		// the internal getters reach them.
		blbo = new CadShortEntry(CadEntityAttribute.Cad1070);
		blbq = new CadShortEntry(CadEntityAttribute.Cad1070);
	}

	public short GetFlags()
	{
		return blbl.GetValue52();
	}

	public void SetFlags(short value)
	{
		blbl.SetValue(value);
	}

	public byte[] GetBinaryData()
	{
		return blbj.GetBinaryValue();
	}

	public void SetBinaryData(byte[] value)
	{
		blbj.SetBinaryValue(value);
	}

	public short GetDataVersion()
	{
		return blbn.GetValue52();
	}

	public void SetDataVersion(short value)
	{
		blbn.SetValue(value);
	}

	public short GetLockedFlag()
	{
		return blbk.GetValue52();
	}

	public void SetLockedFlag(short value)
	{
		blbk.SetValue(value);
	}

	public string GetRecordName()
	{
		return blbm.GetValue52();
	}

	public void SetRecordName(string value)
	{
		blbm.SetValue(value);
	}

	/// <summary>
	/// The owner handle accessors hand out and replace the entry object itself, not its string
	/// value.
	/// </summary>
	public CadStringEntry GetOwnerHandle()
	{
		return blbp;
	}

	public void SetOwnerHandle(CadStringEntry value)
	{
		blbp = value;
	}

	internal CadShortEntry GetExtendedShortValue()
	{
		return blbo;
	}

	internal CadShortEntry GetExtendedShortValueAlt()
	{
		return blbq;
	}

	internal override void AcceptPrimary(CadEntityVisitor visitor)
	{
		visitor.VisitEntity09(this);
	}
}
