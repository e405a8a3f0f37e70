/*
 * Writes a row format's table-level and row-level properties through an element writer, in either
 * OOXML or a second format chosen by info.IsOoxml. WriteTableProperties builds one TableFormatInfo
 * from the effective format. It then writes either the table element alone or the revision ids,
 * the exception element and the row element. Each section ends with WriteFormatChange, which
 * builds a fresh info for a format revision and calls the same section writer again with a null
 * format. A null format makes WriteFormatChange return at once, so nesting stops after one level.
 * Layout properties are shared by the table and exception elements.
 */
using System;
using ZenbeMex;
using ZenbeMex.Tables;

internal static partial class TablePropertiesWriter
{
	internal static void WriteTableProperties(RowFormat format, bool tableOnly, bool isStyle, ExportContext2 context)
	{
		// A null format writes nothing, not even the revision ids.
		if (format == null)
		{
			return;
		}
		ElementWriter4 writer = context.GetWriter();
		TableFormatInfo info = new TableFormatInfo(GetEffectiveFormat(format), isStyle, context);
		RowFormat styleFormat = GetStyleFormat(format);
		// This step changes the style's format before anything is written: when auto-fit is
		// explicitly allowed, the style format is marked as having auto-fit applied.
		if (styleFormat != null && info.AllowAutoFit != null && (bool)info.AllowAutoFit)
		{
			styleFormat.SetAutoFitApplied(true);
		}
		if (tableOnly)
		{
			// The table-only path writes just the table element and skips the revision ids, the
			// exception element and the row element.
			WriteTableElement(info, styleFormat, writer, isStyle, context, true);
			return;
		}
		if (info.IsOoxml)
		{
			writer.WriteAttribute(StringTable.Get(1247640748), info.FirstRevisionId);
			writer.WriteAttribute(StringTable.Get(1247774677), info.SecondRevisionId);
		}
		// The exception element must come before the row element. The revision ids are attributes,
		// so they have to be written before either child starts.
		WriteExceptionElement(info, styleFormat, writer, isStyle, context, true);
		WriteRowElement(info, styleFormat, writer, isStyle, context, true);
	}

	private static void RemoveIfNotInStyle(RowFormat source, RowFormat target, int key)
	{
		// The attribute is removed from the target only when the style source has no value for it
		// in the final revisions view.
		if (source.GetStyleSource().GetAttribute(key, RevisionsView.Final) == null)
		{
			target.RemoveAttribute(key);
		}
	}

	private static void WriteTableElement(TableFormatInfo info, RowFormat format, ElementWriter4 writer, bool isStyle, ExportContext2 context, bool wrap)
	{
		// Top-level calls pass true. Nested calls from WriteFormatChange pass
		// context.ShouldWrapElements(), so the revision element may hold the properties without
		// this wrapper.
		if (wrap)
		{
			writer.StartElement(StringTable.Get(1247774662));
		}
		WriteGeneralProperties(info, writer, context);
		if (info.TablePropertyCount > 0)
		{
			WriteLayoutProperties(info, writer, isStyle);
		}
		// In a nested call format is null, so this returns at once and no deeper revision is
		// written.
		WriteFormatChange(StringTable.Get(1247774640), format, writer, isStyle, context, context.ShouldWrapElements());
		if (wrap)
		{
			writer.EndElement();
		}
	}

