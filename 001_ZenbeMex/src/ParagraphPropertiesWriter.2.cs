/*
 * Writes a paragraph's formatting as a sequence of keywords through the context's element writer.
 * WriteProperties walks each key/value pair of the format. Most keys are written at once, but
 * indents, direction, alignment, baseline and line spacing are only collected into fields or
 * locals during the loop. Those are written after the loop by WriteIndents, WriteLineSpacing and
 * the frame helpers, so their output comes in a fixed order whatever order the keys arrive in. A
 * restricted pass handles only a small allowed set of keys and skips most of the trailing output.
 */
using System;

internal sealed class ParagraphPropertiesWriter
{
	private readonly ExportContext context;

	/// <summary>
	/// Copied from the restricted argument so that WriteIndents and WriteTabStops, which take no
	/// such parameter, can see it.
	/// </summary>
	private bool isRestricted;

	/// <summary>
	/// Set only by key 1560 during the loop. It decides which of the collected indents goes into
	/// the first and third keywords in WriteIndents.
	/// </summary>
	private bool isBidi;

	private int leftIndent;

	private int rightIndent;

	/// <summary>
	/// Holds the spacing value and its rule between the loop (key 1650) and WriteLineSpacing.
	/// </summary>
	private FieldInfo2 lineSpacing;

	internal ParagraphPropertiesWriter(ExportContext context)
	{
		this.context = context;
	}

