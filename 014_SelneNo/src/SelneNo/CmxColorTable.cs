/*
 * Parses a binary table of subtables into a FontMetricsAdapter, which maps pairs of 16-bit keys to
 * signed 16-bit amounts and is sized by the context's units per em. ReadBody replaces the adapter
 * on every read. GetColorTable calls Load before returning the adapter. CopyFrom deep-copies
 * another instance's two-level dictionary into this one. WriteBody adds nothing to the base
 * serializer.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.Exceptions.FileFormats.Svg;
using SelneNo.FileFormats.Svg;
using SelneNo.FileFormats.Svg.Fonts.OpenType;
using SelneNo.FileFormats.Svg.Fonts.SVG;
using SelneNo.FileFormats.Svg.Fonts.WOFF;
using SelneNo.FileFormats.Svg.Fonts.WOFF2;
using SelneNo.FileFormats.Svg.GraphicsPath;
using SelneNo.FileFormats.Svg.Vectorization;
using SelneNo.Internal.SixLabors.ImageSharp;
using SelneNo.Internal.SixLabors.ImageSharp.Formats;

namespace SelneNo;

internal sealed class CmxColorTable : ResourceSerializer
{
	/// <summary>
	/// ReadBody replaces this object, so a reference taken before a read keeps the old adapter.
	/// </summary>
	private FontMetricsAdapter colorTable;

	internal CmxColorTable(ElementContext document, FontFile5 parentNode)
		: base(document, parentNode)
	{
		colorTable = new FontMetricsAdapter(GetContext().GetUnitsPerEm());
	}

	public static string GetName()
	{
		return StringDecoder.DecodeString(312653015);
	}

	public FontMetricsAdapter GetColorTable()
	{
		Load();
		return colorTable;
	}

	internal override void WriteBody(BinaryStreamReader writer)
	{
		base.WriteBody(writer);
	}

	internal override void ReadBody(BinaryStreamReader reader)
	{
		base.ReadBody(reader);
		colorTable = new FontMetricsAdapter(GetContext().GetUnitsPerEm());
		// The header is two uint16 values: the first is skipped and the second is the subtable
		// count. subtableEnd marks where the current subtable stops and starts just past the
		// 4-byte header. With a GetByteCount of 100 it starts at 104, and a first subtable of
		// length 20 moves it to 124.
		reader.Seek(GetByteCount());
		var subtableEnd = GetByteCount() + 4;
		reader.ReadUInt16();
		ushort num = reader.ReadUInt16();
		for (int i = 0; i < num; i = checked(i + 1))
		{
			reader.ReadUInt16();
			ushort subtableLength = reader.ReadUInt16();
			subtableEnd += subtableLength;
			ushort num2 = reader.ReadUInt16();
			// Only a subtable whose high byte here is zero is parsed. For 0x0201 that byte is 2,
			// so the reader jumps to subtableEnd.
			int num3 = (int)(num2 & 0xFF00) >> 8;
			if (num3 != 0)
			{
				reader.Seek(subtableEnd);
				continue;
			}
			// The pair count comes first and three skipped uint16 values follow. Each pair is two
			// uint16 keys and a signed amount.
			ushort num4 = reader.ReadUInt16();
			reader.ReadUInt16();
			reader.ReadUInt16();
			reader.ReadUInt16();
			for (int j = 0; j < num4; j = checked(j + 1))
			{
				ushort nodeIndex = reader.ReadUInt16();
				ushort nodeIndex2 = reader.ReadUInt16();
				short cycPointsLength = reader.ReadShort();
				colorTable.SetConversionFactor(new PackedColor(nodeIndex), new PackedColor(nodeIndex2), cycPointsLength);
			}
		}
	}

	internal override void CopyFrom(ResourceSerializer other)
	{
		if (other == null)
		{
			return;
		}
		CmxColorTable obj = other as CmxColorTable;
		if (obj == null)
		{
			throw new ParseException2(StringDecoder.DecodeString(312478666));
		}
		ShapeIndex targetTable = colorTable.conversionTable;
		ShapeIndex sourceTable = obj.GetColorTable().conversionTable;
		// Existing entries are dropped. Each inner dictionary is rebuilt, so the two tables share
		// no dictionary objects.
		targetTable.Clear();
		foreach (int key in sourceTable.Keys)
		{
			Dictionary<int, WeightedIndex> dictionary = sourceTable[key];
			Dictionary<int, WeightedIndex> dictionary2 = new Dictionary<int, WeightedIndex>();
			foreach (int key2 in dictionary.Keys)
			{
				dictionary2.Add(key2, dictionary[key2]);
			}
			targetTable.Add(key, dictionary2);
		}
	}
}
