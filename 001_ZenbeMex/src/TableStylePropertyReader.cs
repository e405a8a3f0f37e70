/*
 * Base class for readers that decode binary table property records into a PropertyCollection,
 * using a shared Reader, the current target Properties and an optional TableStyle. Derived readers
 * call the protected Read helpers; each one consumes its operand bytes from Reader and stores the
 * result under keys the caller supplies. Properties is redirected in two places.
 * ReadRevisionEntryInto can point it at a revision's own properties, and ReadTableStyleProperties
 * swaps it for a conditional-format collection while a nested decoder runs, then restores it.
 * Warnings go to the context's callback with the Doc source.
 */
using System;
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;

#pragma warning disable 1591
internal abstract class TableStylePropertyReader
{
	/// <summary>
	/// Every Set in the helpers writes here, and the collection it points to changes during
	/// revision and conditional-format reads.
	/// </summary>
	protected PropertyCollection Properties;
	
	protected BinaryReader Reader;
	
	protected TableStyle TableStyle;
	
	/// <summary>
	/// True only while ReadTableStyleProperties runs its nested read.
	/// </summary>
	private bool readingNestedTable;
	
	private readonly DocumentReaderContext context;
	
	protected TableStylePropertyReader(DocumentReaderContext context)
	{
		this.context = context;
	}
	
	internal static bool EnableLegacyReading = true;
	
	/// <summary>
	/// Each known condition maps to its counterpart one to one. An unknown value raises a Doc
	/// warning carrying its integer value and maps to None instead of throwing.
	/// </summary>
	private TableStyleOptions2 MapCondition(TableStyleOptions3 tpOverride)
	{
		switch (tpOverride)
		{
		case TableStyleOptions3.OddRowBanding:
			return TableStyleOptions2.OddRowBanding;
		case TableStyleOptions3.OddColumnBanding:
			return TableStyleOptions2.OddColumnBanding;
		case TableStyleOptions3.EvenRowBanding:
			return TableStyleOptions2.EvenRowBanding;
		case TableStyleOptions3.EvenColumnBanding:
			return TableStyleOptions2.EvenColumnBanding;
		case TableStyleOptions3.FirstColumn:
			return TableStyleOptions2.FirstColumn;
		case TableStyleOptions3.FirstRow:
			return TableStyleOptions2.FirstRow;
		case TableStyleOptions3.LastColumn:
			return TableStyleOptions2.LastColumn;
		case TableStyleOptions3.LastRow:
			return TableStyleOptions2.LastRow;
		case TableStyleOptions3.TopRightCell:
			return TableStyleOptions2.TopRightCell;
		case TableStyleOptions3.TopLeftCell:
			return TableStyleOptions2.TopLeftCell;
		case TableStyleOptions3.BottomRightCell:
			return TableStyleOptions2.BottomRightCell;
		case TableStyleOptions3.BottomLeftCell:
			return TableStyleOptions2.BottomLeftCell;
		default:
			RaiseDocWarning(StringTable.Get(1247574615), new object[] { (int)tpOverride });
			return TableStyleOptions2.None;
		}
	}
	
	/// <summary>
	/// Returns true for the eight listed operations and false for every other one.
	/// </summary>
	protected static bool IsTableStructuralOp(DecodeContext operation)
	{
		switch (operation)
		{
		case DecodeContext.PFInTable:
		case DecodeContext.PFTtp:
		case DecodeContext.PSubTableEndOfCell:
		case DecodeContext.PSubTableEndOfRow:
		case DecodeContext.PItap:
		case DecodeContext.TInsert:
		case DecodeContext.TDefTable10:
		case DecodeContext.TDefTable:
			return true;
		default:
			return false;
		}
	}
	
