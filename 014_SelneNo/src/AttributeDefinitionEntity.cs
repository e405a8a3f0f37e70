[Label]
internal sealed partial class AttributeDefinitionEntity : CadEntityBase, System.ICloneable
{
	/// <summary>
	/// Set in the constructor from the Cad010, Cad020 and Cad030 codes and registered through
	/// SaveTo; WriteEntityData writes its X, Y and Z under codes 10, 20 and 30.
	/// </summary>
	private CadPoint insertionPoint;

	/// <summary>
	/// Built from Cad011, Cad021 and Cad031, and its coordinates are written through WriteAttribute
	/// under those same codes.
	/// </summary>
	private CadPoint alignmentPoint;

	/// <summary>
	/// The constructor never assigns this field, so GetNormalVector returns null until
	/// SetNormalVector is called.
	/// </summary>
	private CadPoint normalVector;

	/// <summary>
	/// Stays null unless SetExtendedData is called; when set, WriteEntityData writes this entity's
	/// own data right after the flags value.
	/// </summary>
	private MTextEntity extendedData;

	public AttributeDefinitionEntity()
	{
		// Each value gets its own entry tagged with a CadEntityAttribute code, and the entries are
		// grouped by the StringTable key they are created or registered with; WriteEntityData
		// writes those same two keys, after StringTable.GetString(1522881431), ahead of each
		// group, so the split here matches the split in the output.
		SetEntityType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName.ATTDEF);
		bdek = (CadDoubleProperty)(object)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad039, (CadDocumentBase)this, StringTable.GetString(1522676161));
		// The point has to be assigned before the next line, because SaveTo is called on whatever
		// GetInsertionPoint returns, and a null field there would throw NullReferenceException.
		SetInsertionPoint(new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad010, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad020, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad030));
		GetInsertionPoint().SaveTo(StringTable.GetString(1522676161), this);
		bdej = (CadDoubleProperty)(object)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad040, (CadDocumentBase)this, StringTable.GetString(1522676161));
		// Unlike the factory-made entries around it, the default value entry is constructed
		// directly and then registered with AddEntity under the first group's key.
		bddw = new CadStringEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad001);
		AddEntity(StringTable.GetString(1522676161), bddw);
		bdef = (CadDoubleProperty)(object)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad050, (CadDocumentBase)this, StringTable.GetString(1522676161));
		bdeg = (CadDoubleProperty)(object)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad041, (CadDocumentBase)this, StringTable.GetString(1522676161));
		bded = (CadDoubleProperty)(object)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad051, (CadDocumentBase)this, StringTable.GetString(1522676161));
		bdei = (CadStringEntry)(object)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad007, (CadDocumentBase)this, StringTable.GetString(1522676161));
		// The text style entry is created under the first group's key and then also registered
		// under a separate key through AddEntity.
		AddEntity(StringTable.GetString(1522676150), bdei);
		bdea = (CadShortEntry)(object)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad071, (CadDocumentBase)this, StringTable.GetString(1522676161));
		bdeb = (CadShortEntry)(object)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad072, (CadDocumentBase)this, StringTable.GetString(1522676161));
		SetAlignmentPoint(new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad011, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad021, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad031));
		GetAlignmentPoint().SaveTo(StringTable.GetString(1522676161), this);
		// GetFill comes from the base class, and WriteEntityData later writes its X, Y and Z under
		// Cad210, Cad220 and Cad230.
		GetFill().SaveTo(StringTable.GetString(1522676161), this);
		// The handle entry is constructed directly and is not passed to AddEntity here;
		// WriteEntityData writes it through writer.WriteValue at the start of the second group.
		bdeo = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad280);
		bdee = new CadStringEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad003);
		AddEntity(StringTable.GetString(1522676130), bdee);
		bdec = new CadStringEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad002);
		AddEntity(StringTable.GetString(1522676130), bdec);
		bddz = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad070);
		AddEntity(StringTable.GetString(1522676130), bddz);
		bddx = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad073);
		AddEntity(StringTable.GetString(1522676130), bddx);
		bdel = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad074);
		AddEntity(StringTable.GetString(1522676130), bdel);
		// bden backs GetFlags and SetFlags and is the last value written in the second group,
		// under Cad280.
		bden = (CadShortEntry)(object)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad280, (CadDocumentBase)this, StringTable.GetString(1522676130));
	}

	public MTextEntity GetExtendedData()
	{
		return extendedData;
	}

	public void SetExtendedData(MTextEntity value)
	{
		extendedData = value;
	}

	/// <summary>
	/// Returns the entry itself rather than a stored value, and WriteEntityData hands that entry to
	/// writer.WriteValue unchanged; SetHandle replaces the whole entry.
	/// </summary>
	public CadShortEntry GetHandle()
	{
		return bdeo;
	}

	public void SetHandle(CadShortEntry value)
	{
		bdeo = value;
	}

	/// <summary>
	/// Each scalar accessor from here on goes through the matching entry's GetValue52 and SetValue,
	/// so the values live only in the entry objects the constructor built.
	/// </summary>
	public short GetFlags()
	{
		return bden.GetValue52();
	}

	public void SetFlags(short value)
	{
		bden.SetValue(value);
	}

	public string GetDefaultValue()
	{
		return bddw.GetValue52();
	}

	public void SetDefaultValue(string value)
	{
		bddw.SetValue(value);
	}

	public short GetFieldLength()
	{
		return bddx.GetValue52();
	}

	public void SetFieldLength(short value)
	{
		bddx.SetValue(value);
	}

	public CadPoint GetInsertionPoint()
	{
		return insertionPoint;
	}

	public void SetInsertionPoint(CadPoint value)
	{
		insertionPoint = value;
	}

	public short GetAttributeFlags()
	{
		return bddz.GetValue52();
	}

	public void SetAttributeFlags(short value)
	{
		bddz.SetValue(value);
	}

	public short GetGenerationFlags()
	{
		return bdea.GetValue52();
	}

	public void SetGenerationFlags(short value)
	{
		bdea.SetValue(value);
	}

	public short GetHorizontalJustification()
	{
		return bdeb.GetValue52();
	}

	public void SetHorizontalJustification(short value)
	{
		bdeb.SetValue(value);
	}

	public string GetTagName()
	{
		return bdec.GetValue52();
	}

	public void SetTagName(string value)
	{
		bdec.SetValue(value);
	}

	public double GetObliqueAngle()
	{
		return bded.GetValue52();
	}

	public void SetObliqueAngle(double value)
	{
		bded.SetValue(value);
	}

	/// <summary>
	/// Like GetHandle, this returns the entry object, and WriteEntityData writes that entry's
	/// GetValue52 result under code 3.
	/// </summary>
	public CadStringEntry GetPromptText()
	{
		return bdee;
	}

	public void SetPromptText(CadStringEntry value)
	{
		bdee = value;
	}

	public double GetRotation()
	{
		return bdef.GetValue52();
	}

	public void SetRotation(double value)
	{
		bdef.SetValue(value);
	}

	public double GetWidthFactor()
	{
		return bdeg.GetValue52();
	}

	public void SetWidthFactor(double value)
	{
		bdeg.SetValue(value);
	}

	public CadPoint GetAlignmentPoint()
	{
		return alignmentPoint;
	}

	public void SetAlignmentPoint(CadPoint value)
	{
		alignmentPoint = value;
	}

	public string GetTextStyleName()
	{
		// The stored name comes back only when bdei.IsLocked() returns true; otherwise the result
		// is StringDefaults.bvpz, even right after SetTextStyleName, and WriteEntityData writes
		// this same result under Cad007.
		if (bdei.IsLocked())
		{
			return bdei.GetValue52();
		}
		return StringDefaults.bvpz;
	}

	public void SetTextStyleName(string value)
	{
		bdei.SetValue(value);
	}

	public double GetTextHeight()
	{
		return bdej.GetValue52();
	}

	public void SetTextHeight(double value)
	{
		bdej.SetValue(value);
	}

	/// <summary>
	/// Reads bdek, the entry the constructor creates first with code Cad039, which is also the
	/// first value written after the group marker.
	/// </summary>
	public double GetThickness4()
	{
		return bdek.GetValue52();
	}

	public void SetThickness(double value)
	{
		bdek.SetValue(value);
	}

	public short GetVerticalJustification()
	{
		return bdel.GetValue52();
	}

	public void SetVerticalJustification(short value)
	{
		bdel.SetValue(value);
	}

	internal CadPoint GetNormalVector()
	{
		return normalVector;
	}

	internal void SetNormalVector(CadPoint value)
	{
		normalVector = value;
	}

	/// <summary>
	/// MemberwiseClone makes a shallow copy: each field value is copied as is, so the points, the
	/// extended data and every entry object are shared by the original and the clone rather than
	/// duplicated.
	/// </summary>
	public object Clone()
	{
		return MemberwiseClone();
	}

	internal override void AcceptPrimary(CadEntityVisitor visitor)
	{
		// Double dispatch: the visitor receives this entity through its VisitEntity20 overload.
		visitor.VisitEntity20(this);
	}

	internal override void WriteEntityData(CadDxfWriter writer, SelneNo.StreamContainer stream)
	{
		// The base entity data goes first and the two groups follow in a fixed order; the sequence
		// of calls below is the sequence of values in the output.
		WriteEntity(writer, stream, string.Empty, false);
		// Marks the start of the first group with the same key the constructor used for that
		// group's entries.
		writer.cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522676161), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
		writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad039, GetThickness4(), StringTable.GetString(1522676161));
		// The group code is formatted with InvariantCulture so its text does not depend on the
		// current culture; the values written through cmfj take a literal code, while the others
		// go through WriteAttribute with EntityTable and the group key.
		writer.cmfj(stream, 10.ToString(System.Globalization.CultureInfo.InvariantCulture), GetInsertionPoint().GetX(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
		writer.cmfj(stream, 20.ToString(System.Globalization.CultureInfo.InvariantCulture), GetInsertionPoint().GetY(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
		writer.cmfj(stream, 30.ToString(System.Globalization.CultureInfo.InvariantCulture), GetInsertionPoint().GetZ(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
		writer.cmfj(stream, 40.ToString(System.Globalization.CultureInfo.InvariantCulture), GetTextHeight(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
		writer.cmfj(stream, 1.ToString(System.Globalization.CultureInfo.InvariantCulture), GetDefaultValue(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
		writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad050, GetRotation(), StringTable.GetString(1522676161));
		writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad041, GetWidthFactor(), StringTable.GetString(1522676161));
		writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad051, GetObliqueAngle(), StringTable.GetString(1522676161));
		writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad007, GetTextStyleName(), StringTable.GetString(1522676161));
		writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad071, GetGenerationFlags(), StringTable.GetString(1522676161));
		writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad072, GetHorizontalJustification(), StringTable.GetString(1522676161));
		writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad011, GetAlignmentPoint().GetX(), StringTable.GetString(1522676161));
		writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad021, GetAlignmentPoint().GetY(), StringTable.GetString(1522676161));
		writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad031, GetAlignmentPoint().GetZ(), StringTable.GetString(1522676161));
		writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad210, GetFill().GetX(), StringTable.GetString(1522676161));
		writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad220, GetFill().GetY(), StringTable.GetString(1522676161));
		writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad230, GetFill().GetZ(), StringTable.GetString(1522676161));
		// The second marker uses the key under which the constructor grouped the handle, prompt,
		// tag, flag and justification entries.
		writer.cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522676130), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
		// The handle entry is passed whole, with no code, unlike the other values in this method,
		// which each come with one.
		writer.WriteValue(stream, GetHandle());
		writer.cmfj(stream, 3.ToString(System.Globalization.CultureInfo.InvariantCulture), GetPromptText().GetValue52(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
		writer.cmfj(stream, 2.ToString(System.Globalization.CultureInfo.InvariantCulture), GetTagName(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
		writer.cmfj(stream, 70.ToString(System.Globalization.CultureInfo.InvariantCulture), GetAttributeFlags(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
		writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad073, GetFieldLength(), StringTable.GetString(1522676130));
		writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad074, GetVerticalJustification(), StringTable.GetString(1522676130));
		writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad280, GetFlags(), StringTable.GetString(1522676130));
		// A null extended data entity is skipped; otherwise its own WriteEntityData runs on the
		// same writer and stream, so its values land between the flags and the writer's extended
		// data.
		if (GetExtendedData() != null)
		{
			GetExtendedData().WriteEntityData(writer, stream);
		}
		// Runs last, after the optional extended data entity, and takes the header from the base
		// class through GetHeader.
		writer.WriteExtendedData(stream, GetHeader());
	}
}