	/// <summary>
	/// Every state field is reset here because it carries values from one call's loop into the
	/// helpers called after it.
	/// </summary>
	private void WriteProperties(ParagraphFormat3 format, bool writeStyleId, bool restricted)
	{
		isRestricted = restricted;
		isBidi = false;
		leftIndent = 0;
		rightIndent = 0;
		// With a value of 0, WriteLineSpacing writes nothing unless key 1650 supplies a spacing.
		lineSpacing = new FieldInfo2(0, ZenbeMex.LineSpacingRule.Multiple);
		ZenbeMex.ParagraphAlignment alignment = ZenbeMex.ParagraphAlignment.Left;
		ZenbeMex.BaselineAlignment baseline = ZenbeMex.BaselineAlignment.Auto;
		// The flags taken here are passed back to ClearFlagIds as the last step, so any early
		// return added inside this method would skip that call.
		int[] lockFlags = DocumentFormatConverter.SetLockFlags(format);
		for (int i = 0; i < format.Count(); i++)
		{
			int key = format.GetKey(i);
			// In restricted mode only keys 1140, 1160 and 1170 get past this check; all others are
			// skipped before their value is read.
			if (isRestricted && !IsAllowedInRestrictedMode(key))
			{
				continue;
			}
			object value = format.GetValue(i);
			switch (key)
			{
			case 1022:
				if ((bool)value)
				{
					GetWriter().WriteKeyword(StringTable.GetString(1247291623));
				}
				break;
			case 1020:
				alignment = (ZenbeMex.ParagraphAlignment)value;
				break;
			case 1030:
				GetWriter().WriteKeyword(StringTable.GetString(1247294873), (bool)value);
				break;
			case 1040:
				GetWriter().WriteKeyword(StringTable.GetString(1247294897), (bool)value);
				break;
			case 1050:
				GetWriter().WriteKeyword(StringTable.GetString(1247294690), (bool)value);
				break;
			case 1060:
				GetWriter().WriteKeyword(StringTable.GetString(1247292366), (bool)value);
				break;
			case 1070:
				// Keys 1070, 1080, 1090, 1260 and 1410 write the inverse of their stored boolean.
				GetWriter().WriteKeyword(StringTable.GetString(1247294584), !(bool)value);
				break;
			case 1080:
				GetWriter().WriteKeyword(StringTable.GetString(1247294569), !(bool)value);
				break;
			case 1090:
				GetWriter().WriteKeyword(StringTable.GetString(1247291917), !(bool)value);
				break;
			case 1100:
				GetWriter().WriteKeyword(StringTable.GetString(1247291749), (bool)value);
				break;
			case 1110:
				GetWriter().WriteKeyword(StringTable.GetString(1247294801), (int)value);
				break;
			case 1130:
				GetWriter().WriteKeyword(StringTable.GetString(1247292386), (bool)value);
				break;
			case 1140:
				WriteTabStops((ZenbeMex.TabStopCollection)value);
				break;
			case 1145:
				GetWriter().WriteKeyword(StringTable.GetString(1247292050), (bool)value);
				break;
			case 1150:
				// Keys 1150 and 1160 write nothing here; WriteIndents outputs them once the whole
				// format has been read.
				rightIndent = (int)value;
				break;
			case 1155:
				GetWriter().WriteKeyword(StringTable.GetString(1247294825), (int)value);
				break;
			case 1560:
				isBidi = (bool)value;
				break;
			case 1160:
				leftIndent = (int)value;
				break;
			case 1165:
				GetWriter().WriteKeyword(StringTable.GetString(1247294845), (int)value);
				break;
			case 1170:
				GetWriter().WriteKeyword(StringTable.GetString(1247292033), (int)value);
				break;
			case 1175:
				GetWriter().WriteKeyword(StringTable.GetString(1247294821), (int)value);
				break;
			case 1200:
				GetWriter().WriteKeyword(StringTable.GetString(1247292031), (int)value);
				break;
			case 1205:
				GetWriter().WriteKeyword(StringTable.GetString(1247294869), (int)value);
				break;
			case 1210:
				GetWriter().WriteFlag(StringTable.GetString(1247292344), (bool)value);
				break;
			case 1220:
				GetWriter().WriteKeyword(StringTable.GetString(1247292003), (int)value);
				break;
			case 1225:
				GetWriter().WriteKeyword(StringTable.GetString(1247294849), (int)value);
				break;
			case 1230:
				GetWriter().WriteFlag(StringTable.GetString(1247292330), (bool)value);
				break;
			case 1240:
				GetWriter().WriteKeyword(StringTable.GetString(1247291845), (bool)value);
				break;
			case 1250:
				GetWriter().WriteKeyword(StringTable.GetString(1247292310), (bool)value);
				break;
			case 1260:
				GetWriter().WriteKeyword(StringTable.GetString(1247291953), !(bool)value);
				break;
			case 1270:
				GetWriter().WriteKeyword(StringTable.GetString(1247292221), (bool)value);
				break;
			case 1280:
				GetWriter().WriteKeyword(StringTable.GetString(1247291721), Convert.ToInt32(value));
				break;
			case 1650:
				lineSpacing = (FieldInfo2)value;
				break;
			case 1330:
				// The value of this entry is ignored; the position is read from the format itself.
				GetWriter().WriteKeyword(EnumNameMaps2.FormatRelativeVertical(format.GetRelativeVerticalPosition()));
				break;
			case 1320:
				// A Column relative position is left out; any other value is written.
				if (format.GetRelativeHorizontalPosition() != ZenbeMex.Drawing.RelativeHorizontalPosition.Column)
				{
					GetWriter().WriteKeyword(EnumNameMaps2.FormatRelativeHorizontal(format.GetRelativeHorizontalPosition()));
				}
				break;
			case 1480:
				// Keys 1480, 1490, 1500, 1520 and 1340 are written only when the format describes
				// a frame.
				if (format.IsFrame())
				{
					GetWriter().WriteKeyword(EnumNameMaps2.FormatTextOrientation((ZenbeMex.TextOrientation)value));
				}
				break;
			case 1580:
				{
					int on = (int)value;
					GetWriter().WriteKeyword(StringTable.GetString(1247291829), on);
					break;
				}
			case 1585:
				{
					// The stored id is replaced by its one-based position in the document's id
					// table.
					int to = context.GetDocument().GetIdTable().IndexOf((int)value) + 1;
					GetWriter().WriteKeyword(StringTable.GetString(1247294893), to);
					break;
				}
			case 1660:
				GetWriter().WriteFlag(StringTable.GetString(1247291873), (bool)value);
				break;
			case 1440:
				GetWriter().WriteKeyword(StringTable.GetString(1247291813), Convert.ToInt32(value), 0);
				break;
			case 1450:
				GetWriter().WriteKeyword(StringTable.GetString(1247292109), (int)value);
				break;
			case 1370:
				GetWriter().WriteKeyword(StringTable.GetString(1247294625));
				// For each of the six border keys, a keyword is written first and BorderWriter
				// then decides whether the border's own details follow.
				BorderWriter.WriteIfVisible(context, (ZenbeMex.Border)value);
				break;
			case 1360:
				GetWriter().WriteKeyword(StringTable.GetString(1247294724));
				BorderWriter.WriteIfVisible(context, (ZenbeMex.Border)value);
				break;
			case 1380:
				GetWriter().WriteKeyword(StringTable.GetString(1247294685));
				BorderWriter.WriteIfVisible(context, (ZenbeMex.Border)value);
				break;
			case 1390:
				GetWriter().WriteKeyword(StringTable.GetString(1247294554));
				BorderWriter.WriteIfVisible(context, (ZenbeMex.Border)value);
				break;
			case 1400:
				GetWriter().WriteKeyword(StringTable.GetString(1247294539));
				BorderWriter.WriteIfVisible(context, (ZenbeMex.Border)value);
				break;
			case 1350:
				GetWriter().WriteKeyword(StringTable.GetString(1247294664));
				BorderWriter.WriteIfVisible(context, (ZenbeMex.Border)value);
				break;
			case 1410:
				GetWriter().WriteDestination(StringTable.GetString(1247294607), !(bool)value);
				break;
			case 1460:
			{
				ZenbeMex.Shading id = (ZenbeMex.Shading)value;
				ShadingWriter.ApplyShading(context, id, StringTable.GetString(1247294464), StringTable.GetString(1247294651), StringTable.GetString(1247294646), EnumNameMaps2.FormatTextureIndex(id.Texture));
				break;
			}
			case 1470:
				// Both branches write a keyword with true; the stored boolean only chooses which
				// keyword name is used.
				if ((bool)value)
				{
					GetWriter().WriteKeyword(StringTable.GetString(1247292126), true);
				}
				else
				{
					GetWriter().WriteKeyword(StringTable.GetString(1247292232), true);
				}
				break;
			case 1120:
				{
					int on = (int)value;
					GetWriter().WriteKeyword(StringTable.GetString(1247295754), on, 0);
					break;
				}
			case 1510:
				baseline = (ZenbeMex.BaselineAlignment)value;
				break;
			case 1490:
				if (format.IsFrame())
				{
					GetWriter().WriteKeyword(StringTable.GetString(1247291781), (int)value);
				}
				break;
			case 1500:
				if (format.IsFrame())
				{
					GetWriter().WriteKeyword(StringTable.GetString(1247291797), (int)value);
				}
				break;
			case 1520:
				if (format.IsFrame())
				{
					GetWriter().WriteFlag(StringTable.GetString(1247294502), (bool)value);
				}
				break;
			case 1125:
				WriteListFormat((ListFormat2)value);
				break;
			case 1000:
				// The style id is written only when the caller asks for it. WriteParagraph passes
				// true.
				if (writeStyleId)
				{
					GetWriter().WriteKeyword(StringTable.GetString(1247105432), (int)value);
				}
				break;
			case 1340:
				if (format.IsFrame())
				{
					GetWriter().WriteKeyword(DocumentFormatConverter.WrapTypeToString((ZenbeMex.Drawing.WrapType)value));
				}
				break;
			case 1590:
				GetWriter().WriteKeyword(DocumentFormatConverter.ItemKindToString((ItemKind)value));
				break;
			}
		}
		// A direction keyword is written only for unrestricted output and only when compact export
		// is off. Its choice follows isBidi as collected from key 1560.
		if (!restricted && !context.GetSaveOptions().ExportCompactSize)
		{
			GetWriter().WriteKeyword(isBidi ? StringTable.GetString(1247292380) : StringTable.GetString(1247292288));
		}
		// Indents are written in restricted mode as well, but WriteIndents then omits the
		// right-side pair.
		WriteIndents();
		if (!restricted)
		{
			// Mirroring uses format.IsBidi(), not the isBidi field. For example, a format
			// reporting bidi has its stored alignment passed through MirrorAlignment before being
			// written.
			if (format.IsBidi())
			{
				alignment = ParagraphFormat3.MirrorAlignment(alignment);
			}
			GetWriter().WriteKeyword(EnumNameMaps2.FormatParagraphAlignment(alignment));
			GetWriter().WriteKeyword(EnumNameMaps2.FormatBaselineAlignment(baseline));
			WriteLineSpacing();
			WriteFramePosition(format);
			WriteFrameSize(format);
		}
		DocumentFormatConverter.ClearFlagIds(format, lockFlags);
	}

