/*
 * Converts a cell's formatted text to and from a small HTML-like markup. The render methods walk
 * runs and paragraph items, build an inline style string per run with BuildStyle and write the
 * run's slice of text through WriteText into a MarkupWriter over a MemoryStream, then decode the
 * bytes as UTF-8. The parse direction runs through ParseHtml. It scans characters, keeps a stack
 * of font states in the flags table (via PushState and PopState), applies tag attributes with
 * ApplyAttributes, and cuts the text into runs with AddRun each time the state changes.
 * SetDocumentHtml and SetSegmentsHtml each call ParseHtml with a fresh flags table and install the
 * resulting text and runs.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;

/// <summary>
/// Every member is static; state moves only through parameters, the MarkupWriter and the flags
/// hashtable shared between ParseHtml and its helpers.
/// </summary>
internal sealed class HtmlConverter
{
	/// <summary>
	/// Builds one style string from the font, the two alignments and an optional cell format,
	/// appending pooled fragments in a fixed order: the tio and tin flags, the tja/tis group, font
	/// text, size, color, horizontal alignment, vertical alignment and finally fill. A null format
	/// skips only the fill step, which is how WriteSegment uses it.
	/// </summary>
	private static string BuildStyle(CellFormat7 format, Alignment8 horizontal, Alignment8 vertical, FontSpec font)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (font.tio())
		{
			stringBuilder.Append(StringPool.Lookup(-187745982));
		}
		if (font.tin())
		{
			stringBuilder.Append(StringPool.Lookup(-187746011));
		}
		// The tja/tis group opens with one shared fragment. When tja is nonzero its fragment
		// follows and ends either with the tis fragment or a bare ';'. When only tis holds, the
		// tis fragment follows directly. When neither holds, nothing from this group is written.
		if ((int)font.tja() != 0 || font.tis())
		{
			stringBuilder.Append(StringPool.Lookup(-187745985));
			if ((int)font.tja() != 0)
			{
				stringBuilder.Append(StringPool.Lookup(-187746028));
				if (font.tis())
				{
					stringBuilder.Append(StringPool.Lookup(-187745817));
				}
				else
				{
					stringBuilder.Append(';');
				}
			}
			else if (font.tis())
			{
				stringBuilder.Append(StringPool.Lookup(-187745817));
			}
		}
		stringBuilder.Append(StringPool.Lookup(-187745806) + font.GetText() + StringPool.Lookup(-187745842));
		// The size goes through FormatDoubleDigits with 2 as its second argument; the same pooled
		// closing fragment used after the font text is not reused here.
		stringBuilder.Append(StringPool.Lookup(-187745834) + StringConverter.FormatDoubleDigits(font.tjf(), 2) + StringPool.Lookup(-187745888));
		Color color = font.tjj();
		// Each of the three channels is formatted separately with the same pooled format string,
		// so alpha is never written.
		stringBuilder.Append(string.Concat(StringPool.Lookup(-187745878), color.R.ToString(StringPool.Lookup(-187745861)), color.G.ToString(StringPool.Lookup(-187745861)), color.B.ToString(StringPool.Lookup(-187745861)), StringPool.Lookup(-187745842)));
		string text = null;
		// Only Left, Right and Center produce a horizontal fragment; any other value leaves text
		// null and the property is omitted entirely.
		if (horizontal == Alignment8.Left)
		{
			text = StringPool.Lookup(-187745907);
		}
		else
		{
			switch (horizontal)
			{
			case Alignment8.Right:
				text = StringPool.Lookup(-187745903);
				break;
			case Alignment8.Center:
				text = StringPool.Lookup(-187746204);
				break;
			}
		}
		if (text != null)
		{
			stringBuilder.Append(StringPool.Lookup(-187746198));
			stringBuilder.Append(text);
		}
		string text2 = null;
		// Likewise only Top, Center and Bottom produce a vertical fragment.
		switch (vertical)
		{
		case Alignment8.Top:
			text2 = StringPool.Lookup(-187746233);
			break;
		case Alignment8.Center:
			text2 = StringPool.Lookup(-187746232);
			break;
		case Alignment8.Bottom:
			text2 = StringPool.Lookup(-187746210);
			break;
		}
		if (text2 != null)
		{
			stringBuilder.Append(StringPool.Lookup(-187746260));
			stringBuilder.Append(text2);
		}
		// Fill is emitted only when a format exists, its bmjs value is (BorderStyle4)1 and
		// bmip.anij() is false; SetDocumentHtml sets exactly that bmjs value when HTML carried a
		// background color.
		if (format != null && format.bmjs() == (BorderStyle4)1 && !format.bmip.anij())
		{
			Color fillColor = format.bmka();
			stringBuilder.Append(string.Concat(StringPool.Lookup(-187746299), fillColor.R.ToString(StringPool.Lookup(-187745861)), fillColor.G.ToString(StringPool.Lookup(-187745861)), fillColor.B.ToString(StringPool.Lookup(-187745861)), StringPool.Lookup(-187745842)));
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Writes text[start..end] with both ends inclusive, so callers pass start plus length minus
	/// one and an empty run, with end below start, writes nothing. Printable characters and lone
	/// inner spaces collect in a buffer. Carriage returns are dropped. A newline flushes the buffer
	/// and writes one pooled fragment.
	/// </summary>
	private static void WriteText(MarkupWriter writer, string text, int start, int end)
	{
		char[] array = text.ToCharArray();
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = start; i <= end; i++)
		{
			if (array[i] == '\r')
			{
				continue;
			}
			if (array[i] == '\n')
			{
				writer.thh(stringBuilder.ToString());
				writer.thl(StringPool.Lookup(-187746273));
				stringBuilder.Remove(0, stringBuilder.Length);
				continue;
			}
			if (array[i] != ' ')
			{
				stringBuilder.Append(array[i]);
				continue;
			}
			// num ends on the first non-space after this one, so num - i is the length of the
			// space run.
			int num = i + 1;
			while (num <= end && array[num] == ' ')
			{
				num++;
			}
			// A space at the very start, or a run of two or more spaces, is written as one
			// fragment per space. For "a   b" from 0: "a" is flushed, the space at 1 gets the
			// non-leading fragment, and spaces 2 and 3 get the other one.
			if (start == i || num - i > 1)
			{
				writer.thh(stringBuilder.ToString());
				stringBuilder.Remove(0, stringBuilder.Length);
				if (start == i)
				{
					writer.thl(StringPool.Lookup(-187746080));
				}
				else
				{
					writer.thl(StringPool.Lookup(-187746057));
				}
				i++;
				while (i < num)
				{
					writer.thl(StringPool.Lookup(-187746080));
					i++;
				}
				// Setting i to num - 1 lets the for loop's increment land on the first non-space
				// character.
				i = num - 1;
			}
			else
			{
				stringBuilder.Append(' ');
			}
		}
		// Flushes whatever text followed the last newline or space run.
		if (stringBuilder.Length != 0)
		{
			writer.thh(stringBuilder.ToString());
		}
	}

	/// <summary>
	/// Renders one cell as markup. A string cell yields one styled element per run from tri(true),
	/// sliced out of the section text. Any other cell yields its raw text styled by the cell's own
	/// font. wholeDocument wraps everything in an outer element and switches the tag used for
	/// per-run elements.
	/// </summary>
	internal static string RenderDocumentHtml(CellEditor cell, bool wholeDocument)
	{
		CellFormat7 format = cell.GetCellStyle();
		MemoryStream memoryStream = new MemoryStream();
		MarkupWriter writer = new MarkupWriter(memoryStream, Encoding.UTF8);
		if (wholeDocument)
		{
			writer.thj(StringPool.Lookup(-187746049));
		}
		if (cell.IsStringCell())
		{
			// The slice uses GetRow as start offset and GetColumn as length, the same order in
			// which AddRun constructs LayoutCell(start, length).
			LayoutCell[] runs = cell.tri(true);
			string sourceText = ((RelocatableSection)cell.Cell.aktt).bjzw;
			for (int i = 0; i < runs.Length; i++)
			{
				LayoutCell run = runs[i];
				if (wholeDocument)
				{
					writer.thj(StringPool.Lookup(-187746102));
				}
				else
				{
					writer.thj(StringPool.Lookup(-187746111));
				}
				string text = BuildStyle(format, format.bmkr(), format.bmks(), run.GetFormatter());
				writer.thh(StringPool.Lookup(-187746081), text);
				// The tiw and tiy elements are opened in that order inside the run element and
				// closed by the identical thh() calls below, so each run's nesting depth is
				// restored before the next run.
				if (run.GetFormatter().tiw())
				{
					writer.thj(StringPool.Lookup(-187746141));
				}
				if (run.GetFormatter().tiy())
				{
					writer.thj(StringPool.Lookup(-187746123));
				}
				WriteText(writer, sourceText, run.GetRow(), run.GetRow() + run.GetColumn() - 1);
				if (run.GetFormatter().tiw())
				{
					writer.thh();
				}
				if (run.GetFormatter().tiy())
				{
					writer.thh();
				}
				writer.thh();
			}
		}
		else
		{
			// With wholeDocument and a non-string cell, no inner element is opened, so the style
			// attribute call follows the outer element's opening call directly.
			if (!wholeDocument)
			{
				writer.thj(StringPool.Lookup(-187746111));
			}
			string text2 = BuildStyle(format, format.bmkr(), format.bmks(), format.bmkp());
			writer.thh(StringPool.Lookup(-187746081), text2);
			if (format.bmkp().tiw())
			{
				writer.thj(StringPool.Lookup(-187746141));
			}
			if (format.bmkp().tiy())
			{
				writer.thj(StringPool.Lookup(-187746123));
			}
			string text3 = cell.GetRawText();
			// The raw text is written whole; an empty string gives end -1 and WriteText writes
			// nothing.
			WriteText(writer, text3, 0, text3.Length - 1);
			if (format.bmkp().tiw())
			{
				writer.thh();
			}
			if (format.bmkp().tiy())
			{
				writer.thh();
			}
			if (!wholeDocument)
			{
				writer.thg();
			}
		}
		if (wholeDocument)
		{
			writer.thg();
		}
		// The writer is finished and flushed before the stream is read. MemoryStream.ToArray still
		// works after Close.
		writer.thk();
		writer.thl();
		memoryStream.Close();
		byte[] array2 = memoryStream.ToArray();
		// The first three bytes are skipped, the length of the UTF-8 byte-order mark that
		// Encoding.UTF8 declares as its preamble; output shorter than three bytes would make the
		// count negative.
		return Encoding.UTF8.GetString(array2, 3, array2.Length - 3);
	}

	/// <summary>
	/// Writes the label text that aorr.bwvh returns for the paragraph's zero-based index. When aorr
	/// is null or returns null, nothing is written.
	/// </summary>
	private static void WriteParagraphLabel(int index, ShapeNode2 paragraph, MarkupWriter writer)
	{
		string text = paragraph.aorr?.bwvh(index);
		if (text != null)
		{
			writer.thh(text);
		}
	}

	/// <summary>
	/// Writes one run as its own element. Passing a null format to BuildStyle means fill color is
	/// never part of a segment's style.
	/// </summary>
	private static void WriteSegment(string text, Alignment8 horizontal, Alignment8 vertical, LayoutCell segment, MarkupWriter writer)
	{
		writer.thj(StringPool.Lookup(-187746111));
		string style = BuildStyle(null, horizontal, vertical, segment.GetFormatter());
		writer.thh(StringPool.Lookup(-187746081), style);
		WriteText(writer, text, segment.GetRow(), segment.GetRow() + segment.GetColumn() - 1);
		writer.thh();
	}

	/// <summary>
	/// Renders a StyledText item by item using the list-wide horizontal alignment and ExtraState's
	/// vertical alignment. An item of kind 1 is a paragraph; num counts paragraphs from zero for
	/// WriteParagraphLabel. Items before the first paragraph are written as plain segments.
	/// </summary>
	internal static string RenderParagraphs(StyledText styledText)
	{
		Alignment8 horizontal = styledText.bicx();
		MemoryStream memoryStream = new MemoryStream();
		MarkupWriter writer = new MarkupWriter(memoryStream, Encoding.UTF8);
		int num = -1;
		string text = styledText.bico();
		for (int i = 0; i < styledText.Count; i++)
		{
			LayoutCell item = styledText[i];
			if (item.GetKind() == (ItemKind)1)
			{
				num++;
				ShapeNode2 paragraph = (ShapeNode2)item;
				bool flag = true;
				// A paragraph item with nonzero length writes its own slice raw, bypassing
				// WriteText, and suppresses its label.
				if (item.GetColumn() > 0)
				{
					flag = false;
					writer.thh(text.Substring(item.GetRow(), item.GetColumn()));
				}
				// Consumes the paragraph's following runs here and leaves i on the last one, so
				// the outer loop resumes at the next paragraph. For [P, r1, r2, P, r3]: the label,
				// r1 and r2 are written, then i is 2, the outer loop reaches the second P at 3,
				// and r3 follows it.
				for (int j = i + 1; j < styledText.Count; j++)
				{
					LayoutCell item2 = styledText[j];
					if (item2.GetKind() == (ItemKind)1)
					{
						i = j - 1;
						break;
					}
					if (flag)
					{
						WriteParagraphLabel(num, paragraph, writer);
						flag = false;
					}
					WriteSegment(text, horizontal, styledText.ExtraState.axrv(), item2, writer);
					i = j;
				}
			}
			else
			{
				WriteSegment(text, horizontal, styledText.ExtraState.axrv(), item, writer);
			}
		}
		writer.thk();
		writer.thl();
		memoryStream.Close();
		byte[] array = memoryStream.ToArray();
		return Encoding.UTF8.GetString(array, 3, array.Length - 3);
	}

	/// <summary>
	/// Renders runs from bibz(false, false), merging each stretch of consecutive runs whose
	/// formatting MatchesFormat the first of the stretch into one segment. The result of bicx() is
	/// discarded here; each segment takes its alignments from its own first run.
	/// </summary>
	internal static string RenderMergedSegments(StyledText styledText)
	{
		styledText.bicx();
		MemoryStream memoryStream = new MemoryStream();
		MarkupWriter writer = new MarkupWriter(memoryStream, Encoding.UTF8);
		ArrayList arrayList = styledText.bibz(false, false);
		string text = styledText.bico();
		for (int i = 0; i < arrayList.Count; i++)
		{
			LayoutCell first = (LayoutCell)arrayList[i];
			for (int j = i + 1; j < arrayList.Count; j++)
			{
				// Because i advances with j, i + 1 always equals j here, so the read stays inside
				// the list.
				LayoutCell next = (LayoutCell)arrayList[i + 1];
				if (!first.MatchesFormat(next))
				{
					break;
				}
				i++;
			}
			LayoutCell last = (LayoutCell)arrayList[i];
			if (first != last)
			{
				// The merged run spans from the first run's start to the last run's end: first at
				// 0 with length 3 and last at 5 with length 2 give length 5 + 2 - 0 = 7, which
				// includes any gap between them.
				LayoutCell merged = new LayoutCell(first.GetRow(), last.GetRow() + last.GetColumn() - first.GetRow(), first.context);
				merged.CopyFormatFrom(first);
				first = merged;
			}
			WriteSegment(text, first.GetHorizontalAlign(), first.GetVerticalAlign(), first, writer);
		}
		writer.thk();
		writer.thl();
		memoryStream.Close();
		byte[] array = memoryStream.ToArray();
		return Encoding.UTF8.GetString(array, 3, array.Length - 3);
	}

	/// <summary>
	/// Turns a CSS-style color value into a Color. When a pooled marker occurs, ten characters are
	/// removed from its position first. Then three pooled prefixes are tried in order; anything
	/// else goes to ColorParser3.bync.
	/// </summary>
	private static Color ParseCssColor(string value)
	{
		int num = value.IndexOf(StringPool.Lookup(-187746113));
		if (num > -1)
		{
			value = value.Remove(num, 10).Trim();
		}
		if (value.ToUpper().StartsWith(StringPool.Lookup(-187746162)))
		{
			// The first form assumes a four-character prefix and one closing character and reads
			// three comma-separated integers.
			string[] array = value.Substring(4, value.Length - 5).Split(',');
			return Color.FromArgb(int.Parse(array[0].Trim()), int.Parse(array[1].Trim()), int.Parse(array[2].Trim()));
		}
		if (value.StartsWith(StringPool.Lookup(-187746157)))
		{
			// The second form assumes a five-character prefix. Its fourth component is an alpha
			// that blends each channel over white: alpha 0.5 with channel 0 gives (int)(0 + 127.5)
			// = 127.
			string text = value.Substring(5, value.Length - 6);
			if (text.StartsWith(StringPool.Lookup(-187745433)))
			{
				return Color.FromArgb(0, 0, 0);
			}
			string[] array2 = text.Trim().Split(',');
			double num2 = ColorCodec.agro(array2[3].Trim());
			int num3 = (int)(num2 * ColorCodec.agrv(array2[0].Trim()) + 255.0 * (1.0 - num2));
			int num4 = (int)(num2 * ColorCodec.agrv(array2[1].Trim()) + 255.0 * (1.0 - num2));
			int num5 = (int)(num2 * ColorCodec.agrv(array2[2].Trim()) + 255.0 * (1.0 - num2));
			return Color.FromArgb(num3, num4, num5);
		}
		if (value.StartsWith(StringPool.Lookup(-187745433)))
		{
			return Color.FromArgb(0, 0, 0);
		}
		return ColorParser3.bync(value);
	}

	/// <summary>
	/// Applies tag attributes to a font state. A style attribute is split into ';' declarations of
	/// "name: value", names upper-cased and matched against pooled names, and the method returns
	/// without looking at any other attribute. Only when there is no style attribute are a size, a
	/// color and a face attribute read individually.
	/// </summary>
	internal static void ApplyAttributes(Workbook3 workbook, FontSpec font, Hashtable attributes, Hashtable flags)
	{
		string style = (string)attributes[StringPool.Lookup(-187745432)];
		if (style != null)
		{
			// The replacement runs before splitting, and its replacement text is the same
			// delimiter the family branch strips below.
			style = style.Replace(StringPool.Lookup(-187745412), StringPool.Lookup(-187751795));
			foreach (string declaration in style.Split(';'))
			{
				string[] parts = declaration.Split(':');
				for (int j = 0; j < parts.Length; j++)
				{
					parts[j] = parts[j].Trim();
				}
				string name = parts[0].ToUpper();
				if (name == StringPool.Lookup(-187745443))
				{
					// Only the first comma-separated family is kept, with one layer of matching
					// delimiters removed from both ends.
					string family = parts[1];
					int comma = family.IndexOf(',');
					if (comma != -1)
					{
						family = family.Substring(0, comma);
					}
					if (family.StartsWith(StringPool.Lookup(-187750150)) && family.EndsWith(StringPool.Lookup(-187750150)))
					{
						family = family.Substring(1, family.Length - 2);
					}
					if (family.StartsWith(StringPool.Lookup(-187751795)) && family.EndsWith(StringPool.Lookup(-187751795)))
					{
						family = family.Substring(1, family.Length - 2);
					}
					font.SetCaptionWithStyle(family, false, (LinkTarget)0);
				}
				else if (name == StringPool.Lookup(-187745469))
				{
					font.tip(StringHelpers.EqualsIgnoreCase(parts[1], StringPool.Lookup(-187745328)));
				}
				else if (name == StringPool.Lookup(-187745489))
				{
					font.tig(StringHelpers.EqualsIgnoreCase(parts[1], StringPool.Lookup(-187745371)));
				}
				else if (name == StringPool.Lookup(-187745474))
				{
					// Alignment lives on a CellFormat7 hung on font.thv and is created on first
					// use. AddRun later reads it to emit a paragraph item; unrecognized values
					// leave the alignment unchanged.
					CellFormat7 format = font.thv as CellFormat7;
					if (format == null)
					{
						format = new CellFormat7(workbook);
						font.thv = format;
					}
					string align = parts[1].ToUpper();
					if (align == StringPool.Lookup(-187745387))
					{
						format.bmjm(Alignment8.Left);
					}
					else if (align == StringPool.Lookup(-187745378))
					{
						format.bmjm(Alignment8.Center);
					}
					else if (align == StringPool.Lookup(-187745683))
					{
						format.bmjm(Alignment8.Right);
					}
				}
				else if (name == StringPool.Lookup(-187745527))
				{
					// The value is split on spaces, so several keywords in one declaration are
					// each applied.
					foreach (string token in parts[1].ToUpper().Split(' '))
					{
						string decoration = token.Trim();
						if (decoration == StringPool.Lookup(-187745368))
						{
							font.tig((TextAlignment)1);
						}
						else if (decoration == StringPool.Lookup(-187745352))
						{
							font.tit(true);
						}
					}
				}
				else if (name == StringPool.Lookup(-187745301))
				{
					// This color is not applied to the font. It is stored in flags, where
					// SetDocumentHtml reads it to fill the cell; a value equal to the pooled
					// exclusion is ignored.
					if (parts[1] != StringPool.Lookup(-187745679))
					{
						flags[StringPool.Lookup(-187745301)] = ParseCssColor(parts[1]);
					}
				}
				else if (name == StringPool.Lookup(-187745305))
				{
					if (parts[1] != StringPool.Lookup(-187745679))
					{
						font.tig(ParseCssColor(parts[1]));
					}
				}
				else if (name == StringPool.Lookup(-187745344))
				{
					// Named sizes map to fixed values, three names leave the size unchanged, and
					// anything else is split into a number and a unit at the first character that
					// is not a digit, '.', ',', '+' or '-'.
					string size = parts[1].ToUpper();
					if (size == StringPool.Lookup(-187745721))
					{
						font.tit(8);
					}
					else if (size == StringPool.Lookup(-187745707))
					{
						font.tip(7.5);
					}
					else if (size == StringPool.Lookup(-187745701))
					{
						font.tit(24);
					}
					else if (size == StringPool.Lookup(-187745779))
					{
						font.tit(10);
					}
					else if (size == StringPool.Lookup(-187745774))
					{
						font.tit(36);
					}
					else if (size == StringPool.Lookup(-187745565))
					{
						font.tit(12);
					}
					else if (size == StringPool.Lookup(-187745545))
					{
						font.tit(18);
					}
					else if (size == StringPool.Lookup(-187745585))
					{
						font.tit(14);
					}
					else if (size != StringPool.Lookup(-187745751) && size != StringPool.Lookup(-187745729) && size != StringPool.Lookup(-187745541))
					{
						int index = -1;
						char[] chars = size.ToCharArray();
						for (int k = 0; k < chars.Length; k++)
						{
							if (!char.IsDigit(chars[k]) && chars[k] != '.' && chars[k] != ',' && chars[k] != '+' && chars[k] != '-')
							{
								index = k;
								break;
							}
						}
						string unit;
						double value;
						if (index == -1)
						{
							// With no unit the whole value goes through FontApplier.bqtr and is
							// treated as the pooled unit that passes through unchanged.
							value = FontApplier.bqtr(parts[1], 0);
							unit = StringPool.Lookup(-187745627);
						}
						else
						{
							// A value starting with the pooled prefix is skipped, and continue
							// moves on to the next declaration.
							if (parts[1].StartsWith(StringPool.Lookup(-187745620)))
							{
								continue;
							}
							value = StringConverter.ParseDouble(parts[1].Substring(0, index).Trim());
							unit = parts[1].Substring(index).Trim();
						}
						double points;
						string unitName = unit.ToUpper();
						// Unit conversion: one unit scales by 72 / UnitConverter3.msv(), one by
						// 72, one by 72 / 2.54 (2.54 gives 72), one by 12 (1.5 gives 18); unknown
						// units keep the raw number.
						if (unitName == StringPool.Lookup(-187745582))
						{
							points = value * 72.0 / UnitConverter3.msv();
						}
						else if (unitName == StringPool.Lookup(-187745627))
						{
							points = value;
						}
						else if (unitName == StringPool.Lookup(-187745610))
						{
							points = value * 72.0;
						}
						else if (unitName == StringPool.Lookup(-187745607))
						{
							points = value * 72.0 / 2.54;
						}
						else if (unitName == StringPool.Lookup(-187745664))
						{
							points = value * 12.0;
						}
						else
						{
							points = value;
						}
						font.tip(points);
					}
				}
			}
			return;
		}
		// Fallback path: keys are upper-cased before comparison, a face value keeps only its first
		// comma-separated, trimmed entry, and values are cast to string.
		foreach (string key in attributes.Keys)
		{
			object value = attributes[key];
			string name = key.ToUpper();
			if (name == StringPool.Lookup(-187745653))
			{
				font.tip(FontApplier.bqtr((string)value, 0));
			}
			else if (name == StringPool.Lookup(-187745305))
			{
				font.tig(ColorParser3.bync((string)value));
			}
			else if (name == StringPool.Lookup(-187745636))
			{
				string face = (string)value;
				int comma = face.IndexOf(',');
				if (comma == -1)
				{
					font.SetCaptionWithStyle(face, false, (LinkTarget)0);
				}
				else
				{
					font.SetCaptionWithStyle(face.Substring(0, comma).Trim(), false, (LinkTarget)0);
				}
			}
		}
	}

	/// <summary>
	/// Turns one collected token into an attribute and clears the token. An empty token is ignored.
	/// A token containing '=' maps its upper-cased first piece to the second; a token without '='
	/// maps its upper-cased text to boolean true.
	/// </summary>
	internal static void ParseAttribute(StringBuilder token, Hashtable attributes)
	{
		string text = token.ToString();
		if (!(text == string.Empty))
		{
			token.Remove(0, token.Length);
			if (text.IndexOf('=') != -1)
			{
				string[] array = text.Split('=');
				for (int i = 0; i < array.Length; i++)
				{
					array[i] = array[i].Trim();
					if (array[i][0] == '\'')
					{
						array[i] = array[i].Substring(1, array.Length - 2);
					}
					if (array[i][0] == '"')
					{
						array[i] = array[i].Substring(1, array.Length - 2);
					}
				}
				attributes[array[0].ToUpper()] = array[1];
			}
			else
			{
				attributes[text.ToUpper()] = true;
			}
		}
	}

	/// <summary>
	/// Saves the current font on the stack kept in flags and returns a new state to edit. Without
	/// cellData it is a FontSpec copied from font through ChartFactory.vah; with cellData it is a
	/// FormattedItem copied the same way, also taking type code and format id when font is a
	/// container. A null font yields an uncopied fresh state.
	/// </summary>
	internal static FontSpec PushState(Workbook3 workbook, FontSpec font, Hashtable flags, CellData cellData)
	{
		((ArrayList)flags[StringPool.Lookup(-187744927)]).Add(font);
		FontSpec result = null;
		if (cellData == null)
		{
			result = new FontSpec(workbook, null, false);
			if (font != null)
			{
				ChartFactory.vah(font, result);
			}
		}
		else
		{
			FormattedItem item = new FormattedItem(workbook, cellData);
			if (font != null)
			{
				ChartFactory.vah(font, item);
			}
			if (font != null && font.IsContainer())
			{
				item.SetTypeCode(((FormattedItem)font).GetTypeCode());
				item.SetFormatId(((FormattedItem)font).GetFormatId());
			}
			result = item;
		}
		return result;
	}

	/// <summary>
	/// Returns the state saved by the latest PushState, or the fallback font when the stack is
	/// empty; callers pass the base font, so unmatched closing tags fall back to it.
	/// </summary>
	internal static FontSpec PopState(Workbook3 workbook, FontSpec font, Hashtable flags)
	{
		ArrayList arrayList = (ArrayList)flags[StringPool.Lookup(-187744927)];
		if (arrayList.Count == 0)
		{
			return font;
		}
		FontSpec result = (FontSpec)arrayList[arrayList.Count - 1];
		arrayList.RemoveAt(arrayList.Count - 1);
		return result;
	}

	/// <summary>
	/// Parses markup into plain text plus a run list appended to runs, returning the text or null
	/// when HasBalancedTags rejects the input. Before every font change AddRun closes the text
	/// gathered since runStart under the old font, so each run carries the state that was current
	/// while its characters were appended.
	/// </summary>
	internal static string ParseHtml(CellData cellData, Workbook3 workbook, FontSpec baseFont, char[] html, ArrayList runs, Hashtable flags)
	{
		if (!HasBalancedTags(html))
		{
			return null;
		}
		StringBuilder text = new StringBuilder();
		ArrayList fontStack = new ArrayList();
		// flags.Add throws when the key is already present, so a flags table serves one parse
		// only.
		flags.Add(StringPool.Lookup(-187744927), fontStack);
		// The first push puts baseFont at the bottom of the stack and hands back a copy, so the
		// first formatting tags edit the copy.
		FontSpec font = PushState(workbook, baseFont, flags, cellData);
		int runStart = 0;
		bool preformatted = false;
		bool inBlock = false;
		// hasContent records whether text arrived since the last opening tag; collapsed whitespace
		// only becomes a space when it is set.
		bool hasContent = false;
		// listTags and listCounters act as parallel stacks for nested lists; a list without a
		// start attribute gets its counter only at its first item.
		ArrayList listTags = new ArrayList();
		ArrayList listCounters = new ArrayList();
		for (int i = 0; i < html.Length; i++)
		{
			if (html[i] == '<' && i + 1 < html.Length)
			{
				// A '<' followed by a space is literal text.
				if (html[i + 1] == ' ')
				{
					text.Append(html[i]);
					hasContent = true;
				}
				else if (html[i + 1] == '!' && html[i + 2] == '-' && html[i + 3] == '-')
				{
					i += 4;
					for (; i < html.Length; i++)
					{
						if (html[i] == '-' && html[i + 1] == '-' && html[i + 2] == '>')
						{
							i += 2;
							break;
						}
					}
				}
				else if (html[i + 1] == '?')
				{
					i += 2;
					for (; i < html.Length; i++)
					{
						if (html[i] == '/' && html[i + 1] == '>')
						{
							i++;
							break;
						}
					}
				}
				else
				{
					// Reads the tag name up to the first space, then attributes, until '>'. Quoted
					// values may contain spaces; an unquoted value ends at a space or before '>'.
					bool isEndTag = html[i + 1] == '/';
					if (isEndTag)
					{
						i++;
					}
					StringBuilder token = new StringBuilder();
					Hashtable attributes = new Hashtable();
					string tagName = null;
					i++;
					for (; i < html.Length; i++)
					{
						if (html[i] == '>')
						{
							break;
						}
						if (html[i] == '=')
						{
							string key = token.ToString().Trim().ToUpper();
							token.Remove(0, token.Length);
							i++;
							for (; i < html.Length; i++)
							{
								if (html[i] == '>')
								{
									// Stepping back keeps the '>' for the enclosing loop, which
									// then ends the tag.
									i--;
									break;
								}
								if (html[i] == ' ')
								{
									break;
								}
								if (html[i] == '\'')
								{
									i++;
									for (; i < html.Length; i++)
									{
										if (html[i] == '\'')
										{
											break;
										}
										token.Append(html[i]);
									}
								}
								else if (html[i] == '"')
								{
									i++;
									for (; i < html.Length; i++)
									{
										if (html[i] == '"')
										{
											break;
										}
										token.Append(html[i]);
									}
								}
								else
								{
									token.Append(html[i]);
								}
							}
							// A repeated attribute key keeps its last value.
							if (attributes.ContainsKey(key))
							{
								attributes[key] = token.ToString().Trim();
							}
							else
							{
								attributes.Add(key, token.ToString().Trim());
							}
							token.Remove(0, token.Length);
						}
						else if (html[i] == ' ')
						{
							if (token.Length > 0)
							{
								if (tagName == null)
								{
									tagName = token.ToString().Trim().ToUpper();
									token.Remove(0, token.Length);
								}
								else
								{
									ParseAttribute(token, attributes);
								}
							}
						}
						else
						{
							token.Append(html[i]);
						}
					}
					if (token.Length > 0)
					{
						if (tagName == null)
						{
							tagName = token.ToString().Trim().ToUpper();
							token.Remove(0, token.Length);
						}
						else
						{
							ParseAttribute(token, attributes);
						}
					}
					// Consecutive end tags are gathered into one group so a single AddRun covers
					// them. For "</b></i>x" the group is [B, I] and i is left on the '>' before
					// 'x'; names read here are upper-cased but not trimmed.
					if (isEndTag)
					{
						ArrayList closingTags = new ArrayList();
						closingTags.Add(tagName);
						i++;
						for (; i < html.Length; i++)
						{
							if (html[i] == '<' && html[i + 1] == '/')
							{
								i += 2;
								for (; i < html.Length; i++)
								{
									if (html[i] == '>')
									{
										break;
									}
									token.Append(html[i]);
								}
								closingTags.Add(token.ToString().ToUpper());
								token.Remove(0, token.Length);
							}
							else
							{
								i--;
								break;
							}
						}
						AddRun(ref runStart, text.Length, workbook, runs, font, text);
						for (int j = 0; j < closingTags.Count; j++)
						{
							string closing = (string)closingTags[j];
							if (closing == null)
							{
								continue;
							}
							// Closing a list pops its tag and trims counters back to the list
							// depth, dropping the closed list's counter.
							if (closing == StringPool.Lookup(-187744907) || closing == StringPool.Lookup(-187744900))
							{
								if (listTags.Count > 0)
								{
									listTags.RemoveAt(listTags.Count - 1);
								}
								if (listCounters.Count > listTags.Count)
								{
									listCounters.RemoveRange(listTags.Count, listCounters.Count - listTags.Count);
								}
							}
							else if (closing == StringPool.Lookup(-187744946) || closing == StringPool.Lookup(-187745009) || closing == StringPool.Lookup(-187745008) || closing == StringPool.Lookup(-187744795))
							{
								font = PopState(workbook, baseFont, flags);
							}
							else if (closing == StringPool.Lookup(-187744943) || closing == StringPool.Lookup(-187744936) || closing == StringPool.Lookup(-187744989) || closing == StringPool.Lookup(-187744982) || closing == StringPool.Lookup(-187744963) || closing == StringPool.Lookup(-187745020))
							{
								font = PopState(workbook, baseFont, flags);
								if (text.Length > 0 && text[text.Length - 1] != '\n' && i != html.Length - 1)
								{
									text.Append('\n');
								}
							}
							else if (closing == "B")
							{
								font.tip(false);
							}
							else if (closing == "I" || closing == StringPool.Lookup(-187745664))
							{
								font.tig(false);
							}
							else if (closing == "U")
							{
								font.tig((TextAlignment)0);
							}
							else if (closing == "S" || closing == StringPool.Lookup(-187744792))
							{
								font.tit(false);
							}
							else if (closing == StringPool.Lookup(-187744769))
							{
								font.tix(false);
							}
							else if (closing == StringPool.Lookup(-187744831))
							{
								font.tiz(false);
							}
							else if (closing == "P")
							{
								// Only the last tag of a group, and only when the text does not
								// already end in a newline, lets SkipToNextContent decide whether
								// to add one.
								if ((text.Length == 0 || text[text.Length - 1] != '\n') && j == closingTags.Count - 1)
								{
									i = SkipToNextContent(html, i, text);
								}
							}
							else if (closing == StringPool.Lookup(-187744803) || closing == StringPool.Lookup(-187744821))
							{
								if (text.Length > 0 && text[text.Length - 1] != '\n' && i != html.Length - 1)
								{
									text.Append('\n');
								}
								inBlock = false;
								preformatted = false;
							}
						}
					}
					else if (tagName != null && !(tagName == string.Empty))
					{
						// Self-closing tags (by pooled suffix) are skipped without a run flush;
						// one of them adds a newline that joins the current run.
						if (tagName.EndsWith(StringPool.Lookup(-187744852)))
						{
							if (tagName.StartsWith(StringPool.Lookup(-187744844)))
							{
								text.Append('\n');
							}
							continue;
						}
						hasContent = false;
						if (tagName == StringPool.Lookup(-187744943) || tagName == StringPool.Lookup(-187744936) || tagName == StringPool.Lookup(-187744989) || tagName == StringPool.Lookup(-187744982) || tagName == StringPool.Lookup(-187744963) || tagName == StringPool.Lookup(-187745020))
						{
							if (text.Length > 0 && text[text.Length - 1] != '\n')
							{
								text.Append('\n');
							}
						}
						else if (tagName == StringPool.Lookup(-187744900) || tagName == StringPool.Lookup(-187744907))
						{
							// A numeric start attribute is stored minus one so the first item's
							// increment shows it: start 5 is stored as 4 and the first item shows
							// 5.
							listTags.Add(tagName);
							string start = (string)attributes[StringPool.Lookup(-187745166)];
							if (start != null && NumericText.IsLocalizedNumber(start))
							{
								int number = StringConverter.ParseInt(start);
								listCounters.Add(number - 1);
							}
						}
						else if (tagName == StringPool.Lookup(-187744953))
						{
							// The flag marks the text as multi-line; SetDocumentHtml turns it into
							// bmkn(true) on the cell style.
							flags[StringPool.Lookup(-187744869)] = StringPool.Lookup(-187744869);
							int counter = 1;
							// The first item of a list without a start pushes counter 1, and later
							// items increment the top. Outside any list both stacks are empty, so
							// the counter stays 1 and no marker is written.
							if (listTags.Count > listCounters.Count)
							{
								listCounters.Add(counter);
							}
							else if (listCounters.Count > 0)
							{
								counter = (int)listCounters[listCounters.Count - 1];
								counter++;
								listCounters[listCounters.Count - 1] = counter;
							}
							if (text.Length > 0)
							{
								text.Append('\n');
							}
							// One pooled indent per counter level, so nesting depth shows as
							// indentation before the number or bullet.
							for (int k = 0; k < listCounters.Count; k++)
							{
								text.Append(StringPool.Lookup(-187745175));
							}
							if (listTags.Count > 0)
							{
								string listTag = (string)listTags[listTags.Count - 1];
								if (listTag == StringPool.Lookup(-187744907))
								{
									text.Append(counter.ToString() + StringPool.Lookup(-187749589));
									text.Append(' ');
								}
								else if (listTag == StringPool.Lookup(-187744900))
								{
									text.Append('●');
									text.Append(' ');
								}
							}
						}
						else if (tagName == StringPool.Lookup(-187744833))
						{
							if (text.Length > 0 && text[text.Length - 1] != '\n')
							{
								flags[StringPool.Lookup(-187744869)] = StringPool.Lookup(-187744869);
								text.Append('\n');
							}
						}
						else if (tagName == StringPool.Lookup(-187744844))
						{
							text.Append('\n');
							continue;
						}
						else if (tagName == "P")
						{
							if (text.Length != 0)
							{
								if (text[text.Length - 1] != '\n')
								{
									text.Append('\n');
								}
								flags[StringPool.Lookup(-187744869)] = StringPool.Lookup(-187744869);
							}
						}
						else if (tagName == StringPool.Lookup(-187744821))
						{
							if (text.Length > 0 && text[text.Length - 1] != '\n')
							{
								text.Append('\n');
							}
							preformatted = true;
						}
						else if (tagName == StringPool.Lookup(-187744888))
						{
							if (text.Length > 0 && text[text.Length - 1] != '\n')
							{
								text.Append('\n');
							}
							// The indent is added only when the block does not start with a line
							// break right after its opening tag.
							if (i + 1 < html.Length - 1 && html[i + 1] != '\r' && html[i + 1] != '\n')
							{
								text.Append(StringPool.Lookup(-187745175));
							}
							inBlock = true;
						}
						// Flushes text gathered under the old state before any state change below.
						AddRun(ref runStart, text.Length, workbook, runs, font, text);
						if (tagName == StringPool.Lookup(-187745009))
						{
							// With cellData this tag starts from a fresh FormattedItem rather than
							// a copy of the current state; without it the current state is copied.
							font = PushState(workbook, (cellData != null) ? null : font, flags, cellData);
							ApplyAttributes(workbook, font, attributes, flags);
						}
						else if (tagName == StringPool.Lookup(-187745008) || tagName == StringPool.Lookup(-187744946))
						{
							font = PushState(workbook, font, flags, cellData);
							ApplyAttributes(workbook, font, attributes, flags);
						}
						else if (tagName == StringPool.Lookup(-187744890))
						{
							if (text.Length > 0 && text[text.Length - 1] != '\n')
							{
								text.Append('\n');
							}
							// This tag pops on opening, ending a state pushed earlier.
							font = PopState(workbook, baseFont, flags);
						}
						else if (tagName == StringPool.Lookup(-187744943))
						{
							// The six sizes set here are undone by the pop in the closing branch
							// for the same six tags.
							font = PushState(workbook, font, flags, cellData);
							font.tip(24.0);
						}
						else if (tagName == StringPool.Lookup(-187744936))
						{
							font = PushState(workbook, font, flags, cellData);
							font.tip(18.0);
						}
						else if (tagName == StringPool.Lookup(-187744989))
						{
							font = PushState(workbook, font, flags, cellData);
							font.tip(13.5);
						}
						else if (tagName == StringPool.Lookup(-187744982))
						{
							font = PushState(workbook, font, flags, cellData);
							font.tip(12.0);
						}
						else if (tagName == StringPool.Lookup(-187744963))
						{
							font = PushState(workbook, font, flags, cellData);
							font.tip(10.0);
						}
						else if (tagName == StringPool.Lookup(-187745020))
						{
							font = PushState(workbook, font, flags, cellData);
							font.tip(7.5);
						}
						else if (tagName == StringPool.Lookup(-187744795))
						{
							// Bold is always set on a pushed copy of the current state; attributes are
							// applied only when the tag has a style or nothing had been pushed yet.
							bool applyAttributes = attributes[StringPool.Lookup(-187745432)] != null || font == baseFont;
							font = PushState(workbook, font, flags, cellData);
							font.tip(true);
							if (applyAttributes)
							{
								ApplyAttributes(workbook, font, attributes, flags);
							}
						}
						else if (tagName == "A")
						{
							// The link target is recorded only for an anchor at the very start of
							// the text.
							if (text.Length == 0)
							{
								flags.Add(StringPool.Lookup(-187745210), attributes[StringPool.Lookup(-187745210)]);
							}
						}
						else if (tagName == "B")
						{
							// These set flags on the current state in place, so they last until
							// the matching close or until a pop swaps the state.
							font.tip(true);
						}
						else if (tagName == "I" || tagName == StringPool.Lookup(-187745664))
						{
							font.tig(true);
						}
						else if (tagName == "U")
						{
							font.tig((TextAlignment)1);
						}
						else if (tagName == "S" || tagName == StringPool.Lookup(-187744792))
						{
							font.tit(true);
						}
						else if (tagName == StringPool.Lookup(-187744769))
						{
							font.tix(true);
						}
						else if (tagName == StringPool.Lookup(-187744831))
						{
							font.tiz(true);
						}
					}
				}
			}
			else if (html[i] == '&')
			{
				// Collects an entity up to ';' or more than ten characters. A complete one is
				// decoded into text by EntityDecoder.mfq; otherwise i returns to the '&', which is
				// kept literally.
				int start = i;
				StringBuilder entity = new StringBuilder();
				bool complete = false;
				for (; i < html.Length; i++)
				{
					entity.Append(html[i]);
					hasContent = true;
					if (html[i] == ';')
					{
						complete = true;
						break;
					}
					if (entity.Length > 10)
					{
						break;
					}
				}
				if (complete)
				{
					EntityDecoder.mfq(text, entity);
				}
				else
				{
					i = start;
					text.Append(html[i]);
					hasContent = true;
				}
			}
			else if (html[i] == '\r' || html[i] == '\n' || html[i] == ' ')
			{
				// In preformatted or block mode spaces and newlines are kept and carriage returns
				// dropped; block mode also adds a tab after each kept newline.
				if (preformatted || inBlock)
				{
					if (html[i] != '\r')
					{
						text.Append(html[i]);
						hasContent = true;
					}
					i++;
					while (i < html.Length && (html[i] == '\r' || html[i] == '\n' || html[i] == ' '))
					{
						if (html[i] != '\r')
						{
							text.Append(html[i]);
							hasContent = true;
							if (html[i] == '\n' && inBlock)
							{
								text.Append('\t');
							}
						}
						i++;
					}
					i--;
				}
				else
				{
					// Outside those modes a whitespace stretch collapses to one space, added only
					// after content and not straight after a newline unless the text has at most
					// one character.
					i++;
					while (i < html.Length && (html[i] == '\r' || html[i] == '\n' || html[i] == ' '))
					{
						i++;
					}
					i--;
					if ((text.Length <= 1 || text[text.Length - 1] != '\n') && hasContent)
					{
						text.Append(' ');
					}
				}
			}
			else
			{
				text.Append(html[i]);
				hasContent = true;
			}
		}
		// The final flush covers text after the last tag.
		AddRun(ref runStart, text.Length, workbook, runs, font, text);
		return text.ToString();
	}

	/// <summary>
	/// Called after a closing P. Skips whitespace after index. If the next thing is a tag other
	/// than another P (first letter folded with | 0x20 and compared to 112, i.e. 'p' or 'P', then
	/// '&gt;' or space), a newline is added; if it is text, a newline is added too. The returned
	/// index is just before that tag or text, so the caller's increment lands on it. Reaching the
	/// end adds nothing.
	/// </summary>
	private static int SkipToNextContent(char[] html, int index, StringBuilder text)
	{
		int num = index + 1;
		while (num < html.Length)
		{
			switch (html[num])
			{
			case '\n':
			case '\r':
			case ' ':
				break;
			case '<':
				if (num + 2 >= html.Length || (html[num + 1] | 0x20) != 112 || (html[num + 2] != '>' && html[num + 2] != ' '))
				{
					text.Append('\n');
				}
				return num - 1;
			default:
				text.Append('\n');
				num--;
				return num;
			}
			num++;
		}
		return num;
	}

	/// <summary>
	/// Emits one run for text[start..end) under font and moves start to end; equal bounds add
	/// nothing. When font carries a CellFormat7 and the run begins a line, a zero-length paragraph
	/// item with that alignment and font is added first.
	/// </summary>
	private static void AddRun(ref int start, int end, Workbook3 workbook, ArrayList runs, FontSpec font, StringBuilder text)
	{
		if (start != end)
		{
			CellFormat7 format = ((font != null) ? (font.thv as CellFormat7) : null);
			if (format != null && (start == 0 || text[start - 1] == '\n'))
			{
				ShapeNode2 paragraph = new ShapeNode2(start, 0, workbook.bcwg(), null);
				paragraph.SetHorizontalAlign2(format.bmkr());
				if (font.IsContainer())
				{
					paragraph.GetOrCreateStyle().CopyFrom(font, null);
				}
				else
				{
					paragraph.GetFormatter().CopyFrom(font, null);
				}
				runs.Add(paragraph);
			}
			LayoutCell run = new LayoutCell(start, end - start, workbook);
			if (font != null && font.IsContainer())
			{
				run.GetOrCreateStyle().CopyFrom(font, null);
			}
			else
			{
				run.GetFormatter().CopyFrom(font, null);
			}
			runs.Add(run);
			start = end;
		}
	}

	/// <summary>
	/// Rejects input whose '&lt;' and '&gt;' nest deeper than one level or do not cancel out:
	/// "&lt;b&gt;x&lt;/b&gt;" passes, "&lt;&lt;b&gt;&gt;" fails, and a lone "1 &lt; 2" ends at 1
	/// and fails, which makes callers treat the input as plain text.
	/// </summary>
	internal static bool HasBalancedTags(char[] html)
	{
		int num = 0;
		for (int i = 0; i < html.Length; i++)
		{
			switch (html[i])
			{
			case '<':
				num++;
				break;
			case '>':
				num--;
				break;
			}
			if (num > 1)
			{
				return false;
			}
		}
		return num == 0;
	}

	/// <summary>
	/// Parses markup into a cell: the base font comes from a copy of the cell style with
	/// tig((LinkTarget)0). Unparseable input is stored as plain text. The parsed text, runs,
	/// background flag and multi-line flag then decide the style change and the final tom call.
	/// </summary>
	internal static void SetDocumentHtml(CellEditor cell, string html, Hashtable links)
	{
		CellFormat7 format = cell.GetStyleCopy();
		FontSpec font = format.bmkp();
		font.tig((LinkTarget)0);
		Workbook3 workbook = cell.Context.aihd();
		ArrayList arrayList = new ArrayList();
		Hashtable hashtable = new Hashtable();
		string text = ParseHtml(null, workbook, font, html.ToCharArray(), arrayList, hashtable);
		if (text == null)
		{
			cell.SetText(html);
			return;
		}
		// When exactly two items return, a second item starting at the end of the text is dropped,
		// and when both share formatting either a leading paragraph item is dropped or the first
		// run is stretched over the whole text through its column field.
		if (arrayList.Count == 2)
		{
			LayoutCell second = (LayoutCell)arrayList[1];
			if (second.GetRow() == text.Length)
			{
				arrayList.RemoveAt(1);
			}
			LayoutCell first = (LayoutCell)arrayList[0];
			if (first.GetFormatter().IsSameAs(second.GetFormatter()))
			{
				if (first.GetKind() == (ItemKind)1)
				{
					arrayList.RemoveAt(0);
				}
				else
				{
					first.column = text.Length;
					arrayList.RemoveAt(1);
				}
			}
		}
		// The link is stored under the cell's relative address only when one item remains.
		if (links != null && hashtable[StringPool.Lookup(-187745210)] != null && arrayList.Count == 1)
		{
			links.Add(cell.GetRelativeAddress(), hashtable[StringPool.Lookup(-187745210)]);
		}
		// Paragraph items are removed from the back so earlier indices stay valid.
		for (int i = arrayList.Count - 1; i >= 0; i--)
		{
			if (((LayoutCell)arrayList[i]).GetKind() == (ItemKind)1)
			{
				arrayList.RemoveAt(i);
			}
		}
		bool flag = false;
		// A recorded background color applies only when bmjs is 0 or 1 and sets it to 1, the value
		// BuildStyle needs to write fill back out.
		if (format.bmjs() == (BorderStyle4)0 || format.bmjs() == (BorderStyle4)1)
		{
			if (hashtable[StringPool.Lookup(-187745301)] != null)
			{
				flag = true;
				format = cell.GetStyleCopy();
				format.bmjm((BorderStyle4)1);
				format.bmjl((Color)hashtable[StringPool.Lookup(-187745301)]);
			}
		}
		if (hashtable[StringPool.Lookup(-187744869)] != null)
		{
			// The multi-line flag reuses the copy already made for the fill, so both changes reach
			// one ApplyStyleInternal call.
			if (!flag)
			{
				format = cell.GetStyleCopy();
			}
			flag = true;
			format.bmkn(true);
		}
		if (flag)
		{
			cell.ApplyStyleInternal(format);
		}
		cell.tom(text, arrayList);
	}

	/// <summary>
	/// Parses markup into an existing StyledText. The base font comes from bich() unless bict()
	/// holds, in which case a fresh FontSpec is used. Unparseable input is kept as raw text, and an
	/// empty run list stores only the text.
	/// </summary>
	internal static void SetSegmentsHtml(CellData cellData, StyledText styledText, string html)
	{
		FontSpec font = ((!styledText.bict()) ? styledText.bich() : new FontSpec(cellData.GetPresentation(), null, false));
		styledText.bida();
		Workbook3 workbook = cellData.GetPresentation();
		ArrayList arrayList = new ArrayList();
		Hashtable hashtable = new Hashtable();
		string text = ParseHtml(cellData, workbook, font, html.ToCharArray(), arrayList, hashtable);
		if (text == null)
		{
			text = html;
		}
		if (arrayList.Count == 0)
		{
			styledText.bibz(text);
			return;
		}
		styledText.bida();
		styledText.bibt = text;
		LayoutCell first = (LayoutCell)arrayList[0];
		// A leading paragraph item is not added; its formatting and alignment are copied onto the
		// StyledText's existing first paragraph instead.
		if (first.GetKind() == (ItemKind)1)
		{
			ShapeNode2 paragraph = (ShapeNode2)styledText[0];
			paragraph.GetFormatter().CopyFrom(first.GetFormatter(), null);
			paragraph.SetHorizontalAlign(first.GetHorizontalAlign());
			arrayList.RemoveAt(0);
		}
		if (arrayList.Count == 1)
		{
			// With a single run its presenter is shared with bicq(), and every run gets styledText
			// as its group before being added.
			styledText.bicq().presenter = ((LayoutCell)arrayList[0]).presenter;
		}
		for (int i = 0; i < arrayList.Count; i++)
		{
			LayoutCell run = (LayoutCell)arrayList[i];
			run.group = styledText;
			styledText.bibz(run);
		}
	}
}
