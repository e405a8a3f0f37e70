/*
 * Models a dimension entity whose properties are held in typed attribute entries and three
 * CadPoint values, and writes it out through a CadDxfWriter. The constructor creates every entry
 * in a fixed order, the getters and setters read or write those entries, and WriteEntityData hands
 * off to WriteEntityData4, which writes them to a stream in its own fixed order. When an owner has
 * been set with SetOwner, SetText also puts the text, or the formatted measurement, into an
 * MTextEntity found among the owner's entities. Bits 32, 64 and 128 share one stored short with
 * the five-bit value that GetFlags returns.
 */
using System;
using System.Globalization;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal class CadDimensionEntity3 : CadEntity7
{
	/// <summary>
	/// Built from attributes Cad010, Cad020 and Cad030 in the constructor and written as codes 10,
	/// 20 and 30 by WriteEntityData4.
	/// </summary>
	private CadPoint definitionPoint;
	/// <summary>
	/// Built from attributes Cad011, Cad021 and Cad031 and written as codes 11, 21 and 31 by
	/// WriteEntityData4.
	/// </summary>
	private CadPoint textMidpoint;
	private CadEntityMode extensionData;
	/// <summary>
	/// Protected, so derived types reach it directly; unlike the other two points it is written
	/// through WriteAttribute with codes Cad012, Cad022 and Cad032.
	/// </summary>
	protected CadPoint InsertionPoint;
	/// <summary>
	/// Null until SetOwner is called; while it is null, SetText only stores the value.
	/// </summary>
	private CadEntityProperties owner;

	/// <summary>
	/// Initializes a new instance of the <see cref="CadDimensionEntity3"/> class.
	/// </summary>
	public CadDimensionEntity3()
		: base()
	{
		this.SetEntityType(CadConsts.CadEntityTypeName.DIMENSION);
		// The Fill point is registered here, and WriteEntityData4 writes its X, Y and Z as Cad210,
		// Cad220 and Cad230 near the end of the output.
		this.GetFill().SaveTo(StringTable.GetString(1522675410), this);

		// Every attribute below is created under the same table key that WriteEntityData4 later
		// passes to WriteAttribute and uses to index EntityTable.
		this.versionEntry = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad280, this, StringTable.GetString(1522675410));

		// Each CadPoint takes the attribute codes for its X, Y and Z and is then passed to SaveTo
		// with this entity.
		this.InsertionPoint = new CadPoint(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032);
		this.InsertionPoint.SaveTo(StringTable.GetString(1522675410), this);

		this.blockNameEntry = (CadStringEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad002, this, StringTable.GetString(1522675410));

		this.definitionPoint = new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030);
		this.definitionPoint.SaveTo(StringTable.GetString(1522675410), this);

		this.textMidpoint = new CadPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031);
		this.textMidpoint.SaveTo(StringTable.GetString(1522675410), this);

		// The casts fix the entry type for each code: short for Cad070 to Cad072 and Cad280,
		// double for Cad041, Cad042, Cad051 and Cad053, and string for Cad001 to Cad003. A factory
		// result of another type throws InvalidCastException.
		this.flagsEntry = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad070, this, StringTable.GetString(1522675410));
		this.attachmentPointEntry = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad071, this, StringTable.GetString(1522675410));
		this.textJustificationEntry = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad072, this, StringTable.GetString(1522675410));
		this.arrowSizeEntry = (CadDoubleProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad041, this, StringTable.GetString(1522675410));
		this.measurementEntry = (CadDoubleProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad042, this, StringTable.GetString(1522675410));
		this.textEntry = (CadStringEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad001, this, StringTable.GetString(1522675410));
		this.textRotationEntry = (CadDoubleProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad053, this, StringTable.GetString(1522675410));
		this.obliqueAngleEntry = (CadDoubleProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad051, this, StringTable.GetString(1522675410));
		this.styleNameEntry = (CadStringEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad003, this, StringTable.GetString(1522675410));

		// No field holds these three codes; WriteEntityData4 reads their values back from
		// EntityTable under the same key.
		CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad073, this, StringTable.GetString(1522675410));
		CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad074, this, StringTable.GetString(1522675410));
		CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad075, this, StringTable.GetString(1522675410));
	}

	/// <summary>
	/// SetText reads this to find the MTextEntity it updates.
	/// </summary>
	internal CadEntityProperties GetOwner() => owner;
	internal void SetOwner(CadEntityProperties value) => owner = value;

	/// <summary>
	/// Gets the version value.
	/// </summary>
	public CadShortEntry GetVersion() => versionEntry;

	/// <summary>
	/// Sets the version value.
	/// </summary>
	public void SetVersion(CadShortEntry value) => versionEntry = value;

	public CadEntityMode GetExtensionData() => extensionData;

	protected void SetExtensionData(CadEntityMode value) => extensionData = value;

	/// <summary>
	/// Reads the double stored in the Cad042 entry; SetText formats this value when it is given no
	/// text.
	/// </summary>
	public double GetMeasurement() => measurementEntry.GetValue52();

	public void SetMeasurement(double value) => measurementEntry.SetValue(value);

	/// <summary>
	/// Gets the attachment point.
	/// </summary>
	/// <value>The attachment point.</value>
	public short GetAttachmentPoint() => attachmentPointEntry.GetValue52();

	/// <summary>
	/// Sets the attachment point.
	/// </summary>
	/// <param name="value">The attachment point.</param>
	public void SetAttachmentPoint(short value) => attachmentPointEntry.SetValue(value);

	/// <summary>
	/// Gets the Dimension block name
	/// </summary>
	/// <value>The Dimension block name .</value>
	public string GetBlockName() => blockNameEntry.GetValue52();

	/// <summary>
	/// Sets the Dimension block name
	/// </summary>
	/// <param name="value">The Dimension block name .</param>
	public void SetBlockName(string value) => blockNameEntry.SetValue(value);

	public CadPoint GetDefinitionPoint() => definitionPoint;

	public void SetDefinitionPoint(CadPoint value) => definitionPoint = value;

	public CadPoint GetInsertionPoint() => this.InsertionPoint;

	public void SetInsertionPoint(CadPoint value) => this.InsertionPoint = value;

	public double GetArrowSize() => arrowSizeEntry.GetValue52();

	public void SetArrowSize(double value) => arrowSizeEntry.SetValue(value);

	/// <summary>
	/// Gets the dimension type.
	/// </summary>
	/// <value>The dimension type.</value>
	public short GetFlags() => (short)(flagsEntry.GetValue52() & 31);

	/// <summary>
	/// Sets the dimension type.
	/// </summary>
	/// <value>The dimension type.</value>
	public void SetFlags(short value) => flagsEntry.SetValue(value);

	public double GetObliqueAngle() => obliqueAngleEntry.GetValue52();

	public void SetObliqueAngle(double value) => obliqueAngleEntry.SetValue(value);

	/// <summary>
	/// GetFlags masks the stored short with 31, keeping bits 0 to 4, while these checks read bits
	/// 5, 7 and 6 of the same value. For a stored 33, GetFlags gives 1 and HasFlag32 is true.
	/// SetFlags stores its value unmasked, so it sets these bits as well.
	/// </summary>
	public bool HasFlag32() => (flagsEntry.GetValue52() & 32) == 32;

	public bool HasFlag128() => (flagsEntry.GetValue52() & 128) == 128;

	public bool HasFlag64() => (flagsEntry.GetValue52() & 64) == 64;

	/// <summary>
	/// The negation of HasFlag64: true when bit 6 (value 64) is clear.
	/// </summary>
	public bool IsNotFlag64() => !HasFlag64();

	public CadPoint GetTextMidpoint() => textMidpoint;

	public void SetTextMidpoint(CadPoint value) => textMidpoint = value;

	/// <summary>
	/// Gets the rotation angle of the dimension text.
	/// </summary>
	/// <value>The rotate angle.</value>
	public double GetTextRotation() => textRotationEntry.GetValue52();

	/// <summary>
	/// Sets the rotation angle of the dimension text.
	/// </summary>
	/// <value>The rotate angle.</value>
	public void SetTextRotation(double value) => textRotationEntry.SetValue(value);

	/// <summary>
	/// Gets the dimension style name.
	/// </summary>
	public string GetStyleName() => styleNameEntry.GetValue52();

	/// <summary>
	/// Sets the dimension style name.
	/// </summary>
	public void SetStyleName(string value) => styleNameEntry.SetValue(value);

	/// <summary>
	/// Gets the dimension text content
	/// </summary>
	/// <value>The text.</value>
	public string GetText()
	{
		// The text is returned only while the Cad001 entry reports IsLocked. Otherwise callers,
		// WriteEntityData4 among them, get an empty string even if a value was stored.
		if (textEntry.IsLocked())
		{
			return textEntry.GetValue52();
		}

		return string.Empty;
	}

	/// <summary>
	/// Sets the dimension text content
	/// </summary>
	/// <value>The text.</value>
	public void SetText(string value)
	{
		// A null or empty value skips the replacement, is stored as given, and makes the MText
		// update below fall back to the measurement.
		if (!string.IsNullOrEmpty(value))
		{
			// Every occurrence of one StringTable string is replaced by another before the value
			// is stored.
			value = value.Replace(StringTable.GetString(1522931367), StringTable.GetString(1522679021));
		}

		textEntry.SetValue(value);
		// The owner's MTextEntity is updated. If none is found, Find returns null and only the
		// value is stored.
		if (GetOwner() != null)
		{
			MTextEntity m_text = (MTextEntity)GetOwner().Entities.Find(o => o is MTextEntity);
			if (m_text == null)
			{
				return;
			}
			// The MText text is first set to a table string and then read back, so the final text
			// is that string followed by the value and keeps none of the earlier MText content.
			m_text.Text(StringTable.GetString(1522675406));
			var text = m_text.Text();
			// With no value, the measurement is formatted with a table format string and a
			// NumberFormatInfo whose decimal separator also comes from the table, so the output
			// does not follow the current culture's separator.
			m_text.Text(string.Concat(text, !string.IsNullOrEmpty(value) ? value : GetMeasurement().ToString(StringTable.GetString(1522675379), new NumberFormatInfo
			{
				NumberDecimalSeparator = StringTable.GetString(1522932884)
			})));
		}
	}

	public short GetTextJustification() => textJustificationEntry.GetValue52();

	public void SetTextJustification(short value) => textJustificationEntry.SetValue(value);

	/// <summary>
	/// Gets the dimension type
	/// </summary>
	/// <value>The type of the dimension value.</value>
	public CadShortEntry GetFlagsAttribute() => flagsEntry;

	internal override void CopyFrom(CadDocumentBase source)
	{
		base.CopyFrom(source);

		// If the source is of another type, this instance keeps only what base.CopyFrom set.
		CadDimensionEntity3 other = source as CadDimensionEntity3;

		if (other != null)
		{
			// Each entry and point field is assigned from other in turn; owner and extensionData
			// keep their current values.
			this.blockNameEntry = other.blockNameEntry;
			this.flagsEntry = other.flagsEntry;
			this.attachmentPointEntry = other.attachmentPointEntry;
			this.textJustificationEntry = other.textJustificationEntry;
			this.arrowSizeEntry = other.arrowSizeEntry;
			this.measurementEntry = other.measurementEntry;
			this.textEntry = other.textEntry;
			this.textRotationEntry = other.textRotationEntry;
			this.obliqueAngleEntry = other.obliqueAngleEntry;
			this.styleNameEntry = other.styleNameEntry;
			this.definitionPoint = other.definitionPoint;
			this.InsertionPoint = other.InsertionPoint;
			this.textMidpoint = other.textMidpoint;
		}
	}

	internal void WriteEntityData4(CadDxfWriter writer, StreamContainer stream)
	{
		// Each call writes into stream in turn, so the order of calls here is the order of the
		// output, with the base entity data first.
		WriteEntity(writer, stream, string.Empty, false);
		writer.WriteValue(stream, StringTable.GetString(1522881431), StringTable.GetString(1522675410), CadConsts.CadAcadVersion.NONE, 3, 1);
		writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad280, this.GetVersion().GetValue52(), StringTable.GetString(1522675410));

		// The block name and the definition and text-midpoint coordinates go through WriteValue,
		// with the code passed as an invariant-culture string (10 becomes "10"). The insertion
		// point and later values go through WriteAttribute with EntityTable.
		writer.WriteValue(stream, 2.ToString(CultureInfo.InvariantCulture), this.GetBlockName(), CadConsts.CadAcadVersion.NONE, 3, 1);
		writer.WriteValue(stream, 10.ToString(CultureInfo.InvariantCulture), this.GetDefinitionPoint().GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
		writer.WriteValue(stream, 20.ToString(CultureInfo.InvariantCulture), this.GetDefinitionPoint().GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
		writer.WriteValue(stream, 30.ToString(CultureInfo.InvariantCulture), this.GetDefinitionPoint().GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);

		writer.WriteValue(stream, 11.ToString(CultureInfo.InvariantCulture), this.GetTextMidpoint().GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
		writer.WriteValue(stream, 21.ToString(CultureInfo.InvariantCulture), this.GetTextMidpoint().GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
		writer.WriteValue(stream, 31.ToString(CultureInfo.InvariantCulture), this.GetTextMidpoint().GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);

		writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad012, this.GetInsertionPoint().GetX(), StringTable.GetString(1522675410));
		writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad022, this.GetInsertionPoint().GetY(), StringTable.GetString(1522675410));
		writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad032, this.GetInsertionPoint().GetZ(), StringTable.GetString(1522675410));
		// Writes the full stored flags short, not the masked GetFlags result, so bits 32, 64 and
		// 128 are kept.
		writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad070, this.GetFlagsAttribute().GetValue52(), StringTable.GetString(1522675410));
		// GetText gives an empty string here unless the text entry is locked.
		writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad001, this.GetText(), StringTable.GetString(1522675410));
		writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad071, this.GetAttachmentPoint(), StringTable.GetString(1522675410));
		writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad072, this.GetTextJustification(), StringTable.GetString(1522675410));
		writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad041, this.GetArrowSize(), StringTable.GetString(1522675410));
		writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad042, this.GetMeasurement(), StringTable.GetString(1522675410));

		// These three values come straight from EntityTable, since no field holds them.
		writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad073, EntityTable[StringTable.GetString(1522675410)][CadEntityAttribute.Cad073], StringTable.GetString(1522675410));
		writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad074, EntityTable[StringTable.GetString(1522675410)][CadEntityAttribute.Cad074], StringTable.GetString(1522675410));
		writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad075, EntityTable[StringTable.GetString(1522675410)][CadEntityAttribute.Cad075], StringTable.GetString(1522675410));

		writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad053, this.GetTextRotation(), StringTable.GetString(1522675410));
		writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad051, this.GetObliqueAngle(), StringTable.GetString(1522675410));

		writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad210, this.GetFill().GetX(), StringTable.GetString(1522675410));
		writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad220, this.GetFill().GetY(), StringTable.GetString(1522675410));
		writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad230, this.GetFill().GetZ(), StringTable.GetString(1522675410));

		writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad003, this.GetStyleName(), StringTable.GetString(1522675410));
	}

	/// <summary>
	/// Only delegates, so the same output comes from calling WriteEntityData4 directly within the
	/// assembly.
	/// </summary>
	internal override void WriteEntityData(CadDxfWriter writer, StreamContainer stream)
	{
		this.WriteEntityData4(writer, stream);
	}
}
