/*
 * Turns a paragraph format's key/value properties into keywords, groups and flags on the emitter
 * that writer.GetRtfWriter() returns. WriteProperties walks the properties once and writes most
 * keys right away. Alignment, baseline, line spacing, direction and indents are only buffered in
 * the loop and written afterwards in a fixed order. WriteTabStops, WriteFont and the frame helpers
 * expand composite values, and the indent and tab helpers read the per-call fields that
 * WriteProperties sets. A limited mode lets only three keys through and skips the trailing
 * alignment, spacing and frame output.
 */
using System;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.XAttr;

internal sealed class DocPropertyEmitter
{
	[LinkAttribute]
	private readonly RtfDocumentWriter4 writer;

	/// <summary>
	/// Set at the start of each WriteProperties call and read by WriteIndents and WriteTabStops, so
	/// those helpers always reflect the call in progress.
	/// </summary>
	private bool limitedMode;

	/// <summary>
	/// isBidi, leftIndent and rightIndent are only collected in the property loop and written by
	/// WriteIndents after it, so the key order in d does not change the indent output.
	/// </summary>
	private bool isBidi;

	private int leftIndent;

	private int rightIndent;

	/// <summary>
	/// Starts each call as spacing 0 with rule Multiple. WriteLineSpacing writes nothing for
	/// spacing 0, so spacing only appears when key 1650 supplies a non-zero value.
	/// </summary>
	private LineSpacing2 lineSpacing;

	internal static bool isInitialized = false;

	internal DocPropertyEmitter(RtfDocumentWriter4 d)
	{
		writer = d;
	}

