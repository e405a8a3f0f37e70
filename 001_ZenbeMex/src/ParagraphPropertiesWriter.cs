/*
 * Serializes paragraph formatting and table styles into a binary stream of gck-tagged records.
 * WriteParagraph stores the right-to-left flag and table flags before handing the format to the
 * base class. WriteProperties walks the current property collection eotq and writes each known key
 * as its record; other keys are looked up in propertyMap or else dropped. WriteTableStyle reuses
 * WriteProperties for the base style and for each active conditional style, swapping eotq between
 * them.
 */
using System;
using ZenbeMex;

internal sealed class ParagraphPropertiesWriter : vnq {
	private static readonly CharMapTable propertyMap;

	/// <summary>
	/// Set by WriteParagraph; while null, no table records are written. WriteTableStyle resets
	/// neither this nor isRightToLeft.
	/// </summary>
	private ChangeFlags tableFlags;

	private bool isRightToLeft;

	/// <summary>
	/// Must match the cases of WriteSpecialProperty, which throws for any other key.
	/// </summary>
	private static readonly int[] specialProperties;

	internal ParagraphPropertiesWriter(DocumentContext context) : base(context)
	{
	}

	static ParagraphPropertiesWriter()
	{
		propertyMap = new CharMapTable();
		specialProperties = new int[] { 1174, 1172, 1288, 1522 };
		// Extra keys resolved by WriteMappedProperty when WriteProperties has no case for them.
		propertyMap.edox(17496, 1205);
		propertyMap.edox(17497, 1225);
		propertyMap.edox(17495, 1175);
		propertyMap.edox(17494, 1165);
		propertyMap.edox(17493, 1155);
	}

	internal ipy WriteParagraph(ParagraphFormat2 format, ChangeFlags flags, bool rightToLeft)
	{
		isRightToLeft = rightToLeft;
		tableFlags = flags;
		return new ipy(format.cghe(), this.eoua((PropertyCollection)format));
	}

	internal byte[] WriteTableStyle(TableStyle style)
	{
		// Rewinds the shared writer so the style's bytes start at offset 0; the result comes from
		// eoua() once all writes are done.
		eotr.BaseStream.Position = 0L;
		eotq = style.fiuu();
		WriteProperties();
		foreach (ConditionalStyle conditional in style.ConditionalStyles.fcwx())
		{
			if (conditional.fcwk())
			{
				// The position returned by the PCnf write is passed back to eoua after the
				// conditional's properties are written, so those writes must stay between the two
				// calls.
				long position = this.eoua(gck.PCnf, conditional.fcwi());
				eotq = conditional.fcwj();
				WriteProperties();
				this.eoua(position);
			}
		}
		return this.eoua();
	}

