/*
 * Turns a sheet's cell range, a single cell, or a cell format into a tree of XmlElement, XmlArray
 * and value nodes, written as UTF-8 text through Formatter. RenderSheetToStream walks every row
 * and column within the block bounds. It writes the delimiters itself and hands each existing cell
 * to CreateDefinitionNode. That method nests CreateCellNode for the cell's format, which adds each
 * optional part only when its builder returns non-null, and each builder is gated by a flag on the
 * format. The string wrappers render into a MemoryStream and decode only the bytes written. The
 * exporter holds no state, so a new one is created per call.
 */
using System.Drawing;
using System.IO;
using System.Text;

internal sealed class SheetExporter
{
	internal static string RenderSheetToString(CellBlock block, ExportOptions options)
	{
		string result;
		using (MemoryStream memoryStream = new MemoryStream())
		{
			RenderSheetToStream(block, options, memoryStream);
			// GetBuffer can be longer than the data, so only the first Length bytes are decoded.
			// The stream already holds everything because RenderSheetToStream flushes its writer
			// before returning.
			result = Encoding.UTF8.GetString(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
		}
		return result;
	}

	internal static void RenderSheetToStream(CellBlock block, ExportOptions options, Stream stream)
	{
		CellAreaBounds bounds = block.bqob();
		int firstRow = bounds.avcf;
		int lastRow = bounds.avcg;
		int firstColumn = bounds.avch;
		int lastColumn = bounds.avci;
		CellGrid grid = block.bqnr;
		// A non-empty options.anhh adds a line break after each structural delimiter; otherwise
		// the output is written without breaks.
		bool indent = !string.IsNullOrEmpty(options.anhh);
		// The writer is never disposed, so the caller's stream stays open; the Flush at the end is
		// what pushes the buffered text into it.
		StreamWriter streamWriter = new StreamWriter(stream, Encoding.UTF8);
		Formatter formatter = new Formatter(streamWriter, StringTable.buhs(-1669522762), true);
		SheetExporter exporter = new SheetExporter();
		string text = StringTable.buhs(-1669523667);
		streamWriter.Write(StringTable.buhs(-1669523699));
		if (indent)
		{
			streamWriter.WriteLine();
		}
		streamWriter.Write(StringTable.buhs(-1669523691));
		if (indent)
		{
			streamWriter.WriteLine();
		}
		for (int row = firstRow; row <= lastRow; row++)
		{
			// The separator goes before every row except the first, so no separator follows the
			// last row.
			if (row != firstRow)
			{
				streamWriter.Write(StringTable.buhs(-1669523675));
				if (indent)
				{
					streamWriter.WriteLine();
				}
			}
			RowData rowData = grid.acke().bwfx(row, true, false, false);
			// A missing row, or one where pelvilia() holds, is written as the same placeholder text as
			// a missing cell, so the row count in the output still matches firstRow..lastRow.
			if (rowData == null || rowData.pelvilia())
			{
				streamWriter.Write(text);
			}
			else
			{
				streamWriter.Write(StringTable.buhs(-1669523699));
				// The row label is one-based, so internal row 0 is written as 1.
				streamWriter.Write(StringTable.buhs(-1669523658) + (row + 1).ToString() + StringTable.buhs(-1669523675));
				if (indent)
				{
					streamWriter.WriteLine();
				}
				streamWriter.Write(StringTable.buhs(-1669523642));
				for (int column = firstColumn; column <= lastColumn; column++)
				{
					// Columns use the same leading-separator rule as rows.
					if (column != firstColumn)
					{
						streamWriter.Write(StringTable.buhs(-1669523675));
						if (indent)
						{
							streamWriter.WriteLine();
						}
					}
					// The lookup uses the row's own index from xzb() rather than the loop counter.
					// A missing cell writes the same placeholder text, so later columns keep their
					// positions.
					Cell cell = grid.acjx(rowData.xzb(), column, true);
					if (cell == null)
					{
						streamWriter.Write(text);
					}
					else
					{
						XmlNode node = exporter.CreateDefinitionNode(cell);
						formatter.bwjc(node, StringTable.buhs(-1669523623));
					}
				}
				streamWriter.Write(StringTable.buhs(-1669523616));
				if (indent)
				{
					streamWriter.WriteLine();
				}
				streamWriter.Write(StringTable.buhs(-1669523608));
			}
		}
		// These closing writes match the two opening writes made before the row loop.
		streamWriter.Write(StringTable.buhs(-1669523616));
		if (indent)
		{
			streamWriter.WriteLine();
		}
		streamWriter.Write(StringTable.buhs(-1669523608));
		if (indent)
		{
			streamWriter.WriteLine();
		}
		streamWriter.Flush();
	}

	/// <summary>
	/// Renders one cell's definition on its own, using the same MemoryStream-and-decode pattern as
	/// RenderSheetToString; here the local writer is flushed before decoding.
	/// </summary>
	internal static string FormatDefinitionToString(Cell cell)
	{
		string result;
		SheetExporter exporter = new SheetExporter();
		XmlNode node = exporter.CreateDefinitionNode(cell);
		using (MemoryStream memoryStream = new MemoryStream())
		{
			StreamWriter streamWriter = new StreamWriter(memoryStream, Encoding.UTF8);
			Formatter formatter = new Formatter(streamWriter, StringTable.buhs(-1669522762), true);
			formatter.bwjc(node, StringTable.buhs(-1669522762));
			streamWriter.Flush();
			string text = Encoding.UTF8.GetString(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
			result = text;
		}
		return result;
	}

	internal static string FormatCellToString(CellFormat format)
	{
		string result;
		SheetExporter exporter = new SheetExporter();
		XmlNode node = exporter.CreateCellNode(format);
		using (MemoryStream memoryStream = new MemoryStream())
		{
			StreamWriter streamWriter = new StreamWriter(memoryStream, Encoding.UTF8);
			Formatter formatter = new Formatter(streamWriter, StringTable.buhs(-1669522762), true);
			formatter.bwjc(node, StringTable.buhs(-1669522762));
			streamWriter.Flush();
			string text = Encoding.UTF8.GetString(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
			result = text;
		}
		return result;
	}

	internal XmlNode CreateDefinitionNode(Cell cell)
	{
		// The name is always written, and the format node is added when akyx() holds. If akxi()
		// holds, the element is returned with no type or value.
		XmlElement element = new XmlElement();
		element.ahsk(StringTable.buhs(-1669527685), new XmlString(cell.akxs()));
		if (cell.akyx())
		{
			element.ahsk(StringTable.buhs(-1669523600), CreateCellNode(cell.akyv()));
		}
		if (cell.akxi())
		{
			return element;
		}
		if (cell.akxn())
		{
			element.ahsk(StringTable.buhs(-1669523588), new XmlString(cell.akzb()));
		}
		// Types not matched below keep this default tag and are written through akxw() as a
		// string. Number uses XmlNumber, Boolean uses XmlBool, and DateTime and Error also use
		// akxw() as a string.
		string text = StringTable.buhs(-1669524342);
		XmlNode value = null;
		switch (cell.akxr())
		{
		case CellValueType.Number:
			text = StringTable.buhs(-1669524318);
			value = new XmlNumber(cell.akyh());
			break;
		case CellValueType.DateTime:
			text = StringTable.buhs(-1669524301);
			value = new XmlString(cell.akxw());
			break;
		case CellValueType.Boolean:
			text = StringTable.buhs(-1669524327);
			value = new XmlBool(cell.akyj());
			break;
		case CellValueType.Error:
			text = StringTable.buhs(-1669524288);
			value = new XmlString(cell.akxw());
			break;
		default:
			value = new XmlString(cell.akxw());
			break;
		}
		element.ahsk(StringTable.buhs(-1669528419), new XmlString(text));
		element.ahsk(StringTable.buhs(-1669526872), value);
		return element;
	}

	internal XmlNode CreateCellNode(CellFormat format)
	{
		XmlElement element = new XmlElement();
		// The format's own name goes under one key. If it has none, a non-empty parent name goes
		// under a different key. If neither exists, no name is written.
		if (!string.IsNullOrEmpty(format.blkp()))
		{
			element.ahsk(StringTable.buhs(-1669527685), new XmlString(format.blkp()));
		}
		else
		{
			CellFormat parent = format.bllb();
			if (parent != null && !string.IsNullOrEmpty(parent.blkp()))
			{
				element.ahsk(StringTable.buhs(-1669524276), new XmlString(parent.blkp()));
			}
		}
		// Sub-nodes are appended in a fixed order, and a null result from any builder leaves its
		// key out.
		XmlNode value = null;
		value = CreateNumberFormatNode(format);
		if (value != null)
		{
			element.ahsk(StringTable.buhs(-1669524258), value);
		}
		value = CreateAlignmentNode(format);
		if (value != null)
		{
			element.ahsk(StringTable.buhs(-1669524237), value);
		}
		value = CreateFontNode(format);
		if (value != null)
		{
			element.ahsk(StringTable.buhs(-1669524477), value);
		}
		value = CreateBordersNode(format);
		if (value != null)
		{
			element.ahsk(StringTable.buhs(-1669524468), value);
		}
		value = CreateFillNode(format);
		if (value != null)
		{
			element.ahsk(StringTable.buhs(-1669524454), value);
		}
		value = CreateProtectionNode(format);
		if (value != null)
		{
			element.ahsk(StringTable.buhs(-1669524441), value);
		}
		return element;
	}

	private XmlNode CreateProtectionNode(CellFormat format)
	{
		// Returns null when the Protection flag is unset. The element is also null when blmd() is
		// false and bllu() is true, because it is created only when one of the two keys is
		// written.
		if (!format.blkk(FlagCode.Protection))
		{
			return null;
		}
		XmlElement element = null;
		if (format.blmd())
		{
			element = new XmlElement();
			element.ahsk(StringTable.buhs(-1669524426), XmlBool.cakf);
		}
		if (!format.bllu())
		{
			if (element == null)
			{
				element = new XmlElement();
			}
			element.ahsk(StringTable.buhs(-1669524411), XmlBool.cakg);
		}
		return element;
	}

	private string FormatColor(Color color)
	{
		// Prefixes the text from ColorFormatter.assy with a fixed string, so every color this
		// class writes has the same form.
		return StringTable.buhs(-1669524400) + ColorFormatter.assy(color);
	}

	private XmlNode CreateFillNode(CellFormat format)
	{
		// Returns null for an unset Fill flag or a zero bljs. A Solid pattern writes a fixed
		// pattern name and only blkx. Other patterns write the name from assx and both colors,
		// under two keys.
		if (!format.blkk(FlagCode.Fill) || format.bljs == 0)
		{
			return null;
		}
		XmlElement element = new XmlElement();
		if (format.blkr() == AlignmentMode.Solid)
		{
			element.ahsk(StringTable.buhs(-1669524390), new XmlString(StringTable.buhs(-1669524369)));
			element.ahsk(StringTable.buhs(-1669524357), new XmlString(FormatColor(format.blkx())));
		}
		else
		{
			element.ahsk(StringTable.buhs(-1669524390), new XmlString(ColorFormatter.assx(format.blkr())));
			element.ahsk(StringTable.buhs(-1669524079), new XmlString(FormatColor(format.blkx())));
			element.ahsk(StringTable.buhs(-1669524357), new XmlString(FormatColor(format.blkv())));
		}
		return element;
	}

	private XmlNode CreateBordersNode(CellFormat format)
	{
		if (!format.blkk(FlagCode.Borders))
		{
			return null;
		}
		// Both checks return null. When they pass, the array is still returned even if every line
		// is skipped, so it can be empty.
		if (!format.blkz())
		{
			return null;
		}
		string borderName;
		XmlArray array = new XmlArray();
		for (int i = 0; i < format.blkt().bjek.Length; i++)
		{
			BorderLine border = format.blkt().bjek[i];
			// Lines that are null or have vya() of 0 are skipped.
			if (border == null || border.vya() == 0)
			{
				continue;
			}
			borderName = null;
			switch (border.vxz())
			{
			case BorderSides.LeftBorder:
				borderName = StringTable.buhs(-1669524062);
				break;
			case BorderSides.TopBorder:
				borderName = StringTable.buhs(-1669524049);
				break;
			case BorderSides.RightBorder:
				borderName = StringTable.buhs(-1669524039);
				break;
			case BorderSides.BottomBorder:
				borderName = StringTable.buhs(-1669524027);
				break;
			case BorderSides.DiagonalDown:
				borderName = StringTable.buhs(-1669524016);
				break;
			case BorderSides.DiagonalUp:
				borderName = StringTable.buhs(-1669523995);
				break;
			}
			// A side outside the six listed leaves borderName null, and that line is dropped.
			if (borderName != null)
			{
				XmlNode node = CreateBorderNode(border, borderName);
				if (node != null)
				{
					array.bqgr(node);
				}
			}
		}
		return array;
	}

	private XmlNode CreateBorderNode(BorderLine border, string borderName)
	{
		XmlElement element = new XmlElement();
		element.ahsk(StringTable.buhs(-1669527685), new XmlString(borderName));
		element.ahsk(StringTable.buhs(-1669523600), new XmlString(ColorFormatter.assx(border.vya())));
		// The color key is written only when vxs.wzj() is false; the name and the assx text are
		// always present.
		if (!border.vxs.wzj())
		{
			element.ahsk(StringTable.buhs(-1669523980), new XmlString(FormatColor(border.vxw())));
		}
		return element;
	}

	private XmlNode CreateFontNode(CellFormat format)
	{
		if (!format.blkk(FlagCode.Font))
		{
			return null;
		}
		FontFormat font = format.bllm();
		XmlElement element = new XmlElement();
		// Each font attribute is written only when it is set, non-zero or non-null, so a default
		// font produces an element with no keys.
		if (!string.IsNullOrEmpty(font.bpec()))
		{
			element.ahsk(StringTable.buhs(-1669527685), new XmlString(font.bpec()));
		}
		if (font.bpdo())
		{
			element.ahsk(StringTable.buhs(-1669524224), XmlBool.cakf);
		}
		if (font.bpdn())
		{
			element.ahsk(StringTable.buhs(-1669524211), XmlBool.cakf);
		}
		if (font.bpea() != 0)
		{
			element.ahsk(StringTable.buhs(-1669524200), new XmlString(ColorFormatter.assy(font.bpea())));
		}
		if (font.bpds())
		{
			element.ahsk(StringTable.buhs(-1669524184), XmlBool.cakf);
		}
		if (font.bpdy())
		{
			element.ahsk(StringTable.buhs(-1669524168), XmlBool.cakf);
		}
		if (font.bpdw())
		{
			element.ahsk(StringTable.buhs(-1669524152), XmlBool.cakf);
		}
		// The guard tests bpdz() but the value written is bpef().
		if (font.bpdz() > 0)
		{
			element.ahsk(StringTable.buhs(-1669524134), new XmlNumber(font.bpef()));
		}
		dwx colorKind = font.bpdi().wzl();
		// The unsigned cast makes kinds 0 and 1 skip the color, while 2 or higher writes it.
		if ((uint)(int)colorKind > 1u)
		{
			element.ahsk(StringTable.buhs(-1669524357), new XmlString(FormatColor(font.bpej())));
		}
		if (font.bpda != 0)
		{
			element.ahsk(StringTable.buhs(-1669524121), new XmlNumber(font.bpeb()));
		}
		if (font.bpdh() != 0)
		{
			element.ahsk(StringTable.buhs(-1669524110), new XmlNumber(font.bpdh()));
		}
		if (font.bpdg() != null)
		{
			element.ahsk(StringTable.buhs(-1669518720), new XmlString(font.bpdg()));
		}
		return element;
	}

	private XmlNode CreateAlignmentNode(CellFormat format)
	{
		if (!format.blkk(FlagCode.Alignment))
		{
			return null;
		}
		XmlElement element = new XmlElement();
		// Horizontal alignment is written only when it is not General, and the blmg() flag is
		// checked only in that case. Vertical alignment is skipped for General or Bottom, or when
		// the VerticalAlignment flag is unset.
		if (format.bllo() != CellAlignment.General)
		{
			element.ahsk(StringTable.buhs(-1669518705), new XmlString(ColorFormatter.assx(format.bllo())));
			if (format.blmg())
			{
				element.ahsk(StringTable.buhs(-1669518690), XmlBool.cakf);
			}
		}
		if (format.bllp() != CellAlignment.General && format.bllp() != CellAlignment.Bottom && format.blkk(FlagCode.VerticalAlignment))
		{
			element.ahsk(StringTable.buhs(-1669518668), new XmlString(ColorFormatter.assx(format.bllp())));
		}
		// blkc and bllj are written only when positive, so zero or negative values are omitted.
		if (format.blkc > 0)
		{
			element.ahsk(StringTable.buhs(-1669518651), new XmlNumber(format.blkc));
		}
		if (format.bllq())
		{
			element.ahsk(StringTable.buhs(-1669518631), XmlBool.cakf);
		}
		if (format.bllj() > 0)
		{
			element.ahsk(StringTable.buhs(-1669518618), new XmlNumber(format.bllj()));
		}
		if (format.blmb())
		{
			element.ahsk(StringTable.buhs(-1669518603), XmlBool.cakf);
		}
		if (format.blmc() != 0)
		{
			element.ahsk(StringTable.buhs(-1669518841), new XmlString(ColorFormatter.assy(format.blmc())));
		}
		return element;
	}

	private XmlNode CreateNumberFormatNode(CellFormat format)
	{
		if (!format.blkk(FlagCode.NumberFormat))
		{
			return null;
		}
		// The element is created only when needed. It stays null when blls() is 0 and the format
		// text is empty or equals the fixed string from the table.
		XmlElement element = null;
		if (format.blls() != 0)
		{
			element = new XmlElement();
			element.ahsk(StringTable.buhs(-1669518824), new XmlNumber(format.blls()));
		}
		string text = format.blly();
		if (!string.IsNullOrEmpty(text) && text != StringTable.buhs(-1669518809))
		{
			if (element == null)
			{
				element = new XmlElement();
			}
			element.ahsk(StringTable.buhs(-1669518795), new XmlString(text));
		}
		return element;
	}
}