	/// <summary>
	/// e decides whether key 1000 is written, and x selects limited mode. Both the loop and the
	/// trailing output depend on x, so one call cannot mix the two modes.
	/// </summary>
	private void WriteProperties(ParagraphFormatData2 d, bool e, bool x)
	{
		limitedMode = x;
		isBidi = false;
		leftIndent = 0;
		rightIndent = 0;
		lineSpacing = new LineSpacing2(0, LineSpacingRule.Multiple);
		ParagraphAlignment paragraphAlignment = ParagraphAlignment.Left;
		BaselineAlignment baselineAlignment = BaselineAlignment.Auto;
		// The state saved here is restored at the very end, after every helper has read d. The
		// restore must stay last.
		int[] array = PropertyHelper.SaveState(d);
		for (int i = 0; i < d.GetPropertyCount(); i++)
		{
			int key = d.GetKey(i);
			// In limited mode only keys 1140, 1160 and 1170 (tab stops and the two indents) pass.
			// All other keys are skipped before their value is read.
			if (limitedMode && !IsLimitedModeProperty(key))
			{
				continue;
			}
			object obj = d.GetValue(i);
			switch (key)
			{
			// These keys are accepted but produce no output.
			case 1290:
			case 1292:
			case 1300:
			case 1302:
			case 1310:
			case 1430:
			case 10010:
				break;
			case 1510:
				baselineAlignment = (BaselineAlignment)obj;
				break;
			case 1410:
				// This key and keys 1260, 1090, 1080 and 1070 write the inverse of their boolean
				// value.
				GetWriter().WriteGroupKeyword(StringTable2.Lookup(-2076634799), !(bool)obj);
				break;
			case 1130:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076634636), (bool)obj);
				break;
			case 1470:
				if ((bool)obj)
				{
					GetWriter().WriteKeyword(StringTable2.Lookup(-2076634912), true);
				}
				else
				{
					GetWriter().WriteKeyword(StringTable2.Lookup(-2076634990), true);
				}
				break;
			case 1060:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076635120), (bool)obj);
				break;
			case 1030:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076631517), (bool)obj);
				break;
			case 1000:
				// Only written when the caller passes e = true. WriteParagraphStyle always does.
				if (e)
				{
					GetWriter().WriteKeyword(StringTable2.Lookup(-2076938063), (int)obj);
				}
				break;
			case 1170:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076634293), (int)obj);
				break;
			case 1200:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076634303), (int)obj);
				break;
			case 1220:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076634251), (int)obj);
				break;
			case 1205:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076631457), (int)obj);
				break;
			case 1225:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076631477), (int)obj);
				break;
			case 1165:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076631481), (int)obj);
				break;
			case 1155:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076631437), (int)obj);
				break;
			case 1175:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076631441), (int)obj);
				break;
			case 1210:
				GetWriter().WriteFlag(StringTable2.Lookup(-2076635134), (bool)obj);
				break;
			case 1230:
				GetWriter().WriteFlag(StringTable2.Lookup(-2076635076), (bool)obj);
				break;
			case 1650:
				lineSpacing = (LineSpacing2)obj;
				break;
			case 1260:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076634181), !(bool)obj);
				break;
			case 1090:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076634153), !(bool)obj);
				break;
			case 1080:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076634765), !(bool)obj);
				break;
			case 1240:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076634609), (bool)obj);
				break;
			case 1100:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076634513), (bool)obj);
				break;
			case 1250:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076635048), (bool)obj);
				break;
			case 1270:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076635001), (bool)obj);
				break;
			case 1580:
			{
				int num = (int)obj;
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076634561), num);
				break;
			}
			case 1040:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076631493), (bool)obj);
				break;
			case 1050:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076631308), (bool)obj);
				break;
			case 1280:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076634477), Convert.ToInt32(obj));
				break;
			case 1140:
				WriteTabStops((TabStopCollection)obj);
				break;
			case 1350:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076634862));
				BorderWriter.WriteBorder(writer, (Border)obj);
				break;
			case 1370:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076634837));
				BorderWriter.WriteBorder(writer, (Border)obj);
				break;
			case 1360:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076631346));
				BorderWriter.WriteBorder(writer, (Border)obj);
				break;
			case 1380:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076631321));
				BorderWriter.WriteBorder(writer, (Border)obj);
				break;
			case 1390:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076634772));
				BorderWriter.WriteBorder(writer, (Border)obj);
				break;
			case 1400:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076634723));
				BorderWriter.WriteBorder(writer, (Border)obj);
				break;
			case 1460:
			{
				Shading shading = (Shading)obj;
				ShadingWriter.WriteShading(writer, shading, StringTable2.Lookup(-2076634678), StringTable2.Lookup(-2076634867), StringTable2.Lookup(-2076634824), EnumNameTables2.TextureIndexName(shading.Texture));
				break;
			}
			case 1120:
			{
				int num2 = (int)obj;
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076613924), num2, 0);
				break;
			}
			case 1110:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076631397), (int)obj);
				break;
			case 1125:
				WriteFont((FontBuilder)obj);
				break;
			case 1320:
			{
				// The position is taken from d through its getter, not from obj. The Column value
				// produces no keyword, while key 1330 always writes its vertical keyword.
				RelativeHorizontalPosition relativeHorizontalPosition = d.GetRelativeHorizontalPosition();
				if (relativeHorizontalPosition != RelativeHorizontalPosition.Column)
				{
					GetWriter().WriteKeyword(EnumNameTables2.RelativeHorizontalPositionName(relativeHorizontalPosition));
				}
				break;
			}
			case 1330:
			{
				RelativeVerticalPosition relativeVerticalPosition = d.GetRelativeVerticalPosition();
				GetWriter().WriteKeyword(EnumNameTables2.RelativeVerticalPositionName(relativeVerticalPosition));
				break;
			}
			case 1520:
				// Keys 1520, 1340, 1500, 1490 and 1480 are written only for frame formats.
				// Otherwise they are silently dropped.
				if (d.IsFrameFormat())
				{
					GetWriter().WriteFlag(StringTable2.Lookup(-2076634712), (bool)obj);
				}
				break;
			case 1340:
				if (d.IsFrameFormat())
				{
					GetWriter().WriteKeyword(PropertyHelper.ToKeyword((WrapType)obj));
				}
				break;
			case 1500:
				if (d.IsFrameFormat())
				{
					GetWriter().WriteKeyword(StringTable2.Lookup(-2076634529), (int)obj);
				}
				break;
			case 1490:
				if (d.IsFrameFormat())
				{
					GetWriter().WriteKeyword(StringTable2.Lookup(-2076634545), (int)obj);
				}
				break;
			case 1480:
				if (d.IsFrameFormat())
				{
					GetWriter().WriteKeyword(EnumNameTables2.TextOrientationName((TextOrientation)obj));
				}
				break;
			case 1660:
				GetWriter().WriteFlag(StringTable2.Lookup(-2076634133), (bool)obj);
				break;
			case 1440:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076634577), Convert.ToInt32(obj), 0);
				break;
			case 1450:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076634345), (int)obj);
				break;
			case 1022:
				if ((bool)obj)
				{
					GetWriter().WriteKeyword(StringTable2.Lookup(-2076634391));
				}
				break;
			case 1560:
				isBidi = (bool)obj;
				break;
			case 1160:
				leftIndent = (int)obj;
				break;
			case 1150:
				rightIndent = (int)obj;
				break;
			case 1020:
				paragraphAlignment = (ParagraphAlignment)obj;
				break;
			case 1070:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076634814), !(bool)obj);
				break;
			case 1145:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076634332), (bool)obj);
				break;
			case 1585:
			{
				// The index from GetListIndex is written one higher, so index 0 is written as 1.
				int num3 = writer.GetDocument().GetListTable().GetListIndex((int)obj) + 1;
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076631497), num3);
				break;
			}
			case 1590:
				GetWriter().WriteKeyword(PropertyHelper.ToKeyword((LineDisplayMode)obj));
				break;
			}
		}
		// The direction keyword is omitted in limited mode and when ExportCompactSize is set.
		if (!x && !writer.GetSaveOptions().ExportCompactSize)
		{
			GetWriter().WriteKeyword(isBidi ? StringTable2.Lookup(-2076634650) : StringTable2.Lookup(-2076635062));
		}
		// Indents are written in both modes. In limited mode only the left-side pair goes out.
		WriteIndents();
		if (!x)
		{
			// When d.GetAutoSpaceDe() is true, the buffered alignment goes through MirrorAlignment
			// before being written.
			if (d.GetAutoSpaceDe())
			{
				paragraphAlignment = ParagraphFormatData2.MirrorAlignment(paragraphAlignment);
			}
			GetWriter().WriteKeyword(EnumNameTables2.ParagraphAlignmentName(paragraphAlignment));
			GetWriter().WriteKeyword(EnumNameTables2.BaselineAlignmentName(baselineAlignment));
			WriteLineSpacing();
			WriteFramePosition(d);
			WriteFrameSize(d);
		}
		PropertyHelper.RestoreState(d, array);
	}

	/// <summary>
	/// Writes the style's color index and pattern, then a group holding two keywords and the full
	/// property set (e true, x false), and closes the group so the properties stay inside it.
	/// </summary>
	private void WriteParagraphStyle(ParagraphFormatData2 d)
	{
		CellStyleInfo styleInfo = d.GetStyleInfo();
		GetWriter().WriteKeyword(StringTable2.Lookup(-2076635090), writer.GetColorTable().GetColorIndex(styleInfo.GetColor()));
		GetWriter().WriteKeyword(StringTable2.Lookup(-2076635040), PropertyHelper.ToKeyword(styleInfo.GetPattern()));
		GetWriter().StartGroup();
		GetWriter().WriteGroupKeyword(StringTable2.Lookup(-2076640074));
		GetWriter().WriteKeyword(StringTable2.Lookup(-2076631533));
		WriteProperties(d, e: true, x: false);
		GetWriter().EndGroup();
	}

	private void WriteIndents()
	{
		// The first keyword takes the right indent when bidi and the left otherwise, while the
		// second always takes the left. Example: bidi with left 100 and right 200 writes 200, 100,
		// then 100, 200 for the right-side pair.
		GetWriter().WriteKeyword(StringTable2.Lookup(-2076803373), isBidi ? rightIndent : leftIndent);
		GetWriter().WriteKeyword(StringTable2.Lookup(-2076634464), leftIndent);
		if (!limitedMode)
		{
			GetWriter().WriteKeyword(StringTable2.Lookup(-2076806867), isBidi ? leftIndent : rightIndent);
			GetWriter().WriteKeyword(StringTable2.Lookup(-2076634403), rightIndent);
		}
	}

	private void WriteLineSpacing()
	{
		// Zero spacing writes nothing, whatever the rule.
		if (lineSpacing.GetSpacing() == 0)
		{
			return;
		}
		switch (lineSpacing.GetRule())
		{
		// Exactly is written as a negative value with the same trailing keyword as the default
		// branch. Multiple stays positive and uses a different one. Example: 240 Exactly writes
		// -240.
		case LineSpacingRule.Exactly:
			GetWriter().WriteKeyword(StringTable2.Lookup(-2076634269), -lineSpacing.GetSpacing());
			GetWriter().WriteKeyword(StringTable2.Lookup(-2076640037));
			break;
		case LineSpacingRule.Multiple:
			GetWriter().WriteKeyword(StringTable2.Lookup(-2076634269), lineSpacing.GetSpacing());
			GetWriter().WriteKeyword(StringTable2.Lookup(-2076640044));
			break;
		default:
			GetWriter().WriteKeyword(StringTable2.Lookup(-2076634269), lineSpacing.GetSpacing());
			GetWriter().WriteKeyword(StringTable2.Lookup(-2076640037));
			break;
		}
	}

	private void WriteTabStops(TabStopCollection d)
	{
		// For each stop, the alignment keyword (for Right, Center and Decimal only) comes first,
		// then the limited-mode flag and the leader. The position keyword comes last, so it ends
		// each stop.
		for (int i = 0; i < d.Count; i++)
		{
			TabStop tabStop = d[i];
			switch (tabStop.Alignment)
			{
			case TabAlignment.Right:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076634422));
				break;
			case TabAlignment.Center:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076634425));
				break;
			case TabAlignment.Decimal:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076634842));
				break;
			}
			GetWriter().WriteKeyword(StringTable2.Lookup(-2076634362), limitedMode);
			GetWriter().WriteKeyword(EnumNameTables2.TabLeaderName(tabStop.Leader));
			// Bar stops and all other stops use different position keywords, and both carry the
			// position in twips.
			GetWriter().WriteKeyword((tabStop.Alignment == TabAlignment.Bar) ? StringTable2.Lookup(-2076634241) : StringTable2.Lookup(-2076634215), tabStop.GetPositionTwips());
		}
	}

	private void WriteFramePosition(ParagraphFormatData2 d)
	{
		WriteHorizontalPosition(d);
		WriteVerticalPosition(d);
	}

	private void WriteHorizontalPosition(ParagraphFormatData2 d)
	{
		if (d.HasHorizontalOffset())
		{
			// The keyword is chosen by the sign of the offset, but the offset is written
			// unchanged, so a negative value stays negative.
			GetWriter().WriteKeyword((d.GetHorizontalOffset() < 0) ? StringTable2.Lookup(-2076634738) : StringTable2.Lookup(-2076631361), d.GetHorizontalOffset());
		}
		// An alignment of None is treated as absent.
		if (d.HasHorizontalAlignment() && d.GetHorizontalAlignment() != HorizontalAlignment.None)
		{
			GetWriter().WriteKeyword(EnumNameTables2.HorizontalAlignmentName(d.GetHorizontalAlignment()));
		}
	}

	private void WriteVerticalPosition(ParagraphFormatData2 d)
	{
		if (d.HasVerticalOffset())
		{
			GetWriter().WriteKeyword((d.GetVerticalOffset() < 0) ? StringTable2.Lookup(-2076634689) : StringTable2.Lookup(-2076631381), d.GetVerticalOffset());
		}
		if (d.HasVerticalAlignment() && d.GetVerticalAlignment() != VerticalAlignment.None)
		{
			GetWriter().WriteKeyword(EnumNameTables2.VerticalAlignmentName(d.GetVerticalAlignment()));
		}
	}

	private void WriteFrameSize(ParagraphFormatData2 d)
	{
		// Frame size output applies to frame formats only.
		if (!d.IsFrameFormat())
		{
			return;
		}
		if (d.HasWrapDistance())
		{
			GetWriter().WriteKeyword(StringTable2.Lookup(-2076631401), d.GetWrapDistance());
		}
		if (d.HasRowHeight())
		{
			// AtLeast writes the height as is, Exactly writes it negated (300 becomes -300), and
			// any other rule writes 0.
			switch (d.GetHeightRule())
			{
			case HeightRule.AtLeast:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076631421), d.GetRowHeight());
				break;
			case HeightRule.Exactly:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076631421), -d.GetRowHeight());
				break;
			default:
				GetWriter().WriteKeyword(StringTable2.Lookup(-2076631421), 0);
				break;
			}
		}
	}

	private void WriteFont(FontBuilder d)
	{
		// A null font writes nothing. Color and pattern are always written; then a default font
		// adds one keyword and stops, and a font without custom data stops there.
		if (d == null)
		{
			return;
		}
		GetWriter().WriteKeyword(StringTable2.Lookup(-2076633797), writer.GetColorTable().GetColorIndex(d.GetColor()));
		GetWriter().WriteKeyword(StringTable2.Lookup(-2076633804), PropertyHelper.ToKeyword(d.GetPattern()));
		if (d.IsDefault())
		{
			GetWriter().WriteKeyword(StringTable2.Lookup(-2076640059));
			return;
		}
		if (!d.HasCustomData())
		{
			return;
		}
		GetWriter().WriteKeyword(StringTable2.Lookup(-2076640010));
		// The name's character count goes out as two bytes, low then high: a 300-character name
		// writes 44 then 1.
		GetWriter().WriteKeyword(StringTable2.Lookup(-2076633743), d.GetName().Length & 255);
		GetWriter().WriteKeyword(StringTable2.Lookup(-2076633743), d.GetName().Length >> 8 & 255);
		byte[] array = Encoding.Unicode.GetBytes(d.GetName());
		for (int i = 0; i < array.Length; i++)
		{
			GetWriter().WriteKeyword(StringTable2.Lookup(-2076633743), array[i]);
		}
		// The count is the UTF-16 byte count plus the two length bytes. For "Ab" that is 4 + 2 =
		// 6.
		GetWriter().WriteKeyword(StringTable2.Lookup(-2076633819), array.Length + 2);
		GetWriter().WriteKeyword(StringTable2.Lookup(-2076640027));
		// The first nine panose entries are written one value each, followed by a count of 9.
		for (int j = 0; j < 9; j++)
		{
			GetWriter().WriteKeyword(StringTable2.Lookup(-2076633757), (int)d.GetPanose()[j]);
		}
		GetWriter().WriteKeyword(StringTable2.Lookup(-2076633819), 9);
		GetWriter().WriteKeyword(StringTable2.Lookup(-2076639468));
		// Nine widths are written as two bytes each, low first, so the count is 18. Only the low
		// 16 bits of each width survive.
		for (int k = 0; k < 9; k++)
		{
			int num = Convert.ToInt32(d.GetWidths()[k]);
			GetWriter().WriteKeyword(StringTable2.Lookup(-2076633699), num & 255);
			GetWriter().WriteKeyword(StringTable2.Lookup(-2076633699), num >> 8 & 255);
		}
		GetWriter().WriteKeyword(StringTable2.Lookup(-2076633819), 18);
		GetWriter().WriteKeyword(StringTable2.Lookup(-2076639429));
		// Nine signature ints are written as four little-endian bytes each, giving the 36 in the
		// count.
		for (int l = 0; l < 9; l++)
		{
			int num2 = d.GetSignature()[l];
			GetWriter().WriteKeyword(StringTable2.Lookup(-2076633770), num2 & 255);
			GetWriter().WriteKeyword(StringTable2.Lookup(-2076633770), num2 >> 8 & 255);
			GetWriter().WriteKeyword(StringTable2.Lookup(-2076633770), num2 >> 16 & 255);
			GetWriter().WriteKeyword(StringTable2.Lookup(-2076633770), num2 >> 24 & 255);
		}
		GetWriter().WriteKeyword(StringTable2.Lookup(-2076633819), 36);
	}

	/// <summary>
	/// The whitelist used in limited mode.
	/// </summary>
	private static bool IsLimitedModeProperty(int d)
	{
		switch (d)
		{
		case 1140:
		case 1160:
		case 1170:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Every keyword goes through the emitter from writer.GetRtfWriter() rather than through writer
	/// itself.
	/// </summary>
	private Emitter GetWriter()
	{
		return writer.GetRtfWriter();
	}
}