	protected override void WriteProperties()
	{
		this.eoua(specialProperties);
		for (int i = 0; i < eotq.bedi(); i++)
		{
			int key = eotq.bedq(i);
			object value = eotq.bedp(i);
			this.eoua(key);
			switch (key)
			{
			case 1000:
				// The style index is written only when eoue() is true and the value passes
				// IsWithinLimit; otherwise the key is dropped.
				if (!eoue() || !DocumentHelpers.IsWithinLimit((int)value))
				{
					continue;
				}
				eoud(gck.PIstd, value);
				continue;
			case 1125:
				WriteNumberingRevision();
				continue;
			case 1020:
				WriteAlignment((ParagraphAlignment)value);
				continue;
			case 1030:
				this.eoua(gck.PFSideBySide, value);
				continue;
			case 1040:
				this.eoua(gck.PFKeep, value);
				continue;
			case 1050:
				this.eoua(gck.PFKeepFollow, value);
				continue;
			case 1060:
				this.eoua(gck.PFPageBreakBefore, value);
				continue;
			case 1070:
				this.eoua(gck.PFKinsoku, value);
				continue;
			case 1080:
				this.eoua(gck.PFWordWrap, value);
				continue;
			case 1090:
				this.eoua(gck.PFOverflowPunct, value);
				continue;
			case 1100:
				this.eoua(gck.PFTopLinePunct, value);
				continue;
			case 1110:
				eoub(gck.PIlvl, value);
				continue;
			case 1120:
				eoud(gck.PIlfo, value);
				continue;
			case 1130:
				this.eoua(gck.PFNoLineNumb, value);
				continue;
			case 1140:
				TabStopCollection tabStops = GetFormat().cgic();
				// Tab stops are written here only when the collection exists and fiyb() is false.
				// Special key 1172 writes them only when fiyb() is true, so the two paths never
				// both write the same collection.
				if (tabStops == null || tabStops.fiyb())
				{
					continue;
				}
				ocj.dbkw(tabStops, eotr);
				continue;
			case 1150:
				// Under right-to-left the indent records swap: key 1150 normally becomes
				// PDxaRight80 but becomes PDxaLeft80 when isRightToLeft is set.
				WriteIndent((int)value, gck.PDxaRight80, gck.PDxaLeft80);
				continue;
			case 1160:
				WriteIndent((int)value, gck.PDxaLeft80, gck.PDxaRight80);
				continue;
			case 1170:
				eoud(gck.PDxaLeft180, value);
				continue;
			case 1200:
				eoud(gck.PDyaBefore, value);
				continue;
			case 1210:
				this.eoua(gck.PFBeforeAuto, value);
				continue;
			case 1220:
				eoud(gck.PDyaAfter, value);
				continue;
			case 1230:
				this.eoua(gck.PFAfterAuto, value);
				continue;
			case 1240:
				this.eoua(gck.PFAutoSpaceDE, value);
				continue;
			case 1250:
				this.eoua(gck.PFAutoSpaceDN, value);
				continue;
			case 1260:
				this.eoua(gck.PFUsePgsuSettings, value);
				continue;
			case 1270:
				this.eoua(gck.PFAdjustRight, value);
				continue;
			case 1280:
				eoub(gck.POutLvl, value);
				continue;
			case 1350:
				eouh(gck.PBrcTop80, value);
				continue;
			case 1360:
				eouh(gck.PBrcLeft80, value);
				continue;
			case 1370:
				eouh(gck.PBrcBottom80, value);
				continue;
			case 1380:
				eouh(gck.PBrcRight80, value);
				continue;
			case 1390:
				eouh(gck.PBrcBetween80, value);
				continue;
			case 1400:
				eouh(gck.PBrcBar80, value);
				continue;
			case 1410:
				this.eoua(gck.PFNoAutoHyph, value);
				continue;
			case 1430:
				int height = ((LineSpacing)value).bcnp();
				// When bcno() is 0, bit 15 is set, so a height of 240 becomes 33008.
				if ((int)((LineSpacing)value).bcno() == 0)
				{
					height |= 32768;
				}
				eotr.dkev(gck.PWHeightAbs, height);
				continue;
			case 1440:
				// Position and line count are packed as position | lines << 3, so position 1 with
				// 3 lines gives 25. Key 1450 has no case and isn't in propertyMap, so the line
				// count is written only here.
				DropCapPosition dropCap = (DropCapPosition)eotq.eeky(1440);
				int lines = (int)eotq.eeky(1450);
				int dropCapValue = (int)dropCap | lines << 3;
				eotr.dkev(gck.PDcs, dropCapValue);
				continue;
			case 1460:
				// A TextureNil shading writes nothing.
				if (((Shading)value).Texture == TextureIndex.TextureNil)
				{
					continue;
				}
				eouj(gck.PShd, value);
				continue;
			case 1470:
				this.eoua(gck.PFWidowControl, value);
				continue;
			case 1480:
				eoud(gck.PFrameTextFlow, value);
				continue;
			case 1490:
				eoud(gck.PDyaFromText, value);
				continue;
			case 1500:
				eoud(gck.PDxaFromText, value);
				continue;
			case 1510:
				eoud(gck.PWAlignFont, value);
				continue;
			case 1520:
				this.eoua(gck.PFLockAnchor, value);
				continue;
			case 1560:
				this.eoua(gck.PFBiDi, (object)(bool)value);
				continue;
			case 1660:
				this.eoua(gck.PFNoAllowOverlap, value);
				continue;
			case 1145:
				this.eoua(gck.PFMirrorIndents, (object)(bool)value);
				continue;
			case 1585:
				eoue(gck.PIpgp, value);
				continue;
			case 1590:
				eoub(gck.PTtwo, (object)(int)value);
				continue;
			}
			// Keys with neither a case nor a map entry are skipped without output.
			WriteMappedProperty(key, value);
		}
		eouc();
		// PFInTable and PItap both depend on revisionCount and are written only when it is
		// non-zero.
		if (tableFlags != null)
		{
			if (tableFlags.ctfo)
			{
				eotr.dkeu(gck.PSubTableEndOfCell, tableFlags.ctfo);
			}
			if (tableFlags.hasDeleted)
			{
				eotr.dkeu(gck.PSubTableEndOfRow, tableFlags.hasDeleted);
			}
			if (tableFlags.revisionCount != 0)
			{
				eotr.dkeu(gck.PFInTable, true);
			}
			if (tableFlags.hasInserted)
			{
				eotr.dkeu(gck.PFTtp, tableFlags.hasInserted);
			}
			if (tableFlags.revisionCount != 0)
			{
				eotr.dkex(gck.PItap, tableFlags.revisionCount);
			}
		}
		eoud(gck.PDxaRight, 1150);
		eoud(gck.PDxaLeft, 1160);
		eoud(gck.PDxaLeft1, 1170);
		eouc(gck.PJc, 1020);
		this.eoua(gck.PNoSpaceBetweenSameStyle, 1022);
		eouf(gck.PRsid, 1580);
		this.eoua(gck.PPropRMark, gck.PWall);
	}

