/*
 * Reads and writes a text style table record and adds it to the document's styles list.
 * ShouldReadChildren reads two flag bits directly from the stream and merges them with the shared
 * and linked state into StyleFlag. It then reads the numeric fields and both font names, and takes
 * the style name from GetTextValue. ShouldWriteChildren writes the numeric fields and font names
 * in that same order, but does not write the flag bits. GetIsLinked and GetIsShared read bits 0x40
 * and 0x10 of StyleFlag back.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class TextStyleRecord2 : CadOwnedObjectEntry
{
	private readonly CadStyleTableObject styleTable;

	public TextStyleRecord2(CadStyleTableObject style, AcDbObjectType objectType, DimensionData data)
		: base(style, objectType, data)
	{
		styleTable = style;
	}

	public CadStyleTableObject GetStyle()
	{
		return styleTable;
	}

	public override void ReadCommonData(CadDocument2 document)
	{
		CadStylesList cadStylesList = document.GetStyles();
		cadStylesList.Add(GetStyle());
	}

	public override bool ShouldReadChildren()
	{
		BitBuffer firstBuffer = GetStream();
		long position = GetPosition();
		// The position moves one step before the bit at the old position is read, so each flag
		// consumes exactly one bit.
		SetPosition(position + 1);
		bool shapeFileFlag = firstBuffer[position];
		BitBuffer secondBuffer = GetStream();
		position = GetPosition();
		SetPosition(position + 1);
		bool verticalFlag = secondBuffer[position];
		// Flags are only ORed in, so bits already set in StyleFlag stay set. Shape file, vertical
		// and shared together give 1 | 4 | 16 = 21.
		if (shapeFileFlag)
		{
			GetStyle().StyleFlag |= 1;
		}
		if (verticalFlag)
		{
			GetStyle().StyleFlag |= 4;
		}
		if (isShared)
		{
			GetStyle().StyleFlag |= 16;
		}
		if (isLinked)
		{
			GetStyle().StyleFlag |= 64;
		}
		GetStyle().FixedHeight = ReadDoubleField();
		GetStyle().WidthFactor = ReadDoubleField();
		GetStyle().ObliqueAngle = ReadDoubleField();
		GetStyle().TextGenerationFlag = ReadByteValue();
		GetStyle().LastHeight = ReadDoubleField();
		GetStyle().PrimaryFontName = ReadText();
		GetStyle().BigFontName = ReadText();
		// The style name comes from GetTextValue rather than from the stream at this point.
		GetStyle().StyleName = GetTextValue();
		return true;
	}

	public override bool ShouldWriteChildren()
	{
		reader.WriteDouble(GetStyle().FixedHeight);
		reader.WriteDouble(GetStyle().WidthFactor);
		reader.WriteDouble(GetStyle().ObliqueAngle);
		reader.WriteByte((byte)GetStyle().TextGenerationFlag);
		reader.WriteDouble(GetStyle().LastHeight);
		WriteText(GetStyle().PrimaryFontName);
		WriteText(GetStyle().BigFontName);
		return true;
	}

	public override void ReadExtraData(EntityCollection entities)
	{
		base.ReadExtraData(entities);
		foreach (HandleEntry item in GetOwnedItems())
		{
			// Every owned item that resolves to a StyleTableEntry overwrites SoftOwner, so the
			// last match wins.
			long handle = ComputeRelativeHandle(item);
			StyleTableEntry styleTableEntry = entities.FindByHandle(handle) as StyleTableEntry;
			if (styleTableEntry != null)
			{
				GetStyle().SoftOwner = styleTableEntry.GetStyleTable().ObjectHandle;
			}
		}
	}

	internal override string ReadText()
	{
		return ReadLabel();
	}

	internal override void WriteText(string text)
	{
		WriteLabel(text);
	}

	protected override string GetHandleString()
	{
		// The style name serves as the handle string.
		return GetStyle().StyleName;
	}

	protected override bool GetIsLinked()
	{
		return (GetStyle().StyleFlag & 0x40) != 0;
	}

	protected override bool GetIsShared()
	{
		return (GetStyle().StyleFlag & 0x10) != 0;
	}
}