	/// <summary>
	/// Writes two keywords from the format's column balance, then opens a group and writes the full
	/// property set with the style id. EndGroup closes that group, so it must come after
	/// WriteProperties.
	/// </summary>
	private void WriteParagraph(ParagraphFormat3 format)
	{
		ColumnBalance columnBalance = format.GetColumnBalance();
		GetWriter().WriteKeyword(StringTable.GetString(1247292324), context.GetStyleTable().GetIndex(columnBalance.GetStyleKey()));
		GetWriter().WriteKeyword(StringTable.GetString(1247292254), DocumentFormatConverter.ItemKindToString(columnBalance.GetKind()));
		GetWriter().WriteDestination();
		GetWriter().WriteDestination(StringTable.GetString(1247401772));
		GetWriter().WriteKeyword(StringTable.GetString(1247294921));
		WriteProperties(format, writeStyleId: true, restricted: false);
		GetWriter().EndGroup();
	}

	/// <summary>
	/// In bidi mode the first and third keywords swap sides. For example, with left 100, right 200
	/// and isBidi true, the keywords receive 200, 100, 100 and 200. Without bidi they receive 100,
	/// 100, 200 and 200.
	/// </summary>
	private void WriteIndents()
	{
		GetWriter().WriteKeyword(StringTable.GetString(1247236339), isBidi ? rightIndent : leftIndent);
		GetWriter().WriteKeyword(StringTable.GetString(1247291678), leftIndent);
		if (!isRestricted)
		{
			GetWriter().WriteKeyword(StringTable.GetString(1247236237), isBidi ? leftIndent : rightIndent);
			GetWriter().WriteKeyword(StringTable.GetString(1247291659), rightIndent);
		}
	}