	private static void WriteRowElement(TableFormatInfo info, RowFormat format, ElementWriter4 writer, bool isStyle, ExportContext2 context, bool wrap)
	{
		// The row element is left out only when there are no row properties and no insert or
		// delete revision to mark.
		if (info.RowPropertyCount <= 0 && (format == null || (!format.HasInsertRevision() && !format.HasDeleteRevision())))
		{
			return;
		}
		// Here strictness depends on export mode 2 alone, whereas WriteLayoutProperties also
		// requires OOXML.
		bool isStrict = context.GetExportMode() == (ExportMode3)2;
		if (wrap)
		{
			writer.StartElement(StringTable.Get(1247774628));
		}
		writer.WriteValue(StringTable.Get(1247776186), info.ConditionalStyle);
		// GridBefore is written for any nonzero value, GridAfter only for a positive one.
		if (info.GridBefore != 0)
		{
			writer.WriteValue(StringTable.Get(1247774615), FormatHelper.FormatInt(info.GridBefore));
		}
		if (info.GridAfter > 0)
		{
			writer.WriteValue(StringTable.Get(1247774596), FormatHelper.FormatInt(info.GridAfter));
		}
		if (PreferredWidth.IsSpecified(info.WidthBefore))
		{
			writer.WriteValue(StringTable.Get(1247774570), info.WidthBefore, isStrict);
		}
		if (PreferredWidth.IsSpecified(info.WidthAfter))
		{
			writer.WriteValue(StringTable.Get(1247774554), info.WidthAfter, isStrict);
		}
		if (info.IsHidden)
		{
			writer.WriteEmptyElement(StringTable.Get(1247626378));
		}
		// A null value writes nothing. True writes the element with 0, and false writes it empty.
		if (info.AllowBreakAcrossPages != null)
		{
			if ((bool)info.AllowBreakAcrossPages)
			{
				writer.WriteValue(StringTable.Get(1247774539), 0);
			}
			else
			{
				writer.WriteEmptyElement(StringTable.Get(1247774539));
			}
		}
		writer.WriteValue(StringTable.Get(1247774521), new object[4]
		{
			info.IsOoxml ? StringTable.Get(1247776025) : StringTable.Get(1247776040),
			info.HeightRule,
			StringTable.Get(1247635672),
			info.RowHeight
		});
		if (info.IsHeader != null)
		{
			// The encoding is the reverse of the page-break flag: true writes the element empty,
			// and false writes it with 0.
			if ((bool)info.IsHeader)
			{
				writer.WriteEmptyElement(StringTable.Get(1247774504));
			}
			else
			{
				writer.WriteValue(StringTable.Get(1247774504), 0);
			}
		}
		writer.WriteValue(StringTable.Get(1247774494), info.CellSpacing, isStrict);
		writer.WriteValue(StringTable.Get(1247772776), info.Alignment);
		WriteFormatChange(StringTable.Get(1247774471), format, writer, isStyle, context, context.ShouldWrapElements());
		// Insert and delete marks come after all properties. Each StartRevision is closed at once,
		// so they carry only revision data.
		if (format != null)
		{
			if (format.HasInsertRevision())
			{
				writer.StartRevision(format.GetInsertRevision(), context.GetNamespace());
				writer.EndRevision();
			}
			if (format.HasDeleteRevision())
			{
				writer.StartRevision(format.GetDeleteRevision(), context.GetNamespace());
				writer.EndRevision();
			}
		}
		if (wrap)
		{
			writer.EndElement();
		}
	}

	private static void WriteExceptionElement(TableFormatInfo info, RowFormat format, ElementWriter4 writer, bool isStyle, ExportContext2 context, bool wrap)
	{
		// Styles never get an exception element, and neither does a format with no table
		// properties.
		if (isStyle || info.TablePropertyCount <= 0)
		{
			return;
		}
		if (wrap)
		{
			writer.StartElement(StringTable.Get(1247774452));
		}
		WriteLayoutProperties(info, writer, isStyle);
		WriteFormatChange(StringTable.Get(1247774436), format, writer, isStyle, context, context.ShouldWrapElements());
		if (wrap)
		{
			writer.EndElement();
		}
	}

