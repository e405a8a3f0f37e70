/*
 * Writes the formatting of fonts, paragraphs, list paragraphs, tables and cells as attributes on
 * an ElementWriter3, with attribute names and format strings taken from StringTable2. The entry
 * points turn model properties into attribute values and share three private helpers: WriteBox for
 * four-sided values, WriteBorders for border widths and colour, and WriteShading for back and fore
 * colours. A brief flag on font and paragraph output drops the heavier attributes, such as
 * colours, borders and box values. Most attributes are written only when a property differs from
 * its plain state, so an unformatted object produces few of them.
 */
namespace ZenbeMex.Fields.Eval;

internal static class TagWriter
{
	internal static void WriteFont(ElementWriter3 writer, ZenbeMex.Font font, ImageSaver saver, bool isBrief)
	{
		// Uses the ASCII script's font name; WriteFontProperties lets callers choose another
		// script.
		WriteFontProperties(writer, font, ScriptKind.Ascii, saver, isBrief);
	}

	internal static void WriteFontProperties(ElementWriter3 writer, ZenbeMex.Font font, ScriptKind script, ImageSaver saver, bool isBrief)
	{
		writer.WriteAttribute(StringTable2.Lookup(-2076682016), font.GetNameForScript(script));
		// Size goes through NumberFormatter3 and then a shared format string, the same one used
		// for table cell spacing.
		writer.WriteAttribute(StringTable2.Lookup(-2076373209), string.Format(StringTable2.Lookup(-2076288471), NumberFormatter3.FormatNumber(font.Size)));
		if (font.Italic)
		{
			writer.WriteAttribute(StringTable2.Lookup(-2076681449), StringTable2.Lookup(-2077228204));
		}
		if (font.Bold)
		{
			writer.WriteAttribute(StringTable2.Lookup(-2076681465), StringTable2.Lookup(-2076911392));
		}
		if (font.Underline != 0)
		{
			writer.WriteAttribute(StringTable2.Lookup(-2076681418), StringTable2.Lookup(-2077212727));
		}
		if (font.AllCaps || font.SmallCaps)
		{
			// When both flags are set, AllCaps wins and only its value is written.
			writer.WriteAttribute(StringTable2.Lookup(-2076681384), font.AllCaps ? StringTable2.Lookup(-2076681402) : StringTable2.Lookup(-2076379105));
		}
		// Brief output stops here, leaving out shading, colour and direction.
		if (!isBrief)
		{
			if (!font.GetShadingColor().IsEmpty())
			{
				writer.WriteAttribute(StringTable2.Lookup(-2076681365), ListLabelHelper.Format(font.GetShadingColor()));
			}
			// In full mode the colour is always written, after the saver resolves it, whether or
			// not shading was written.
			writer.WriteAttribute(StringTable2.Lookup(-2076681318), ListLabelHelper.Format(saver.ResolveColor(font.GetColor())));
			WriteBidi(writer, font.Bidi);
		}
	}

	internal static void WriteParagraph(ElementWriter3 writer, ZenbeMex.Paragraph paragraph)
	{
		WriteParagraphCore(writer, paragraph, isBrief: false);
	}

	internal static void WriteListParagraph(ElementWriter3 writer, ZenbeMex.Paragraph paragraph)
	{
		ListHelper list = ListHelper.FromParagraph(paragraph);
		ParagraphMetrics2 metrics = ParagraphMetrics2.FromParagraph(paragraph);
		writer.WriteAttribute(StringTable2.Lookup(-2076681335), StringTable2.Lookup(-2076847721));
		// Only an indent reported by ParagraphMetrics2 is written, not the format's raw
		// RightIndent.
		if (metrics.HasRightIndent())
		{
			writer.WriteAttribute(StringTable2.Lookup(-2076681285), ListLabelHelper.Format(metrics.GetRightIndent(), StringTable2.Lookup(-2076874063)));
		}
		ZenbeMex.Lists.ListLevel level = list.GetListLevel();
		// A start value of zero or below is treated as default and omitted.
		if (level.StartAt > 0)
		{
			writer.WriteIntAttribute(StringTable2.Lookup(-2076681304), level.StartAt);
		}
		writer.WriteAttribute(StringTable2.Lookup(-2076681249), ListLabelHelper.Format(level));
		WriteBidi(writer, paragraph.ParagraphFormat.Bidi);
	}

