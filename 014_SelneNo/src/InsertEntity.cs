/*
 * Represents an INSERT entity whose values live in attribute entries from CadAttributeFactory,
 * each tied to this entity and a table key. The constructor registers the fill vector, the
 * position point and every entry, and the typed accessors read and write them. WriteEntityData
 * emits the common data and then each value with its group code. The attributes flag sits in one
 * of two entries, chosen by lock state in EntityTable.
 */
using System.Text;


using System.Globalization;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;
[Label]
internal sealed class InsertEntity : CadEntity7
{
	private CadPoint position;

	public InsertEntity()
	{
		SetEntityType(CadEntityTypeName.INSERT);
		// The fill vector is registered under the same key as most entries below; its X, Y and Z
		// are written later with codes 210, 220 and 230.
		GetFill().SaveTo(StringTable.GetString(1522676206), this);
		// Two code 66 entries exist under different keys, and the attributes-flag accessors pick
		// between them, so both must be created here.
		bkzh = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad066, this, StringTable.GetString(1522676206));
		bkzi = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad066, this, StringTable.GetString(1522674161));
		bkzk = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad002, this, StringTable.GetString(1522676206));
		// The position point uses codes 10, 20 and 30, and GetPosition hands out this same object
		// for callers to edit.
		position = new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030);
		position.SaveTo(StringTable.GetString(1522676206), this);
		bkzo = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad041, this, StringTable.GetString(1522676206));
		bkzp = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad042, this, StringTable.GetString(1522676206));
		bkzq = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad043, this, StringTable.GetString(1522676206));
		bkzl = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad050, this, StringTable.GetString(1522676206));
		bkzf = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad070, this, StringTable.GetString(1522676206));
		bkzm = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad071, this, StringTable.GetString(1522676206));
		bkzg = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad044, this, StringTable.GetString(1522676206));
		bkzn = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad045, this, StringTable.GetString(1522676206));
		// The scales start at 1.0 and are marked unlocked, so an insert that never sets them is
		// written with unit scale.
		bkzo.SetValue(1.0);
		bkzp.SetValue(1.0);
		bkzq.SetValue(1.0);
		bkzo.SetLocked(false);
		bkzp.SetLocked(false);
		bkzq.SetLocked(false);
	}

	public short GetColumnCount()
	{
		return bkzf.GetValue52();
	}

	public void SetColumnCount(short value)
	{
		bkzf.SetValue(value);
	}

	public double GetColumnSpacing()
	{
		return bkzg.GetValue52();
	}

	public void SetColumnSpacing(double value)
	{
		bkzg.SetValue(value);
	}

	public short GetAttributesFlag()
	{
		// The second-key entry is used only when the first-key code 66 entry is unlocked and the
		// second-key one is locked; every other case uses the first-key entry. The setter and
		// WriteEntityData test the same condition, so all three must change together.
		if (!EntityTable[StringTable.GetString(1522676206)][CadEntityAttribute.Cad066].IsLocked() && EntityTable[StringTable.GetString(1522674161)][CadEntityAttribute.Cad066].IsLocked())
		{
			return bkzi.GetValue52();
		}
		return bkzh.GetValue52();
	}

	public void SetAttributesFlag(short value)
	{
		if (!EntityTable[StringTable.GetString(1522676206)][CadEntityAttribute.Cad066].IsLocked() && EntityTable[StringTable.GetString(1522674161)][CadEntityAttribute.Cad066].IsLocked())
		{
			bkzi.SetValue(value);
		}
		else
		{
			bkzh.SetValue(value);
		}
	}

	public CadPoint GetPosition()
	{
		return position;
	}

	public string GetBlockName()
	{
		return bkzk.GetValue52();
	}

	public void SetBlockName(string value)
	{
		bkzk.SetValue(value);
	}

	public double GetRotation()
	{
		return bkzl.GetValue52();
	}

	public void SetRotation(double value)
	{
		bkzl.SetValue(value);
	}

	public short GetRowCount()
	{
		return bkzm.GetValue52();
	}

	public void SetRowCount(short value)
	{
		bkzm.SetValue(value);
	}

	public double GetRowSpacing()
	{
		return bkzn.GetValue52();
	}

	public void SetRowSpacing(double value)
	{
		bkzn.SetValue(value);
	}

	public double GetScaleX()
	{
		return bkzo.GetValue52();
	}

	public void SetScaleX(double value)
	{
		bkzo.SetValue(value);
	}

	public double GetScaleY()
	{
		return bkzp.GetValue52();
	}

	public void SetScaleY(double value)
	{
		bkzp.SetValue(value);
	}

	public double GetScaleZ()
	{
		return bkzq.GetValue52();
	}

	public void SetScaleZ(double value)
	{
		bkzq.SetValue(value);
	}

	public override EntityKind GetRule()
	{
		return EntityKind.Insert;
	}

	internal override void AcceptPrimary(CadEntityVisitor visitor)
	{
		visitor.VisitEntity31(this);
	}

	internal override void WriteEntityData(CadDxfWriter writer, StreamContainer container)
	{
		// The common entity data is written first, then cmfj writes a table string under this
		// entity's key. The writes that follow set the order of the values in the output.
		WriteEntity(writer, container, string.Empty, false);
		writer.cmfj(container, StringTable.GetString(1522881431), StringTable.GetString(1522676206), CadAcadVersion.NONE, 3, 1);
		// This is the same lock test as in GetAttributesFlag, so the flag is written under the key
		// of the entry it was read from.
		if (!EntityTable[StringTable.GetString(1522676206)][CadEntityAttribute.Cad066].IsLocked() && EntityTable[StringTable.GetString(1522674161)][CadEntityAttribute.Cad066].IsLocked())
		{
			writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad066, GetAttributesFlag(), StringTable.GetString(1522674161));
		}
		else
		{
			writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad066, GetAttributesFlag(), StringTable.GetString(1522676206));
		}
		// Group codes are turned into text with the invariant culture, so the current culture
		// cannot change them.
		writer.cmfj(container, 2.ToString(CultureInfo.InvariantCulture), GetBlockName(), CadAcadVersion.NONE, 3, 1);
		writer.cmfj(container, 10.ToString(CultureInfo.InvariantCulture), GetPosition().GetX(), CadAcadVersion.NONE, 3, 1);
		writer.cmfj(container, 20.ToString(CultureInfo.InvariantCulture), GetPosition().GetY(), CadAcadVersion.NONE, 3, 1);
		writer.cmfj(container, 30.ToString(CultureInfo.InvariantCulture), GetPosition().GetZ(), CadAcadVersion.NONE, 3, 1);
		writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad041, GetScaleX(), StringTable.GetString(1522676206));
		writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad042, GetScaleY(), StringTable.GetString(1522676206));
		writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad043, GetScaleZ(), StringTable.GetString(1522676206));
		writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad050, GetRotation(), StringTable.GetString(1522676206));
		writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad070, GetColumnCount(), StringTable.GetString(1522676206));
		writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad071, GetRowCount(), StringTable.GetString(1522676206));
		writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad044, GetColumnSpacing(), StringTable.GetString(1522676206));
		writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad045, GetRowSpacing(), StringTable.GetString(1522676206));
		// The fill vector comes last among the values, just before the extended data from
		// GetHeader.
		writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad210, GetFill().GetX(), StringTable.GetString(1522676206));
		writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad220, GetFill().GetY(), StringTable.GetString(1522676206));
		writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad230, GetFill().GetZ(), StringTable.GetString(1522676206));
		writer.WriteExtendedData(container, GetHeader());
	}
}