	/// <summary>
	/// A zero spacing value writes nothing, whatever its rule. Exactly writes the value negated,
	/// for example 240 becomes -240, followed by one keyword. Multiple writes the value unchanged,
	/// followed by a different keyword. AtLeast and any unknown rule write the value unchanged,
	/// followed by the same keyword as Exactly.
	/// </summary>
	private void WriteLineSpacing()
	{
		if (lineSpacing.GetValue() == 0)
		{
			return;
		}
		switch (lineSpacing.GetRule())
		{
		case ZenbeMex.LineSpacingRule.Exactly:
			GetWriter().WriteKeyword(StringTable.GetString(1247291993), -lineSpacing.GetValue());
			GetWriter().WriteKeyword(StringTable.GetString(1247401745));
			break;
		case ZenbeMex.LineSpacingRule.Multiple:
			GetWriter().WriteKeyword(StringTable.GetString(1247291993), lineSpacing.GetValue());
			GetWriter().WriteKeyword(StringTable.GetString(1247401730));
			break;
		case ZenbeMex.LineSpacingRule.AtLeast:
		default:
			GetWriter().WriteKeyword(StringTable.GetString(1247291993), lineSpacing.GetValue());
			GetWriter().WriteKeyword(StringTable.GetString(1247401745));
			break;
		}
	}