	protected void ReadBorder(int sprmKey, BorderKind styleSetting)
	{
		// The border already stored under the key is passed to the serializer as the starting
		// value. The kind chooses the record layout, and an unknown kind throws before any bytes
		// are read.
		Border border = (Border)Properties[sprmKey];
		Border border2 = null;
		switch (styleSetting)
		{
		case BorderKind.Short:
			border2 = BorderSerializer.ReadShortBorder(Reader, border);
			break;
		case BorderKind.Compact:
			border2 = BorderSerializer.ReadCompactBorder(Reader, border);
			break;
		case BorderKind.Byte:
			border2 = BorderSerializer.ReadByteBorder(Reader, border);
			break;
		case BorderKind.Wide:
			border2 = BorderSerializer.ReadWideBorder(Reader, border);
			break;
		default:
			throw new InvalidOperationException(StringTable.Get(1247574555));
		}
		// A non-empty border with an unsupported line style is kept but reset to LineStyle.None
		// after a warning; empty borders skip this check.
		if (!border2.IsLineStyleSupported() && !border2.IsEmptyBorder())
		{
			WarningDispatcher.Warn(GetContext().WarningCallback, WarningSource.Doc, StringTable.Get(1247574527), Array.Empty<object>());
			border2.SetLineStyle(LineStyle.None);
		}
		Properties.Set(sprmKey, border2);
	}
	
	protected void ReadShadingAt(int sprmKey)
	{
		ReadShading(sprmKey, Properties);
	}
	
	protected void ReadShading(int sprmKey, PropertyCollection exceptions)
	{
		// The direct value seeds the read. When ShadingReader returns null, the existing entry is
		// left unchanged.
		Shading shading = (Shading)exceptions.GetDirect(sprmKey);
		Shading shading2 = ShadingReader.Read(Reader, shading);
		if (shading2 != null)
		{
			exceptions.Set(sprmKey, shading2);
		}
	}
	
	protected void ReadAltShadingAt(int sprmKey)
	{
		ReadAltShading(sprmKey, Properties);
	}
	
	protected void ReadAltShading(int sprmKey, PropertyCollection exceptions)
	{
		Shading shading = (Shading)exceptions.GetDirect(sprmKey);
		Shading shading2 = ShadingReader.ReadExtended(Reader, shading);
		if (shading2 != null)
		{
			exceptions.Set(sprmKey, shading2);
		}
	}
	
	protected void ReadRevisionEntry(PropertyCollection tblPropRow)
	{
		ReadRevisionEntryInto(tblPropRow, true);
	}
	
	protected void ReadRevisionEntryInto(PropertyCollection tblPropRow, bool flag1)
	{
		// All three fields are read before the presence check, so the stream advances by the same
		// amount whether or not a revision is present.
		bool hasRevision = Reader.ReadByte() != 0;
		int changeId = Reader.ReadInt16();
		DateTime dateTime = DateFormatter2.ReadDateTime(Reader);
		if (!hasRevision)
		{
			return;
		}
		// The revision is built from tblPropRow and the author looked up by changeId, but it is
		// stored under key 10010 in the current Properties. When flag1 is set, later reads go into
		// the revision's own properties, and ReadRevisionEntry always sets it.
		ColumnBalance revision = new ColumnBalance(tblPropRow, GetContext().RevisionAuthors.GetAuthor(changeId), dateTime);
		Properties.Set(10010, revision);
		if (flag1)
		{
			Properties = revision.GetProperties();
		}
	}
	
	protected void ReadHorizontalAlign(int sprmKey, int sprmSecondKey, bool negative)
	{
		int num = Reader.ReadInt16();
		// When the converter recognises the value, the offset key becomes 0 and the alignment key
		// holds the alignment. int.MinValue means it was not recognised: the raw number is kept as
		// the offset, one less when negative is set (5 becomes 4), and the alignment is None.
		int alignment = AlignmentConverter.ToHorizontalAlignmentValue(num);
		if (alignment != int.MinValue)
		{
			Properties.Set(sprmKey, 0);
			Properties.Set(sprmSecondKey, (HorizontalAlignment)alignment);
			return;
		}
		Properties.Set(sprmKey, negative ? (num - 1) : num);
		Properties.Set(sprmSecondKey, HorizontalAlignment.None);
	}
	
	protected void ReadHorizontalAlignAt(int sprmKey, int sprmSecondKey)
	{
		ReadHorizontalAlign(sprmKey, sprmSecondKey, false);
	}
	