	protected override void WriteSpecialProperty(int key)
	{
		switch (key)
		{
		case 1522:
			// PShdEx is skipped for TextureNil shading, but the five border records are always
			// written.
			if (GetFormat().cgjn().Texture != TextureIndex.TextureNil)
			{
				eoul(gck.PShdEx, 1460);
			}
			eouj(gck.PBrcTop, 1350);
			eouj(gck.PBrcLeft, 1360);
			eouj(gck.PBrcBottom, 1370);
			eouj(gck.PBrcRight, 1380);
			eouj(gck.PBrcBetween, 1390);
			return;
		case 1288:
			this.eoua(gck.PDxaAbs, 1292, 1290);
			eoub(gck.PDyaAbs, 1302, 1300);
			eoud(gck.PDxaWidth, 1310);
			eouc(gck.PPc, 1320, 1330);
			eouc(gck.PWr, 1340);
			return;
		case 1172:
			TabStopCollection tabStops = GetFormat().cgic();
			if (tabStops != null && tabStops.fiyb())
			{
				ocj.dbkw(tabStops, eotr);
				return;
			}
			break;
		case 1174:
			WriteLineSpacing();
			return;
		default:
			throw new InvalidOperationException(string.Format(StringTable.cgza(1247573023), key));
		}
	}

	private bool WriteMappedProperty(int key, object value)
	{
		int sprm = propertyMap.edpb(key);
		// int.MinValue marks a key with no mapping.
		if (sprm != int.MinValue)
		{
			eoud((gck)sprm, (object)(int)value);
			return true;
		}
		return false;
	}

	private void WriteAlignment(ParagraphAlignment alignment)
	{
		if (isRightToLeft)
		{
			// Right-to-left paragraphs have their alignment mapped through cghj before it is
			// written.
			alignment = ParagraphFormat2.cghj(alignment);
		}
		eotr.dkeu(gck.PJc80, (int)alignment);
	}

	private void WriteIndent(int value, gck normal, gck mirrored)
	{
		gck sprm = isRightToLeft ? mirrored : normal;
		eotr.dkev(sprm, value);
	}

	private void WriteLineSpacing()
	{
		// Nothing is written when key 1650 is absent. Exact spacing is stored negated, and a
		// trailing 1 marks Multiple: exactly 240 writes -240 then 0, while multiple 360 writes 360
		// then 1.
		if (eotq.bedm(1650))
		{
			LineSpacingAttr spacing = (LineSpacingAttr)eotq.eeky(1650);
			int value = spacing.GetSpacingRule() == LineSpacingRule.Exactly ? -spacing.GetSpacingValue() : spacing.GetSpacingValue();
			eotr.dkeu(gck.PDyaLine);
			eotr.Write((short)value);
			eotr.Write((short)(spacing.GetSpacingRule() == LineSpacingRule.Multiple ? 1 : 0));
		}
	}

	private void WriteNumberingRevision()
	{
		TabStopData revision = GetFormat().cghy();
		if (revision == null)
		{
			return;
		}
		if (revision.epvb())
		{
			eotr.dkeu(gck.PFNumRMIns, true);
		}
		if (revision.epuz())
		{
			// Fixed layout: byte 128, a flag byte, a zero byte, a short, the erfc data, nine epvd
			// entries, nine byte-sized epve entries, a zero short, nine epvf entries, then epvg
			// written by bamx with 64. Order and sizes must stay as they are.
			eotr.dkeu(gck.PNumRM);
			eotr.Write((byte)128);
			eotr.Write((byte)(revision.epvc() ? 1 : 0));
			eotr.Write((byte)0);
			eotr.Write((short)eots.euzu(revision.erfb()));
			mvn.cxll(revision.erfc(), (System.IO.BinaryWriter)eotr);
			for (int i = 0; i < 9; i++)
			{
				eotr.Write(revision.epvd()[i]);
			}
			for (int i = 0; i < 9; i++)
			{
				eotr.Write((byte)(int)revision.epve()[i]);
			}
			eotr.Write((short)0);
			for (int i = 0; i < 9; i++)
			{
				eotr.Write(revision.epvf()[i]);
			}
			ImageFileWriter.bamx(revision.epvg(), (System.IO.BinaryWriter)eotr, 64);
		}
	}

	private ParagraphFormat2 GetFormat()
	{
		// Throws InvalidCastException when the current collection is not a ParagraphFormat2.
		return (ParagraphFormat2)eotq;
	}
}