	/// <summary>
	/// Each tab stop is written as an optional alignment keyword, a keyword carrying the restricted
	/// state, a leader keyword and finally a position in twips.
	/// </summary>
	private void WriteTabStops(ZenbeMex.TabStopCollection tabStops)
	{
		for (int i = 0; i < tabStops.Count; i++)
		{
			ZenbeMex.TabStop tabStop = tabStops[i];
			// Alignments other than Right, Center and Decimal write no alignment keyword here. Bar
			// is handled only by the choice of position keyword below.
			switch (tabStop.Alignment)
			{
			case ZenbeMex.TabAlignment.Right:
				GetWriter().WriteKeyword(StringTable.GetString(1247291648));
				break;
			case ZenbeMex.TabAlignment.Center:
				GetWriter().WriteKeyword(StringTable.GetString(1247291645));
				break;
			case ZenbeMex.TabAlignment.Decimal:
				GetWriter().WriteKeyword(StringTable.GetString(1247294620));
				break;
			}
			GetWriter().WriteKeyword(StringTable.GetString(1247292092), isRestricted);
			GetWriter().WriteKeyword(EnumNameMaps2.FormatTabLeader(tabStop.Leader));
			GetWriter().WriteKeyword((tabStop.Alignment == ZenbeMex.TabAlignment.Bar) ? StringTable.GetString(1247292021) : StringTable.GetString(1247291991), tabStop.GetPositionInTwips());
		}
	}

	/// <summary>
	/// Horizontal position is always written before vertical.
	/// </summary>
	private void WriteFramePosition(ParagraphFormat3 format)
	{
		WriteHorizontalPosition(format);
		WriteVerticalPosition(format);
	}

	private void WriteHorizontalPosition(ParagraphFormat3 format)
	{
		if (format.HasHorizontalOffset())
		{
			// The sign of the offset only selects which keyword is used; the signed value itself
			// is written unchanged.
			GetWriter().WriteKeyword((format.GetHorizontalOffset() < 0) ? StringTable.GetString(1247294532) : StringTable.GetString(1247294773), format.GetHorizontalOffset());
		}
		// An alignment whose underlying value is 0 is treated as not set and is skipped.
		if (format.HasHorizontalAlignment() && (int)format.GetHorizontalAlignment() != 0)
		{
			GetWriter().WriteKeyword(EnumNameMaps2.FormatHorizontalAlignment(format.GetHorizontalAlignment()));
		}
	}

	private void WriteVerticalPosition(ParagraphFormat3 format)
	{
		if (format.HasVerticalOffset())
		{
			GetWriter().WriteKeyword((format.GetVerticalOffset() < 0) ? StringTable.GetString(1247294517) : StringTable.GetString(1247294753), format.GetVerticalOffset());
		}
		if (format.HasVerticalAlignment() && (int)format.GetVerticalAlignment() != 0)
		{
			GetWriter().WriteKeyword(EnumNameMaps2.FormatVerticalAlignment(format.GetVerticalAlignment()));
		}
	}

	/// <summary>
	/// Width and height are written only for frames. Height is encoded by its rule: Auto writes 0,
	/// AtLeast writes the height, and Exactly writes it negated, so 500 becomes -500. Other rules
	/// write no height.
	/// </summary>
	private void WriteFrameSize(ParagraphFormat3 format)
	{
		if (!format.IsFrame())
		{
			return;
		}
		if (format.HasWidth())
		{
			GetWriter().WriteKeyword(StringTable.GetString(1247294797), format.GetWidth());
		}
		if (!format.HasHeight())
		{
			return;
		}
		switch (format.GetHeightRule())
		{
		case ZenbeMex.HeightRule.Auto:
			GetWriter().WriteKeyword(StringTable.GetString(1247294777), 0);
			break;
		case ZenbeMex.HeightRule.AtLeast:
			GetWriter().WriteKeyword(StringTable.GetString(1247294777), format.GetHeight());
			break;
		case ZenbeMex.HeightRule.Exactly:
			GetWriter().WriteKeyword(StringTable.GetString(1247294777), -format.GetHeight());
			break;
		}
	}