	private static void WriteFormatChange(string elementName, RowFormat format, ElementWriter4 writer, bool isStyle, ExportContext2 context, bool wrap)
	{
		if (format == null || !format.HasFormatRevision())
		{
			return;
		}
		// The info is rebuilt from this format rather than from the effective format used at the
		// top level.
		TableFormatInfo info = new TableFormatInfo(format, isStyle, context);
		// Only the three section names are accepted. Each nested write passes a null format, and
		// any other name throws ArgumentException.
		if (elementName == StringTable.Get(1247774640))
		{
			if (info.TablePropertyCount > 0)
			{
				writer.StartRevision(format.GetFormatRevision(), elementName, context.GetNamespace());
				WriteTableElement(info, null, writer, isStyle, context, wrap);
				writer.EndRevision();
			}
			return;
		}
		if (elementName == StringTable.Get(1247774436))
		{
			if (info.TablePropertyCount > 0)
			{
				writer.StartRevision(format.GetFormatRevision(), elementName, context.GetNamespace());
				WriteExceptionElement(info, null, writer, isStyle, context, wrap);
				writer.EndRevision();
			}
			return;
		}
		if (elementName == StringTable.Get(1247774471))
		{
			if (info.RowPropertyCount > 0)
			{
				writer.StartRevision(format.GetFormatRevision(), elementName, context.GetNamespace());
				WriteRowElement(info, null, writer, isStyle, context, wrap);
				writer.EndRevision();
			}
			return;
		}
		throw new ArgumentException(StringTable.Get(1247774414));
	}

	private static void WriteGeneralProperties(TableFormatInfo info, ElementWriter4 writer, ExportContext2 context)
	{
		writer.WriteValue(StringTable.Get(1247774379), info.Style);
		writer.WriteValue(StringTable.Get(1247774362), info.Caption);
		writer.WriteValue(StringTable.Get(1247774342), info.Description);
		// Band sizes are written only for OOXML in a nonzero export mode, and only when the
		// document's layout mode is 0 or above 11.
		if (info.IsOoxml && (int)context.GetExportMode() != 0)
		{
			LayoutMode3 layoutMode = context.GetOwner().GetDocument().CompatibilityOptions.GetLayoutMode();
			if ((int)layoutMode == 0 || (int)layoutMode > 11)
			{
				writer.WriteValue(StringTable.Get(1247774306), info.StyleRowBandSize);
				writer.WriteValue(StringTable.Get(1247774295), info.StyleColumnBandSize);
			}
		}
		// The floating position goes out as one element with ten name and value pairs.
		writer.WriteValue(StringTable.Get(1247774264), new object[20]
		{
			StringTable.Get(1247774249), info.DistanceLeft,
			StringTable.Get(1247774236), info.DistanceRight,
			StringTable.Get(1247774214), info.DistanceTop,
			StringTable.Get(1247774186), info.DistanceBottom,
			StringTable.Get(1247774163), info.VerticalAnchor,
			StringTable.Get(1247774144), info.HorizontalAnchor,
			StringTable.Get(1247774133), info.HorizontalAlignment,
			StringTable.Get(1247774107), info.HorizontalPosition,
			StringTable.Get(1247774101), info.VerticalAlignment,
			StringTable.Get(1247774075), info.VerticalPosition
		});
		// The overlap element is written only when overlap is disallowed. Its value string depends
		// on the format.
		if (!info.AllowOverlap)
		{
			writer.WriteValue(StringTable.Get(1247774069), info.IsOoxml ? StringTable.Get(1247645222) : StringTable.Get(1247774042));
		}
		if (info.Bidi)
		{
			writer.WriteEmptyElement(StringTable.Get(1247774038));
		}
	}

