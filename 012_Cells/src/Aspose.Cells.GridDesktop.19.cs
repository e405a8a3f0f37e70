/*
 * Renders one shape kind and serializes a workbook part into records. BevelBorderRenderer sets a
 * mirroring transform on its canvas when it is constructed. Its CreatePath then builds the outline
 * as a rectangle plus three line segments placed by six adjustment values, and DrawContent reuses
 * the same geometry to place the shape's text. EmptyLayer is a node that reports LayerKind.None
 * and ignores any parent. ProjectSerializer.Save opens an archive entry and writes sections in a
 * fixed order between records 278 and 279; most sections are a begin record with an item count,
 * one record per item and an end record, and several are skipped when their collection is empty.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

/// <summary>
/// Shape whose adjustment points may lie outside its box; the box is shifted by how far the points
/// reach past its left or top edge, or past its right or bottom edge when flipped, so the whole
/// figure starts at non-negative offsets.
/// </summary>
internal sealed class BevelBorderRenderer : ShapeBase3
{
	/// <summary>
	/// Picks a transform from ShapeSettings.nesting using the render bounds: 2 maps y to Height -
	/// y, 3 maps x to Width - x and y to Height - y, 4 maps x to Width - x, and any other value
	/// leaves the canvas transform untouched. With a height of 100, case 2 draws a point at y = 30
	/// at y = 70.
	/// </summary>
	internal BevelBorderRenderer(Canvas sheetHit, float x, float y, Shape2 item)
		: base(sheetHit, x, y, item)
	{
		switch (ShapeSettings.nesting)
		{
		case 2:
		{
			Matrix matrix = new Matrix(1f, 0f, 0f, -1f, 0f, ShapeSettings.GetRenderBounds().Height);
			// ResetTransform before MultiplyTransform makes the mirror replace whatever transform
			// the canvas already had instead of compounding with it.
			GraphicsCanvas.ResetTransform();
			GraphicsCanvas.MultiplyTransform(matrix);
			matrix.Dispose();
			return;
		}
		case 3:
		{
			Matrix matrix = new Matrix(-1f, 0f, 0f, -1f, ShapeSettings.GetRenderBounds().Width, ShapeSettings.GetRenderBounds().Height);
			GraphicsCanvas.ResetTransform();
			GraphicsCanvas.MultiplyTransform(matrix);
			matrix.Dispose();
			return;
		}
		case 4:
			// Case 4 breaks out to the horizontal mirror below the switch; every other case
			// returns from inside it.
			break;
		default:
			return;
		}
		Matrix matrix2 = new Matrix(-1f, 0f, 0f, 1f, ShapeSettings.GetRenderBounds().Width, 0f);
		GraphicsCanvas.ResetTransform();
		GraphicsCanvas.MultiplyTransform(matrix2);
		matrix2.Dispose();
	}

	/// <summary>
	/// Builds the outline in the space of r: the shifted rectangle, a segment from point A
	/// (adjustments 5 and 4) to point B (3 and 2), one from B to point C (1 and 0), and a vertical
	/// line at C's x across the full box height. Points are scaled by the shape's width and height
	/// from ShapeSettings, not by r.
	/// </summary>
	internal override GraphicsPath CreatePath(RectangleF r)
	{
		GraphicsPath graphicsPath = new GraphicsPath();
		float num = r.X;
		float num2 = r.Y;
		float num3 = r.Width;
		float height = r.Height;
		float num4 = 0f;
		float num5 = 0f;
		float num6 = 0f;
		float num7 = 0f;
		float num8 = 0f;
		float num9 = 0f;
		// Adjustment values are in 1/100000 of the shape size; for example, 50000 on a width of
		// 200 gives 100. The list is read only when it holds all six values.
		if (ShapeSettings.GetAdjustments() != null && ShapeSettings.GetAdjustments().Values.Count > 5)
		{
			// Each point takes its x from an odd index scaled by width and its y from the
			// preceding even index scaled by height.
			num4 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[5]) / 100000f * ShapeSettings.GetWidth();
			num5 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[4]) / 100000f * ShapeSettings.GetHeight();
			num6 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[1]) / 100000f * ShapeSettings.GetWidth();
			num7 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[0]) / 100000f * ShapeSettings.GetHeight();
			num8 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[3]) / 100000f * ShapeSettings.GetWidth();
			num9 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[2]) / 100000f * ShapeSettings.GetHeight();
		}
		else
		{
			// With fewer than six values, default fractions of the shape size are used; for width
			// 100 and height 80 this gives A = (-46.667, 90), C = (-8.333, 15) and B = (-16.667,
			// 15).
			num4 = -0.46667f * ShapeSettings.GetWidth();
			num5 = 1.125f * ShapeSettings.GetHeight();
			num6 = -0.08333f * ShapeSettings.GetWidth();
			num7 = 0.1875f * ShapeSettings.GetHeight();
			num8 = -0.16667f * ShapeSettings.GetWidth();
			num9 = 0.1875f * ShapeSettings.GetHeight();
		}
		// These nested conditionals give the minimum and maximum x (num10, num11) and y (num12,
		// num13) over the three points; with the defaults above, x runs from -46.667 to -8.333 and
		// y from 15 to 90.
		float num10 = ((num8 > ((num4 > num6) ? num6 : num4)) ? ((num4 > num6) ? num6 : num4) : num8);
		float num11 = ((num8 < ((num4 < num6) ? num6 : num4)) ? ((num4 < num6) ? num6 : num4) : num8);
		float num12 = ((num9 > ((num5 > num7) ? num7 : num5)) ? ((num5 > num7) ? num7 : num5) : num9);
		float num13 = ((num9 < ((num5 < num7) ? num7 : num5)) ? ((num5 < num7) ? num7 : num5) : num9);
		float num14 = 0f;
		float num15 = 0f;
		float num16 = 0f;
		float num17 = 0f;
		// num14 and num16 are how far the points reach left of or above the box, and num15 and
		// num17 how far they reach past its width and height; with the defaults, num14 = 46.667,
		// num15 = 0, num16 = 0 and num17 = 10.
		if (num10 < 0f)
		{
			num14 = 0f - num10;
		}
		if (num12 < 0f)
		{
			num16 = 0f - num12;
		}
		if (num11 > num3)
		{
			num15 = num11 - num3;
		}
		if (num13 > height)
		{
			num17 = num13 - height;
		}
		// When GetIsFlippedV is true, every x becomes width - x and the horizontal shift takes the
		// right-side overflow, because after mirroring that overflow lies on the left;
		// GetIsFlippedH does the same for y below.
		if (ShapeSettings.GetIsFlippedV())
		{
			num4 = 0f - num4 + num3;
			num6 = 0f - num6 + num3;
			num8 = 0f - num8 + num3;
			num14 = num15;
		}
		if (ShapeSettings.GetIsFlippedH())
		{
			num5 = 0f - num5 + height;
			num7 = 0f - num7 + height;
			num9 = 0f - num9 + height;
			num16 = num17;
		}
		// The box and every point move by the same offsets, so the segments keep their place
		// relative to the box.
		RectangleF rect = new RectangleF(num + num14, num2 + num16, num3, height);
		graphicsPath.AddRectangle(rect);
		graphicsPath.AddLine(num + num4 + num14, num2 + num5 + num16, num + num8 + num14, num2 + num9 + num16);
		// StartFigure keeps each segment its own open figure, so GDI+ draws no joining line from
		// one segment's end to the next one's start.
		graphicsPath.StartFigure();
		graphicsPath.AddLine(num + num8 + num14, num2 + num9 + num16, num + num6 + num14, num2 + num7 + num16);
		graphicsPath.StartFigure();
		graphicsPath.AddLine(num + num6 + num14, num2 + num16, num + num6 + num14, num2 + height + num16);
		return graphicsPath;
	}

	/// <summary>
	/// Recomputes the offsets exactly as CreatePath does, but from the ShapeSettings left, top,
	/// width and height, so the text box lines up with the shifted outline; it then draws the
	/// shape's text inside that box.
	/// </summary>
	internal override void DrawContent()
	{
		float num = ShapeSettings.GetLeft();
		float num2 = ShapeSettings.GetTop();
		float num3 = ShapeSettings.GetWidth();
		float num4 = ShapeSettings.GetHeight();
		float num5 = 0f;
		float num6 = 0f;
		float num7 = 0f;
		float num8 = 0f;
		float num9 = 0f;
		float num10 = 0f;
		if (ShapeSettings.GetAdjustments() != null && ShapeSettings.GetAdjustments().Values.Count > 5)
		{
			num5 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[5]) / 100000f * ShapeSettings.GetWidth();
			num6 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[4]) / 100000f * ShapeSettings.GetHeight();
			num7 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[1]) / 100000f * ShapeSettings.GetWidth();
			num8 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[0]) / 100000f * ShapeSettings.GetHeight();
			num9 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[3]) / 100000f * ShapeSettings.GetWidth();
			num10 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[2]) / 100000f * ShapeSettings.GetHeight();
		}
		else
		{
			num5 = -0.46667f * ShapeSettings.GetWidth();
			num6 = 1.125f * ShapeSettings.GetHeight();
			num7 = -0.08333f * ShapeSettings.GetWidth();
			num8 = 0.1875f * ShapeSettings.GetHeight();
			num9 = -0.16667f * ShapeSettings.GetWidth();
			num10 = 0.1875f * ShapeSettings.GetHeight();
		}
		float num11 = ((num9 > ((num5 > num7) ? num7 : num5)) ? ((num5 > num7) ? num7 : num5) : num9);
		float num18 = ((num9 < ((num5 < num7) ? num7 : num5)) ? ((num5 < num7) ? num7 : num5) : num9);
		float num12 = ((num10 > ((num6 > num8) ? num8 : num6)) ? ((num6 > num8) ? num8 : num6) : num10);
		float num19 = ((num10 < ((num6 < num8) ? num8 : num6)) ? ((num6 < num8) ? num8 : num6) : num10);
		float num13 = 0f;
		float num14 = 0f;
		float num15 = 0f;
		float num16 = 0f;
		if (num11 < 0f)
		{
			num13 = 0f - num11;
		}
		if (num12 < 0f)
		{
			num15 = 0f - num12;
		}
		if (num18 > num3)
		{
			num14 = num18 - num3;
		}
		if (num19 > num4)
		{
			num16 = num19 - num4;
		}
		if (ShapeSettings.GetIsFlippedV())
		{
			num5 = 0f - num5 + num3;
			num7 = 0f - num7 + num3;
			num9 = 0f - num9 + num3;
			num13 = num14;
		}
		if (ShapeSettings.GetIsFlippedH())
		{
			num6 = 0f - num6 + num4;
			num8 = 0f - num8 + num4;
			num10 = 0f - num10 + num4;
			num15 = num16;
		}
		// The text box is the shape box moved by the same offsets as the outline.
		RectangleF rect = new RectangleF(num + num13, num2 + num15, num3, num4);
		// A visible outline shrinks the box by half its weight on each side, keeping text inside
		// the stroke; a weight of 2 takes 1 off each edge and 2 off width and height.
		if (!ShapeSettings.GetOutline().IsHidden())
		{
			rect.Inflate(0f - ShapeSettings.GetOutline().GetWeight() / 2f, 0f - ShapeSettings.GetOutline().GetWeight() / 2f);
		}
		// The font-derived amount is applied according to GetStartArrow: Left or JustifyLeft moves
		// the box right at unchanged width, Right or JustifyRight narrows it from the right, and
		// other values leave it as it is.
		float num17 = BrushTransforms.GetFontScale(ShapeSettings.GetFont());
		if (ShapeSettings.GetStartArrow() == AutoFitMode.Left || ShapeSettings.GetStartArrow() == AutoFitMode.JustifyLeft)
		{
			rect.X += num17;
		}
		else if (ShapeSettings.GetStartArrow() == AutoFitMode.Right || ShapeSettings.GetStartArrow() == AutoFitMode.JustifyRight)
		{
			rect.Width -= num17;
		}
		// Text is drawn only when it differs from the pooled string; Equals is called on GetText's
		// result, so a null text would throw.
		if (!ShapeSettings.GetText().Equals(StringPool.Lookup(-187721542)))
		{
			BrushTransforms.DrawText(GraphicsCanvas, ShapeSettings, rect, ShapeSettings.GetText(), ShapeSettings.GetAlignment(), ShapeSettings.GetFont(), ShapeSettings.GetTextColor(), ShapeSettings.GetStartArrow(), ShapeSettings.GetEndArrow(), ShapeSettings.GetFill());
		}
	}
}
/// <summary>
/// Node with no layer: GetParent always reports LayerKind.None and SetParent discards its argument.
/// </summary>
internal sealed class EmptyLayer : NodeBase
{
	public override LayerKind GetParent()
	{
		return LayerKind.None;
	}

	internal override void SetParent(NodeBase A_0)
	{
	}
}
/// <summary>
/// Writes one archive part whose data comes entirely from the BuildContext given at construction,
/// through its Workbook worksheets and its Properties.
/// </summary>
internal sealed class ProjectSerializer : RecordBase2
{
	/// <summary>
	/// Supplies every value Save writes; it is set in the constructor.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	private BuildContext context;

	internal ProjectSerializer(BuildContext context)
	{
		this.context = context;
	}

	internal override int GetPartType()
	{
		return 51;
	}

	/// <summary>
	/// Cell results, fonts, references, strings, keys, secondary keys, attributes and cell, range
	/// and table formats are left out when empty. Styles are left out only when null, while blocks,
	/// sheet bindings and the palette are always written. The order of the calls is the order of
	/// sections in the part.
	/// </summary>
	internal override void Save(ArchiveWriter inputStream)
	{
		StreamFactory.CreateEntry(PartName, inputStream);
		new RecordBase3(278).Write(inputStream);
		WriteCellResults(inputStream);
		WriteFonts(inputStream);
		WriteReferences(context.Properties, inputStream);
		WriteStrings(context.Properties, inputStream);
		WriteKeys(context.Properties, inputStream);
		WriteSecondaryKeys(context.Properties, inputStream);
		WriteAttributes(context.Properties, inputStream);
		WriteCellFormats(inputStream);
		WriteStyles(inputStream);
		WriteRangeFormats(inputStream);
		WriteBlocks(inputStream);
		WriteTableFormats(inputStream);
		WriteSheetBindings(inputStream);
		WritePalette(inputStream);
		new RecordBase3(279).Write(inputStream);
	}

	/// <summary>
	/// Writes its frame even with no blocks: three opening records, one WriteBlock per block, then
	/// records 1143, 1132 and 36.
	/// </summary>
	private void WriteBlocks(Stream stream)
	{
		ItemCollection9 blocks = context.Workbook.GetWorksheets().GetBlocks();
		int count = blocks.Count;
		new HeaderRecord6().Write(stream);
		new RecordBase3(1131).Write(stream);
		new NamePacket().Write(stream);
		for (int i = 0; i < count; i++)
		{
			Block sheet = blocks[i];
			WriteBlock(sheet, stream);
		}
		new RecordBase3(1143).Write(stream);
		new RecordBase3(1132).Write(stream);
		new RecordBase3(36).Write(stream);
	}

	/// <summary>
	/// Here both the count record and each format record get four leading zero bytes from PadData;
	/// every format uses record type 2102, and the section closes with 2104 and 36.
	/// </summary>
	private void WriteTableFormats(Stream stream)
	{
		IndexedCollection formats = context.Workbook.GetWorksheets().GetTableFormats();
		if (formats.Count == 0)
		{
			return;
		}
		new ChunkHeader().Write(stream);
		RecordBase3 header = new RecordBase3(2103, formats.Count);
		header.Data = PadData(header.Data);
		header.Write(stream);
		for (int i = 0; i < formats.Count; i++)
		{
			CellFormat7 format = formats[i];
			BindingRecord record = new BindingRecord(2102);
			// A format with no extra items gets false, so a missing list counts as not fixed.
			bool fixedExtraItems = format.GetExtraItems() != null && format.GetExtraItems().IsFixed;
			record.Load(format, fixedExtraItems, context.Workbook);
			record.Data = PadData(record.Data);
			record.Write(stream);
		}
		new RecordBase3(2104).Write(stream);
		new RecordBase3(36).Write(stream);
	}

	/// <summary>
	/// Writes one binding: its header, then its elements between 2100 and 2101 only when there are
	/// any, and always the closing 2094.
	/// </summary>
	private void WriteSheetBinding(SheetBinding pivotTable, Stream stream)
	{
		new ElementHeader(pivotTable).Write(stream);
		ElementCollection4 elements = pivotTable.Bindings();
		int count = elements.Count;
		if (count > 0)
		{
			new RecordBase3(2100).Write(stream);
			for (int i = 0; i < count; i++)
			{
				new ElementEntry(elements[i]).Write(stream);
			}
			new RecordBase3(2101).Write(stream);
		}
		new RecordBase3(2094).Write(stream);
	}

	/// <summary>
	/// Always written, even with no bindings, so the part always carries this frame.
	/// </summary>
	private void WriteSheetBindings(Stream stream)
	{
		TypeList bindings = context.Workbook.GetWorksheets().GetSheetBindings();
		int count = bindings.Count;
		new ChunkHeader().Write(stream);
		new RecordBase3(2096).Write(stream);
		new ProtocolHeader4().Write(stream);
		for (int i = 0; i < count; i++)
		{
			SheetBinding pivotTable = bindings[i];
			WriteSheetBinding(pivotTable, stream);
		}
		new RecordBase3(2099).Write(stream);
		new RecordBase3(2097).Write(stream);
		new RecordBase3(36).Write(stream);
	}

	/// <summary>
	/// Follows the same pattern as WriteSheetBinding: the 1144/1145 list appears only for blocks
	/// with elements, and 1129 always closes the block.
	/// </summary>
	private void WriteBlock(Block sheet, Stream stream)
	{
		new TextRecord(sheet).Write(stream);
		ElementList elements = sheet.GetElements();
		int count = elements.Count;
		if (count > 0)
		{
			new RecordBase3(1144).Write(stream);
			for (int i = 0; i < count; i++)
			{
				new BlockEntry(elements[i]).Write(stream);
			}
			new RecordBase3(1145).Write(stream);
		}
		new RecordBase3(1129).Write(stream);
	}

	/// <summary>
	/// Returns a copy four bytes longer with the input at offset 4; the first four bytes stay zero
	/// because new arrays are zero-filled. A 10-byte input gives 14 bytes, with bytes 0 to 3 zero
	/// and bytes 4 to 13 the input.
	/// </summary>
	private byte[] PadData(byte[] array)
	{
		int num = array.Length;
		byte[] array2 = new byte[num + 4];
		Array.Copy(array, 0, array2, 4, num);
		return array2;
	}

	private void WriteRangeFormats(Stream stream)
	{
		IndexedCollection formats = context.Workbook.GetWorksheets().GetRangeFormats();
		if (formats.Count == 0)
		{
			return;
		}
		new HeaderRecord6().Write(stream);
		RecordBase3 header = new RecordBase3(1172, formats.Count);
		header.Data = PadData(header.Data);
		header.Write(stream);
		for (int i = 0; i < formats.Count; i++)
		{
			CellFormat7 format = formats[i];
			BindingRecord record = new BindingRecord(1171);
			bool fixedExtraItems = format.GetExtraItems() != null && format.GetExtraItems().IsFixed;
			record.Load(format, fixedExtraItems, context.Workbook);
			record.Data = PadData(record.Data);
			record.Write(stream);
		}
		new RecordBase3(1173).Write(stream);
		new RecordBase3(36).Write(stream);
	}

	/// <summary>
	/// Writes exactly 64 palette entries, indexes 0 to 63, each as alpha, red, green and blue,
	/// inside the nested records 473/565 and 566/474.
	/// </summary>
	private void WritePalette(Stream stream)
	{
		new RecordBase3(473).Write(stream);
		new RecordBase3(565).Write(stream);
		for (int i = 0; i < 64; i++)
		{
			Color color = context.Workbook.GetWorksheets().GetPalette().GetColor(i);
			new ColorEntry(color.A, color.R, color.G, color.B).Write(stream);
		}
		new RecordBase3(566).Write(stream);
		new RecordBase3(474).Write(stream);
	}

	/// <summary>
	/// A null collection skips the section, but an empty one still writes the header and the
	/// closing 509.
	/// </summary>
	private void WriteStyles(Stream stream)
	{
		StyleCollection styles = context.Workbook.GetWorksheets().GetStyles();
		if (styles != null)
		{
			int count = styles.Count;
			new FunctionHeader(styles).Write(stream);
			for (int i = 0; i < count; i++)
			{
				CellStyle3 macro = styles[i];
				WriteStyle(macro, stream);
			}
			new RecordBase3(509).Write(stream);
		}
	}

	/// <summary>
	/// Each style is an opening record, one record per parameter, then 511.
	/// </summary>
	private void WriteStyle(CellStyle3 macro, Stream stream)
	{
		new AuthMessage(macro).Write(stream);
		int count = macro.GetParameters().Count;
		for (int i = 0; i < count; i++)
		{
			new FunctionParam(macro.GetParameters()[i]).Write(stream);
		}
		new RecordBase3(511).Write(stream);
	}

	/// <summary>
	/// The begin record carries the result count; each result becomes one range record from
	/// GetFirst to GetLast.
	/// </summary>
	private void WriteCellResults(Stream stream)
	{
		ArrayList arrayList = context.Workbook.GetWorksheets().GetCellResults();
		if (arrayList.Count == 0)
		{
			return;
		}
		new RecordBase3(615, arrayList.Count).Write(stream);
		int i = 0;
		while (i < arrayList.Count)
		{
			CellResult result = (CellResult)arrayList[i];
			RangeRecord record = new RangeRecord();
			record.SetRange(result.GetFirst(), result.GetLast());
			record.Write(stream);
			i++;
		}
		new RecordBase3(616).Write(stream);
	}

	private void WriteFonts(Stream stream)
	{
		NodeCollection fonts = context.Workbook.GetWorksheets().GetFonts();
		if (fonts.Count == 0)
		{
			return;
		}
		new RecordBase3(611, fonts.Count).Write(stream);
		// The foreach casts every item to FontSpec, so an item of any other type throws
		// InvalidCastException.
		foreach (FontSpec item in fonts)
		{
			AssemblyRecord record = new AssemblyRecord();
			record.Load(item, context.Workbook);
			record.Write(stream);
		}
		new RecordBase3(612).Write(stream);
	}

	/// <summary>
	/// References, strings, keys, secondary keys and attributes all come from the Properties set
	/// that Save passes in, and each writes nothing when its list is empty.
	/// </summary>
	private void WriteReferences(MemberSet workbookDataPropertyModel, Stream stream)
	{
		ArrayList references = workbookDataPropertyModel.References;
		if (references.Count == 0)
		{
			return;
		}
		new RecordBase3(603, references.Count).Write(stream);
		foreach (RefEntry item in references)
		{
			RefRecord record = new RefRecord(context.Workbook);
			record.Load(item);
			record.Write(stream);
		}
		new RecordBase3(604).Write(stream);
	}

	private void WriteStrings(MemberSet workbookDataPropertyModel, Stream stream)
	{
		ArrayList strings = workbookDataPropertyModel.Strings;
		if (strings.Count == 0)
		{
			return;
		}
		new RecordBase3(613, strings.Count).Write(stream);
		foreach (StringEntry item in strings)
		{
			RecordWriter3 writer = new RecordWriter3(context.Workbook);
			writer.WriteHeader(item);
			writer.Write(stream);
		}
		new RecordBase3(614).Write(stream);
	}

	/// <summary>
	/// WriteSecondaryKeys matches this method except for its list and its record types 617 and 618.
	/// </summary>
	private void WriteKeys(MemberSet workbookDataPropertyModel, Stream stream)
	{
		ArrayList keys = workbookDataPropertyModel.Keys;
		if (keys.Count == 0)
		{
			return;
		}
		new RecordBase3(626, keys.Count).Write(stream);
		int i = 0;
		while (i < keys.Count)
		{
			CellKey2 key = (CellKey2)keys[i];
			HeaderEncoder encoder = new HeaderEncoder();
			encoder.EncodeHeader(key);
			encoder.Write(stream);
			i++;
		}
		new RecordBase3(627).Write(stream);
	}

	private void WriteSecondaryKeys(MemberSet workbookDataPropertyModel, Stream stream)
	{
		ArrayList keys = workbookDataPropertyModel.SecondaryKeys;
		if (keys.Count == 0)
		{
			return;
		}
		new RecordBase3(617, keys.Count).Write(stream);
		int i = 0;
		while (i < keys.Count)
		{
			CellKey2 key = (CellKey2)keys[i];
			HeaderEncoder encoder = new HeaderEncoder();
			encoder.EncodeHeader(key);
			encoder.Write(stream);
			i++;
		}
		new RecordBase3(618).Write(stream);
	}

	private void WriteAttributes(MemberSet workbookDataPropertyModel, Stream stream)
	{
		ArrayList attributes = workbookDataPropertyModel.Attributes;
		if (attributes.Count != 0)
		{
			new RecordBase3(619, attributes.Count).Write(stream);
			int i = 0;
			while (i < attributes.Count)
			{
				AttributeEntry entry = (AttributeEntry)attributes[i];
				AttributeRecord record = new AttributeRecord();
				record.Load(entry);
				record.Write(stream);
				i++;
			}
			new RecordBase3(620).Write(stream);
		}
	}

	/// <summary>
	/// Cell formats use BindingRecord's default constructor and no padding, unlike range and table
	/// formats.
	/// </summary>
	private void WriteCellFormats(Stream stream)
	{
		IndexedCollection formats = context.Workbook.GetWorksheets().GetCellFormats();
		int count = formats.Count;
		if (count != 0)
		{
			new RecordBase3(505, count).Write(stream);
			for (int i = 0; i < formats.Count; i++)
			{
				CellFormat7 format = formats[i];
				BindingRecord record = new BindingRecord();
				bool fixedExtraItems = format.GetExtraItems() != null && format.GetExtraItems().IsFixed;
				record.Load(format, fixedExtraItems, context.Workbook);
				record.Write(stream);
			}
			new RecordBase3(506).Write(stream);
		}
	}
}
