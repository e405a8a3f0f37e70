/*
 * Copies the fields shared by dimension entities between the bit stream and a CadDimensionBase.
 * HasExtendedData reads, and HasExtraData writes, the same sequence: the helper's leading block,
 * extrusion, middle text point, a flag byte, label text, rotation, horizontal direction, four
 * reals, the helper's attachment and trailing blocks, and then the text offset. A helper built by
 * a factory from the parent handler decides which optional blocks are present, so the two methods
 * must keep the same order. ReadExtraData later turns referenced handles into style, block and
 * association names.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class DimensionObject : CadEntityHandler2
{
	/// <summary>
	/// Typed view of the entity; OnEntityAssigned resets it whenever the base entity is replaced.
	/// </summary>
	protected CadDimensionBase dimension;

	private double textElevation;

	protected int textFlags;

	/// <summary>
	/// Set only at the end of HasExtendedData, so FillPoint and ApplyPoint see zeros before a read.
	/// </summary>
	private readonly ScalarValue2 textOffset;

	private readonly DimensionHelperBase helper;

	public DimensionObject(CadDimensionBase entity, AcDbObjectType t, DimensionData parentHandler)
		: base(entity, t, parentHandler)
	{
		dimension = entity;
		textOffset = new ScalarValue2();
		// The helper variant fixes which optional blocks the stream holds for this dimension.
		helper = DwgObjectReaderFactory.CreateFactory(parentHandler).CreateDimensionHelper(this);
	}

	protected double GetTextElevation()
	{
		return textElevation;
	}

	/// <summary>
	/// Copies all three components even when they are zero, unlike ApplyPoint.
	/// </summary>
	protected void FillPoint(Cad3DPoint value)
	{
		value.X = textOffset.GetX();
		value.Y = textOffset.GetY();
		value.Z = textElevation;
	}

	/// <summary>
	/// A zero component means "keep the point's value": offset (0, 5) with elevation 0 turns (1, 2,
	/// 3) into (1, 5, 3).
	/// </summary>
	protected void ApplyPoint(Cad3DPoint p0)
	{
		if (textOffset.GetX() != 0.0)
		{
			p0.X = textOffset.GetX();
		}
		if (textOffset.GetY() != 0.0)
		{
			p0.Y = textOffset.GetY();
		}
		if (textElevation != 0.0)
		{
			p0.Z = textElevation;
		}
	}

	internal override string ReadText()
	{
		return ReadLabel();
	}

	internal override void WriteText(string value)
	{
		WriteLabel(value);
	}

	protected virtual void ReadLeadingData()
	{
		helper.ReadLeadingData();
	}

	protected virtual void ReadTrailingData2()
	{
		helper.ReadTrailingData();
	}

	protected virtual void ReadAttachmentData()
	{
		helper.ReadAttachmentData();
	}

	protected virtual void WriteLeadingData()
	{
		helper.WriteLeadingData();
	}

	protected virtual void WriteTrailingData()
	{
		helper.WriteTrailingData();
	}

	protected virtual void WriteAttachmentData()
	{
		helper.WriteAttachmentData();
	}

	protected virtual void OnBeforeWrite()
	{
	}

	protected override void OnEntityAssigned(CadEntityBase entity)
	{
		dimension = (CadDimensionBase)entity;
	}

	public override void ReadExtraData(EntityCollection dwgObjectGraph)
	{
		base.ReadExtraData(dwgObjectGraph);
		// Code 5 references are tried as a style record; all other codes are resolved relative to
		// this object's handle and checked for an association object.
		foreach (HandleEntry item in GetReferences())
		{
			if (item.GetCode() == 5)
			{
				if (dwgObjectGraph.FindByHandle(item.GetHandle()) is DimensionStyleRecord styleRecord)
				{
					dimension.StyleName = styleRecord.GetDimensionStyle().StyleName;
					// Leaving the loop here also stops the search for an association among later
					// references.
					break;
				}
				continue;
			}
			long handle = ComputeRelativeHandle(item);
			if (dwgObjectGraph.FindByHandle(handle) is DimAssocObjectReader dimAssoc)
			{
				dimension.DimAssocHandle = dimAssoc.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
			}
		}
		// Code 5 handles are checked again, this time for a block record, because the first loop
		// only matched style records.
		foreach (HandleEntry item2 in GetReferences())
		{
			if (item2.GetCode() == 5 && dwgObjectGraph.FindByHandle(item2.GetHandle()) is BlockRecord3 blockRecord)
			{
				dimension.BlockName = blockRecord.GetTableObject().BlockName;
				break;
			}
		}
	}

	public override bool HasExtendedData()
	{
		// Each read here must match a write in HasExtraData, or every later field is shifted.
		ReadLeadingData();
		Read3DPointInto(dimension.ExtrusionDirection);
		dimension.MiddleTextLocation.X = ReadDouble();
		dimension.MiddleTextLocation.Y = ReadDouble();
		textElevation = ReadDoubleField();
		dimension.MiddleTextLocation.Z = GetTextElevation();
		byte b = ReadByteValue();
		// The byte stores the inverse of flag 128: a clear bit 0 sets 128, and the writer sets bit
		// 0 when 128 is clear.
		if ((b & 1) == 0)
		{
			textFlags |= 128;
		}
		if ((b & 2) != 0)
		{
			textFlags |= 32;
		}
		// The raw byte is kept as well as the two mapped flags.
		dimension.Flag1 = b;
		dimension.Text = ReadText();
		dimension.TextRotationAngle = AngleConverter.RadiansToDegrees(ReadDoubleField());
		dimension.HorizontalDirection = ReadDoubleField();
		// These four reals are discarded; the writer always emits 1, 1, 1 and 0 in their place.
		ReadDoubleField();
		ReadDoubleField();
		ReadDoubleField();
		ReadDoubleField();
		ReadAttachmentData();
		ReadTrailingData2();
		textOffset.SetX(ReadDouble());
		textOffset.SetY(ReadDouble());
		return true;
	}

	protected override bool HasExtraData(BitWriter5 chainable)
	{
		// Hook that lets subclasses adjust state before any byte is written.
		OnBeforeWrite();
		WriteLeadingData();
		reader.WritePoint3D(dimension.ExtrusionDirection);
		reader.WriteReal(dimension.MiddleTextLocation.X);
		reader.WriteReal(dimension.MiddleTextLocation.Y);
		reader.WriteDouble(textElevation);
		byte b = 0;
		if ((textFlags & 0x80) == 0)
		{
			b |= 1;
		}
		if ((textFlags & 0x20) > 0)
		{
			b |= 2;
		}
		reader.WriteByte(b);
		WriteText(dimension.Text);
		reader.WriteDouble(GeometryMath.DegreesToRadians(dimension.TextRotationAngle));
		reader.WriteDouble(dimension.HorizontalDirection.GetValueOrDefault());
		reader.WriteDouble(1.0);
		reader.WriteDouble(1.0);
		reader.WriteDouble(1.0);
		reader.WriteDouble(0.0);
		WriteAttachmentData();
		WriteTrailingData();
		reader.WriteReal(textOffset.GetX());
		reader.WriteReal(textOffset.GetY());
		return true;
	}

	/// <summary>
	/// Omits the leading byte but keeps the three trailing bits and the attachment block.
	/// </summary>
	internal sealed class NullDimensionHelper : DimensionTextHelper
	{
		public NullDimensionHelper(DimensionObject owner)
			: base(owner)
		{
		}

		public override void ReadLeadingData()
		{
		}

		public override void WriteLeadingData()
		{
		}
	}

	/// <summary>
	/// Adds one leading byte and three trailing bits to the attachment block; on read the values
	/// are discarded, on write they are zero and false.
	/// </summary>
	internal class DimensionTextHelper : DimensionAttachmentHelper
	{
		public DimensionTextHelper(DimensionObject owner)
			: base(owner)
		{
		}

		public override void ReadTrailingData()
		{
			for (int i = 0; i < 3; i++)
			{
				GetOwner().ReadBit();
			}
		}

		public override void WriteTrailingData()
		{
			for (int i = 0; i < 3; i++)
			{
				GetOwner().reader.WriteFlag(false);
			}
		}

		public override void ReadLeadingData()
		{
			GetOwner().ReadByteValue();
		}

		public override void WriteLeadingData()
		{
			GetOwner().reader.WriteByte(0);
		}
	}

	/// <summary>
	/// Every hook is empty, so a dimension that uses this class writes no optional blocks.
	/// </summary>
	internal class DimensionHelperBase
	{
		private DimensionObject owner;

		public DimensionHelperBase(DimensionObject owner)
		{
			SetOwner(owner);
		}

		protected DimensionObject GetOwner()
		{
			return owner;
		}

		protected void SetOwner(DimensionObject value)
		{
			owner = value;
		}

		public virtual void ReadTrailingData()
		{
		}

		public virtual void ReadAttachmentData()
		{
		}

		public virtual void ReadLeadingData()
		{
		}

		public virtual void WriteTrailingData()
		{
		}

		public virtual void WriteAttachmentData()
		{
		}

		public virtual void WriteLeadingData()
		{
		}
	}

	internal class DimensionAttachmentHelper : DimensionHelperBase
	{
		public DimensionAttachmentHelper(DimensionObject owner)
			: base(owner)
		{
		}

		public override void ReadAttachmentData()
		{
			// Order in the stream is two shorts and then two reals; the write method follows it.
			GetOwner().dimension.AttachmentType = GetOwner().ReadShort();
			GetOwner().dimension.TextLineSpacing = GetOwner().ReadShort();
			GetOwner().dimension.DimensionTextLineSpacingFactor = GetOwner().ReadDoubleField();
			GetOwner().dimension.ActualMeasurement = GetOwner().ReadDoubleField();
		}

		public override void WriteAttachmentData()
		{
			GetOwner().reader.WriteSmallInt(GetOwner().dimension.AttachmentType);
			CadObjectWriter spacingWriter = GetOwner().reader;
			short? textLineSpacing = GetOwner().dimension.TextLineSpacing;
			// An unset spacing or factor is written as 0.
			spacingWriter.WriteSmallInt(textLineSpacing.GetValueOrDefault());
			CadObjectWriter factorWriter = GetOwner().reader;
			double? dimensionTextLineSpacingFactor = GetOwner().dimension.DimensionTextLineSpacingFactor;
			factorWriter.WriteDouble(dimensionTextLineSpacingFactor.GetValueOrDefault());
			GetOwner().reader.WriteDouble(GetOwner().dimension.ActualMeasurement);
		}
	}
}