	private static void WriteLayoutProperties(TableFormatInfo info, ElementWriter4 writer, bool isStyle)
	{
		bool isStrict = info.IsOoxml && info.ExportMode == (ExportMode3)2;
		writer.WriteValue(StringTable.Get(1247774011), info.Width, isStrict);
		writer.WriteValue(StringTable.Get(1247772776), info.Alignment);
		writer.WriteValue(StringTable.Get(1247774494), info.CellSpacing, isStrict);
		writer.WriteValue(StringTable.Get(1247774006), info.LeftIndent, isStrict);
		// Under strict output the left and right border names differ. Top, bottom and the inside
		// borders keep one name.
		writer.WriteBorders(StringTable.Get(1247773991), new object[12]
		{
			StringTable.Get(1247777853), info.TopBorder,
			isStrict ? StringTable.Get(1247634594) : StringTable.Get(1247777833), info.LeftBorder,
			StringTable.Get(1247777828), info.BottomBorder,
			isStrict ? StringTable.Get(1247777799) : StringTable.Get(1247777813), info.RightBorder,
			StringTable.Get(1247775731), info.HorizontalBorder,
			StringTable.Get(1247775715), info.VerticalBorder
		});
		writer.WriteShading(info.Shading);
		// The auto-fit element appears only outside styles, and only when auto-fit is explicitly
		// false.
		if (!isStyle && info.AllowAutoFit != null && !(bool)info.AllowAutoFit)
		{
			writer.WriteValue(StringTable.Get(1247773972), new object[2]
			{
				StringTable.Get(1247638805),
				info.IsOoxml ? StringTable.Get(1247160094) : StringTable.Get(1247773946)
			});
		}
		// Padding is passed in the order top, left, bottom, right.
		writer.WriteValue(StringTable.Get(1247773942), info.TopPadding, info.LeftPadding, info.BottomPadding, info.RightPadding, isStrict);
		WriteStyleOptions(info, writer, isStyle);
	}

	private static void WriteStyleOptions(TableFormatInfo info, ElementWriter4 writer, bool isStyle)
	{
		// For direct formatting outside OOXML, a missing look writes the Default value. A present
		// look is written unless its text equals the Default2003 value.
		if (!info.IsOoxml && !isStyle)
		{
			if (info.StyleOptions == null)
			{
				writer.WriteValue(StringTable.Get(1247773915), FormatHelper.FormatIntWidthD(RtfHelper.ToLookValue(TableStyleOptions.Default)));
			}
			else if (info.StyleOptions != FormatHelper.FormatIntWidthD(RtfHelper.ToLookValue(TableStyleOptions.Default2003)))
			{
				writer.WriteValue(StringTable.Get(1247773915), info.StyleOptions);
			}
		}
		else
		{
			// For styles or OOXML, a missing look writes nothing. Strict OOXML parses the text
			// into flags, and other cases write the text as it is.
			if (info.StyleOptions == null)
			{
				return;
			}
			if (info.IsOoxml && info.ExportMode == (ExportMode3)2)
			{
				WriteLook(RtfHelper.ToStyleOptions(ContentFormatter.ParseValue(info.StyleOptions)), writer);
			}
			else
			{
				writer.WriteValue(StringTable.Get(1247773915), info.StyleOptions);
			}
		}
	}

	private static void WriteLook(TableStyleOptions options, ElementWriter4 writer)
	{
		// An options value of zero writes no look element at all.
		if (options != 0)
		{
			writer.StartElement(StringTable.Get(1247773915));
			writer.WriteFlag(StringTable.Get(1247773899), (options & TableStyleOptions.FirstColumn) != 0);
			writer.WriteFlag(StringTable.Get(1247773887), (options & TableStyleOptions.FirstRow) != 0);
			writer.WriteFlag(StringTable.Get(1247773870), (options & TableStyleOptions.LastColumn) != 0);
			writer.WriteFlag(StringTable.Get(1247773843), (options & TableStyleOptions.LastRow) != 0);
			// Unlike the four flags above, both band flags are written as true when their bit is
			// clear.
			writer.WriteFlag(StringTable.Get(1247773827), (options & TableStyleOptions.RowBands) == 0);
			writer.WriteFlag(StringTable.Get(1247773811), (options & TableStyleOptions.ColumnBands) == 0);
			writer.EndElement();
		}
	}
}