	/// <summary>
	/// A null list format writes nothing. A removed one writes the style index, the kind and one
	/// marker keyword. A format without numbering stops after the style index and kind.
	/// </summary>
	private void WriteListFormat(ListFormat2 listFormat)
	{
		if (listFormat == null)
		{
			return;
		}
		GetWriter().WriteKeyword(StringTable.GetString(1247291569), context.GetStyleTable().GetIndex(listFormat.GetStyleKey()));
		GetWriter().WriteKeyword(StringTable.GetString(1247291554), DocumentFormatConverter.ItemKindToString(listFormat.GetKind()));
		if (listFormat.IsRemoved())
		{
			GetWriter().WriteKeyword(StringTable.GetString(1247401715));
		}
		else
		{
			if (!listFormat.HasNumbering())
			{
				return;
			}
			GetWriter().WriteKeyword(StringTable.GetString(1247401708));
			// The text length is written as two bytes, low byte first. For example, a length of
			// 300 gives 44 and then 1.
			GetWriter().WriteKeyword(StringTable.GetString(1247291503), listFormat.GetNumberText().Length & 0xFF);
			GetWriter().WriteKeyword(StringTable.GetString(1247291503), (listFormat.GetNumberText().Length >> 8) & 0xFF);
			// The number text is encoded as UTF-16 little-endian, two bytes per char. The count
			// written after it is bytes.Length + 2, which covers the two length bytes above. For a
			// 3-char text this gives 6 + 2 = 8.
			byte[] bytes = System.Text.Encoding.Unicode.GetBytes(listFormat.GetNumberText());
			for (int i = 0; i < bytes.Length; i++)
			{
				GetWriter().WriteKeyword(StringTable.GetString(1247291503), bytes[i]);
			}
			GetWriter().WriteKeyword(StringTable.GetString(1247291539), bytes.Length + 2);
			GetWriter().WriteKeyword(StringTable.GetString(1247401683));
			// Exactly nine level entries are read, so GetLevelFlags, GetLevelStyles and
			// GetLevelStarts must each return at least nine items.
			for (int j = 0; j < 9; j++)
			{
				GetWriter().WriteKeyword(StringTable.GetString(1247291481), listFormat.GetLevelFlags()[j]);
			}
			GetWriter().WriteKeyword(StringTable.GetString(1247291539), 9);
			GetWriter().WriteKeyword(StringTable.GetString(1247401666));
			for (int k = 0; k < 9; k++)
			{
				// Each level style is written as two bytes, low first, for a total of 18 bytes.
				int num = Convert.ToInt32(listFormat.GetLevelStyles()[k]);
				GetWriter().WriteKeyword(StringTable.GetString(1247291467), num & 0xFF);
				GetWriter().WriteKeyword(StringTable.GetString(1247291467), (num >> 8) & 0xFF);
			}
			GetWriter().WriteKeyword(StringTable.GetString(1247291539), 18);
			GetWriter().WriteKeyword(StringTable.GetString(1247401649));
			for (int l = 0; l < 9; l++)
			{
				// Each level start is written as four bytes, low first, for a total of 36 bytes.
				// For example, 258 is written as 2, 1, 0, 0.
				int num2 = listFormat.GetLevelStarts()[l];
				GetWriter().WriteKeyword(StringTable.GetString(1247291532), num2 & 0xFF);
				GetWriter().WriteKeyword(StringTable.GetString(1247291532), (num2 >> 8) & 0xFF);
				GetWriter().WriteKeyword(StringTable.GetString(1247291532), (num2 >> 16) & 0xFF);
				GetWriter().WriteKeyword(StringTable.GetString(1247291532), (num2 >> 24) & 0xFF);
			}
			GetWriter().WriteKeyword(StringTable.GetString(1247291539), 36);
		}
	}

	/// <summary>
	/// Lists the only keys processed when WriteProperties runs in restricted mode.
	/// </summary>
	private static bool IsAllowedInRestrictedMode(int key)
	{
		return key switch
		{
			1140 => true, 
			1160 => true, 
			1170 => true, 
			_ => false, 
		};
	}

	/// <summary>
	/// The writer is fetched from the context on every call rather than stored in a field.
	/// </summary>
	private ElementWriter GetWriter()
	{
		return context.GetWriter();
	}
}