	internal static void WriteParagraphSpacing(ElementWriter3 writer, ZenbeMex.Paragraph paragraph)
	{
		ZenbeMex.ParagraphFormat format = paragraph.ParagraphFormat;
		ParagraphMetrics2 metrics = ParagraphMetrics2.FromParagraph(paragraph);
		// The left side of the box is the metrics' first-line indent rather than the format's
		// LeftIndent, while the other three sides come straight from the paragraph format.
		WriteBox(writer, StringTable2.Lookup(-2076681267), metrics.GetFirstLineIndent(), format.SpaceBefore, format.RightIndent, format.SpaceAfter);
		WriteBorders(writer, format.Borders.Left, format.Borders.Top, format.Borders.Right, format.Borders.Bottom);
	}

	internal static void WriteParagraphBrief(ElementWriter3 writer, ZenbeMex.Paragraph paragraph)
	{
		WriteParagraphCore(writer, paragraph, isBrief: true);
	}

	internal static void WriteTable(ElementWriter3 writer, ZenbeMex.Tables.Table table)
	{
		WriteBox(writer, StringTable2.Lookup(-2076681335), table.LeftPadding, table.TopPadding, table.RightPadding, table.BottomPadding);
		// Only the left side carries a value, so a LeftIndent of 0 collapses to a single value and
		// any other indent writes four, such as indent, 0, 0, 0.
		WriteBox(writer, StringTable2.Lookup(-2076681267), table.LeftIndent, 0.0, 0.0, 0.0);
		writer.WriteAttribute(StringTable2.Lookup(-2076681224), string.Format(StringTable2.Lookup(-2076288471), NumberFormatter3.FormatNumber(table.CellSpacing)));
		WriteBidi(writer, table.Bidi);
	}

	internal static void WriteCellProperties(ElementWriter3 writer, CellProperties cell)
	{
		WriteBorders(writer, cell.GetLeftBorder(), cell.GetTopBorder(), cell.GetRightBorder(), cell.GetBottomBorder());
		WriteShading(writer, cell.GetShading());
	}

	private static void WriteBidi(ElementWriter3 writer, bool isBidi)
	{
		if (isBidi)
		{
			writer.WriteAttribute(StringTable2.Lookup(-2076681234), StringTable2.Lookup(-2076681710));
		}
	}

	/// <summary>
	/// Writes nothing unless at least one side is visible. Invisible sides contribute a width of 0,
	/// and the colour comes from the first visible side checked in the order left, top, right,
	/// bottom, with black used when that side's colour is empty.
	/// </summary>
	private static void WriteBorders(ElementWriter3 writer, ZenbeMex.Border left, ZenbeMex.Border top, ZenbeMex.Border right, ZenbeMex.Border bottom)
	{
		ZenbeMex.Border visible = FirstVisible(left, top, right, bottom);
		if (visible != null)
		{
			WriteBox(writer, StringTable2.Lookup(-2076681728), IsVisible(left) ? left.LineWidth : 0.0, IsVisible(top) ? top.LineWidth : 0.0, IsVisible(right) ? right.LineWidth : 0.0, IsVisible(bottom) ? bottom.LineWidth : 0.0);
			writer.WriteAttribute(StringTable2.Lookup(-2076681686), ListLabelHelper.Format(visible.GetColor().IsEmpty() ? ColorValue2.Black : visible.GetColor()));
		}
	}

	private static bool IsVisible(ZenbeMex.Border border)
	{
		if (border == null)
		{
			return false;
		}
		// A null border, or one whose LineStyle is the enum's zero value, counts as invisible.
		return (uint)border.LineStyle > 0u;
	}