	protected void ReadVerticalAlign(int sprmKey, int sprmSecondKey, bool negative)
	{
		int num = Reader.ReadInt16();
		int alignment = AlignmentConverter.ToVerticalAlignmentValue(num);
		// A recognised value sets the offset to -1 rather than 0 when negative is set, unlike the
		// horizontal case.
		if (alignment != int.MinValue)
		{
			Properties.Set(sprmSecondKey, (VerticalAlignment)alignment);
			Properties.Set(sprmKey, negative ? (-1) : 0);
			return;
		}
		Properties.Set(sprmKey, negative ? (num - 1) : num);
		Properties.Set(sprmSecondKey, VerticalAlignment.None);
	}
	
	protected void ReadVerticalAlignAt(int sprmKey, int sprmSecondKey)
	{
		ReadVerticalAlign(sprmKey, sprmSecondKey, false);
	}
	
	protected void ReadPackedAlignments(int sprmKey, int sprmSecondKey)
	{
		byte b = Reader.ReadByte();
		// Bits 4-5 hold the vertical position and bits 6-7 the horizontal one, and a field equal
		// to 3 leaves its key unset. For 0x90, bits 4-5 give 1 and bits 6-7 give 2, so both keys
		// are set.
		int num = (b & 0x30) >> 4;
		if (num != 3)
		{
			Properties.Set(sprmSecondKey, AlignmentConverter.ToRelativeVerticalPosition(num));
		}
		int num2 = (b & 0xC0) >> 6;
		if (num2 != 3)
		{
			Properties.Set(sprmKey, AlignmentConverter.ToRelativeHorizontalPosition(num2));
		}
	}
	
	protected void ReadTableStyleProperties(IBinaryDecoder decoder, BinaryReader reader, int cch, NodeKind3 baseSecondAttrCode)
	{
		// The condition takes the first two bytes of the cch-byte record, which is why the nested
		// reader is given cch - 2 bytes.
		TableStyleOptions2 type = MapCondition((TableStyleOptions3)reader.ReadInt16());
		readingNestedTable = true;
		PropertyCollection exceptions = Properties;
		// Without a TableStyle, the nested results go into a new PropertyBag4 that this method
		// does not keep once Properties is restored.
		Properties = (TableStyle != null) ? TableStyle.GetConditionalProperties(type, baseSecondAttrCode) : new PropertyBag4();
		BinaryDataReader reader2 = new BinaryDataReader(decoder, reader, GetContext().ReaderSettings);
		reader2.Read(reader.ReadBytes(cch - 2));
		// The saved collection is put back, so the caller sees its original Properties after the
		// nested read.
		Properties = exceptions;
		readingNestedTable = false;
	}
	
	protected static void PrepareRevisionStyle(PropertyCollection exceptions)
	{
		if (!exceptions.HasRevision())
		{
			return;
		}
		PropertyCollection revisionProperties = exceptions.GetRevision().GetProperties();
		// The base properties are merged into the revision only when it holds neither key 50 nor
		// key 1000. A revision that is still empty afterwards is removed from key 10010.
		if (!revisionProperties.ContainsAny(new int[] { 50, 1000 }))
		{
			revisionProperties.MergeFrom((BorderStyleTarget)exceptions);
		}
		if (revisionProperties.GetCount() == 0)
		{
			exceptions.Remove(10010);
		}
	}
	
	protected bool IsReadingNestedTable()
	{
		return readingNestedTable;
	}
	
	protected IWarningCallback GetWarningCallback()
	{
		return GetContext().WarningCallback;
	}
	
	protected void RaiseTypedWarning(WarningType warningType, string format, object[] args)
	{
		WarningDispatcher.Warn(GetContext().WarningCallback, warningType, WarningSource.Doc, format, args);
	}
	
	protected void RaiseDocWarning(string format, object[] args)
	{
		WarningDispatcher.Warn(GetContext().WarningCallback, WarningSource.Doc, format, args);
	}
	
	protected void RaiseAlternateWarning(string format, object[] args)
	{
		WarningDispatcher.WarnAlternate(GetContext().WarningCallback, WarningSource.Doc, format, args);
	}
	
	protected DocumentReaderContext GetContext()
	{
		return context;
	}
}
#pragma warning restore 1591