	private static ZenbeMex.Border FirstVisible(ZenbeMex.Border left, ZenbeMex.Border top, ZenbeMex.Border right, ZenbeMex.Border bottom)
	{
		ZenbeMex.Border result = null;
		if (IsVisible(left))
		{
			result = left;
		}
		else if (IsVisible(top))
		{
			result = top;
		}
		else if (IsVisible(right))
		{
			result = right;
		}
		else if (IsVisible(bottom))
		{
			result = bottom;
		}
		return result;
	}

	private static void WriteShading(ElementWriter3 writer, ZenbeMex.Shading shading)
	{
		if (shading == null)
		{
			return;
		}
		// Empty colours are skipped one by one, so a shading with only a back colour writes one
		// attribute; the two attribute names match the font shading and font colour ones.
		if (!shading.GetBackColor().IsEmpty())
		{
			writer.WriteAttribute(StringTable2.Lookup(-2076681365), ListLabelHelper.Format(shading.GetBackColor()));
		}
		if (!shading.GetForeColor().IsEmpty())
		{
			writer.WriteAttribute(StringTable2.Lookup(-2076681318), ListLabelHelper.Format(shading.GetForeColor()));
		}
	}

	private static void WriteBox(ElementWriter3 writer, string name, double left, double top, double right, double bottom)
	{
		// Four values equal under MathUtil.AreEqual collapse into one formatted length; otherwise
		// all four are formatted with the same unit and joined by a four-place format string.
		if (MathUtil.AreEqual(left, top) && MathUtil.AreEqual(left, right) && MathUtil.AreEqual(left, bottom))
		{
			writer.WriteAttribute(name, ListLabelHelper.Format(left, StringTable2.Lookup(-2076874063)));
			return;
		}
		writer.WriteAttribute(name, string.Format(StringTable2.Lookup(-2076711664), ListLabelHelper.Format(left, StringTable2.Lookup(-2076874063)), ListLabelHelper.Format(top, StringTable2.Lookup(-2076874063)), ListLabelHelper.Format(right, StringTable2.Lookup(-2076874063)), ListLabelHelper.Format(bottom, StringTable2.Lookup(-2076874063))));
	}

	private static void WriteParagraphCore(ElementWriter3 writer, ZenbeMex.Paragraph paragraph, bool isBrief)
	{
		ZenbeMex.ParagraphFormat format = paragraph.ParagraphFormat;
		writer.WriteFlag(StringTable2.Lookup(-2076681640), format.KeepTogether);
		writer.WriteFlag(StringTable2.Lookup(-2076681651), format.KeepWithNext);
		// Alignment is left out when its formatted value equals the default string passed
		// alongside it.
		writer.WriteAttributeUnlessDefault(StringTable2.Lookup(-2076681614), ListLabelHelper.Format(format.Alignment), StringTable2.Lookup(-2077214139));
		if (!isBrief)
		{
			// Only positive first-line indents are written; zero and negative ones are dropped.
			if (format.FirstLineIndent > 0.0)
			{
				writer.WriteAttribute(StringTable2.Lookup(-2076681626), ListLabelHelper.Format(format.FirstLineIndent, StringTable2.Lookup(-2076874063)));
			}
			WriteBox(writer, StringTable2.Lookup(-2076681267), format.LeftIndent, format.SpaceBefore, format.RightIndent, format.SpaceAfter);
		}
		else
		{
			// Brief mode writes the metrics' left indent under the same attribute name that full
			// mode uses for the first-line indent.
			ParagraphMetrics2 metrics = ParagraphMetrics2.FromParagraph(paragraph);
			if (metrics.HasLeftIndent())
			{
				writer.WriteAttribute(StringTable2.Lookup(-2076681626), ListLabelHelper.Format(metrics.GetLeftIndent(), StringTable2.Lookup(-2076874063)));
			}
		}
		WriteShading(writer, format.Shading);
		if (!isBrief)
		{
			WriteBorders(writer, format.Borders.Left, format.Borders.Top, format.Borders.Right, format.Borders.Bottom);
		}
		WriteBidi(writer, format.Bidi);
	}
}
