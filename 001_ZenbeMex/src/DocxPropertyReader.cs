/*
 * Reads the children of a paragraph property element through the context's WordsFieldReader and
 * stores each recognised one in a ParagraphFormat2 under an integer key. Frame, spacing,
 * indentation, tab and border children each get their own nested reader. ReadProperties is the
 * entry point: it dispatches each child by comparing its name with StringTable entries, and sends
 * unmatched names first to the abstract HandleUnknownField and then to the field writer. It
 * returns whether a section child was met; section starts go through StartNewSection, which hands
 * the paragraph's parent section to the context and the SectionWriter. A CompatibilityFixer taken
 * from the context is passed to the length readers, and some properties flag it along the way.
 */
using System;

/// <summary>
/// Common code to read properties of elements from Flat OPC and OOXML.
/// </summary>
internal abstract class DocxPropertyReader
{
	/// <summary>
	/// Receives run-level children from ReadProperties and from the deleted-mark path; it is only
	/// stored here and never replaced.
	/// </summary>
	private readonly FieldWriter fieldWriter;
	/// <summary>
	/// Called by StartNewSection with the context and the parent section's fimt() value.
	/// </summary>
	private readonly SectionWriter sectionWriter;

	/// <summary>
	/// Neither writer is checked for null here, so a null only throws once a child that needs that
	/// writer is met.
	/// </summary>
	protected DocxPropertyReader(FieldWriter fieldWriter, SectionWriter sectionWriter)
	{
		this.fieldWriter = fieldWriter;
		this.sectionWriter = sectionWriter;
	}

	/// <summary>
	/// Walks the children of the current element until aaux returns false. For each child the if
	/// chain picks the first matching name, so exactly one branch handles it. Returns true only if
	/// a section child was met, and the deleted-mark path returns the same kind of flag.
	/// </summary>
	internal bool ReadProperties(Cell2 context, ParagraphFormat2 format, RunFormat runFormat)
	{
		// When this condition holds, no paragraph format keys are written at all; only section
		// starts and two run-related names are acted on.
		if (context.dawu().fgqp())
		{
			return this.ReadDeletedMarkProperties(context, runFormat);
		}

		string name;
		WordsFieldReader reader;
		CompatibilityFixer fixer;

		bool hasSection = false;

		// Reader and fixer are fetched once from the context and shared by every branch and nested
		// reader in this pass.
		reader = context.abfq();
		fixer = context.dawv();

		while (reader.aaux(StringTable.cgza(1247593286)))
		{
			name = reader.aavj();
			if (name == StringTable.cgza(1247653372))
			{
				// Slot 1 of daxb() supplies the fallback: its fiuj() value, or 0 when that slot is
				// null. dawi then resolves the read value against it before the result is stored
				// under key 1000.
				ZenbeMex.Style style = context.daxb()[1];
				int defaultValue = style != null ? style.fiuj() : 0;
				int styleIndex = context.dawi(reader.ReadCurrentValue(), defaultValue);
				format.eekw(1000, styleIndex);
			}
			else if (name == StringTable.cgza(1247783041))
			{
				// This name and one later branch both delegate to ReadParagraphProperties, which
				// reads a nested element and may record a value in context.daug.
				this.ReadParagraphProperties(context, format);
			}
			else if (name == StringTable.cgza(1247568888))
			{
				// The section is started as soon as this child is met, and the remaining children
				// are still read into the same format afterwards.
				this.StartNewSection(context);
				hasSection = true;
			}
			else if (name == StringTable.cgza(1247783036))
			{
				format.eekw(1050, reader.ReadBoolValue());
			}
			else if (name == StringTable.cgza(1247783021))
			{
				format.eekw(1080, reader.ReadBoolValue());
			}
			else if (name == StringTable.cgza(1247652963))
			{
				// This child is read only to report formatting loss; nothing is stored in the
				// format.
				reader.ReportFormattingLoss();
			}
			else if (name == StringTable.cgza(1247783006))
			{
				format.eekw(1040, reader.ReadBoolValue());
			}
			else if (name == StringTable.cgza(1247782990))
			{
				format.eekw(1670, reader.ReadBoolValue());
				// Besides storing the value under 1670, this child calls cetm(true) on the fixer
				// whether the read boolean is true or false.
				fixer.cetm(true);
			}
			else if (name == StringTable.cgza(1247782974))
			{
				format.eekw(1060, reader.ReadBoolValue());
			}
			else if (name == StringTable.cgza(1247782944))
			{
				format.eekw(1660, reader.ReadBoolValue());
			}
			else if (name == StringTable.cgza(1247782922))
			{
				// Frame, spacing, indentation, tab and border children are each handed to a
				// dedicated reader below, which loops over that child's own content.
				ReadFrameProperties(reader, format, fixer);
			}
			else if (name == StringTable.cgza(1247782916))
			{
				format.eekw(1070, reader.ReadBoolValue());
			}
			else if (name == StringTable.cgza(1247650358))
			{
				ReadSpacing(reader, format, fixer);
			}
			else if (name == StringTable.cgza(1247784950))
			{
				format.eekw(1470, reader.ReadBoolValue());
			}
			else if (name == StringTable.cgza(1247784923))
			{
				format.eekw(1100, reader.ReadBoolValue());
			}
			else if (name == StringTable.cgza(1247653698))
			{
				this.ReadParagraphProperties(context, format);
			}
			else if (name == StringTable.cgza(1247652941))
			{
				format.eekw(1585, reader.ReadIntValue());
			}
			else if (name == StringTable.cgza(1247784904))
			{
				format.eekw(1130, reader.ReadBoolValue());
			}
			else if (name == StringTable.cgza(1247784886))
			{
				format.eekw(1410, reader.ReadBoolValue());
			}
			else if (name == StringTable.cgza(1247784827))
			{
				ReadBorders(reader, format);
			}
			else if (name == StringTable.cgza(1247784816))
			{
				ReadTabs(reader, format, fixer);
			}
			else if (name == StringTable.cgza(1247650051))
			{
				format.eekw(1560, reader.ReadBoolValue());
			}
			else if (name == StringTable.cgza(1247650496))
			{
				format.eekw(1460, reader.ReadShading());
			}
			else if (name == StringTable.cgza(1247784813))
			{
				ReadIndentation(reader, format, fixer);
			}
			else if (name == StringTable.cgza(1247595861))
			{
				// This child goes to the field writer together with the run format instead of
				// being stored in the paragraph format.
				fieldWriter.aenv(context, runFormat);
			}
			else if (name == StringTable.cgza(1247784795))
			{
				format.eekw(1090, reader.ReadBoolValue());
			}
			else if (name == StringTable.cgza(1247786888))
			{
				// StyleConverter.eslv also receives the fixer, so converting this value can
				// involve compatibility state.
				format.eekw(1480, StyleConverter.eslv(reader.ReadCurrentValue(), fixer));
			}
			else if (name == StringTable.cgza(1247650243))
			{
				format.eekw(1510, PropertyConverter.ezex(reader.ReadCurrentValue()));
			}
			else if (name == StringTable.cgza(1247784783))
			{
				format.eekw(1145, reader.ReadBoolValue());
			}
			else if (name == StringTable.cgza(1247784755))
			{
				format.eekw(1240, reader.ReadBoolValue());
			}
			else if (name == StringTable.cgza(1247784737))
			{
				format.eekw(1250, reader.ReadBoolValue());
			}
			else if (name == StringTable.cgza(1247650316))
			{
				format.eekw(1260, reader.ReadBoolValue());
			}
			else if (name == StringTable.cgza(1247784698))
			{
				// The integer is cast straight to OutlineLevel, so whatever number is read is
				// stored as that enum value.
				format.eekw(1280, (ZenbeMex.OutlineLevel)reader.ReadIntValue());
			}
			else if (name == StringTable.cgza(1247784860))
			{
				format.eekw(1130, reader.ReadBoolValue());
			}
			else if (name == StringTable.cgza(1247784727))
			{
				format.eekw(1270, reader.ReadBoolValue());
			}
			else if (name == StringTable.cgza(1247784681))
			{
				format.eekw(1022, reader.ReadBoolValue());
			}
			else if (name == StringTable.cgza(1247650751))
			{
				// This uses the same converter name as the next branch, but this overload also
				// takes the fixer.
				format.eekw(1020, PropertyConverter.ezew(reader.ReadCurrentValue(), fixer));
			}
			else if (name == StringTable.cgza(1247784657))
			{
				format.eekw(1590, PropertyConverter.ezew(reader.ReadCurrentValue()));
			}
			else
			{
				// Unknown names go to the subclass first; the field writer is called with true
				// only when the subclass returns false.
				if (!HandleUnknownField(reader.aavj(), context, format, runFormat))
				{
					fieldWriter.aenv(context, runFormat, true);
				}
			}
		}

		return hasSection;
	}

	/// <summary>
	/// Some tags like sectPr and section breaks might be inside formatting of a deleted or inserted paragraph mark
	/// They are still processed even though text of an empty paragraph with the deleted mark is not read.
	/// </summary>
	private bool ReadDeletedMarkProperties(Cell2 context, RunFormat runFormat)
	{
		bool hasSection = false;
		WordsFieldReader reader = context.abfq();

		// Uses the same end name as ReadProperties, so it walks the same element's children but
		// acts on only three names.
		while (reader.aaux(StringTable.cgza(1247593286)))
		{
			if (reader.aavj() == StringTable.cgza(1247568888))
			{
				this.StartNewSection(context);
				hasSection = true;
			}
			else if (reader.aavj() == StringTable.cgza(1247024145) || reader.aavj() == StringTable.cgza(1247024161))
			{
				// Either of these two names goes to the field writer with false, unlike the true
				// passed for unknown names in ReadProperties.
				fieldWriter.aenv(context, runFormat, false);
			}
			else
			{
				// Every other child only produces a base warning, so its formatting is not kept.
				reader.ReportBaseWarning();
			}
		}

		return hasSection;
	}

	private void StartNewSection(Cell2 context)
	{
		// If the current node is not a Paragraph or has no parent section, nothing happens here,
		// yet ReadProperties still reports a section.
		ZenbeMex.Paragraph paragraph = context.dawm() as ZenbeMex.Paragraph;

		if (paragraph != null && paragraph.ParentSection != null)
		{
			// dauj receives the parent section's fimt() result before the section writer is called
			// with the same value.
			context.dauj.eeky(paragraph.ParentSection.fimt());
			sectionWriter.dhfz(context, paragraph.ParentSection.fimt());

			//if we have something on the section, we need to start a new one
			if (context.dauj.bedi() > 0)
			{
				// As we revert this section back to the document (creating a new section),
				// we need to clear section content now explicitly. Otherwise it can
				// be duplicated later in insufficient protection cases.
				context.daxa().bedj();
				// daxa() is cleared before it is handed to dauj.eeky, and dauj is cleared
				// afterwards, so both have been emptied with bedj by the end of this branch.
				context.dauj.eeky(context.daxa());
				context.dauj.bedj();
			}
		}
	}

	internal void ReadParagraphProperties(Cell2 context, ParagraphFormat2 format)
	{
		WordsFieldReader reader = context.abfq();
		this.ReadTokenProperties(reader, format);

		// A zero cghs() result is skipped, so only non-zero values are added to daug.
		if (format.cghs() != 0)
		{
			context.daug.Add(format.cghs());
		}
	}

	/// <summary>
	/// Each pair of names maps to the same key. Names that match nothing are skipped without a
	/// warning.
	/// </summary>
	private static void ReadFrameProperties(WordsFieldReader reader, ParagraphFormat2 format, CompatibilityFixer fixer)
	{
		string name;
		// Height rule and height arrive as separate children, so they are collected first and
		// combined after the loop.
		bool hasHeight = false;
		ZenbeMex.HeightRule heightRule = ZenbeMex.HeightRule.AtLeast;
		int height = 0;

		while (reader.aavb())
		{
			name = reader.aavj();
			if (name == StringTable.cgza(1247784634) || name == StringTable.cgza(1247784536))
			{
				format.eekw(1440, PropertyConverter.ezey(reader.aavm()));
			}
			else if (name == StringTable.cgza(1247784628) || name == StringTable.cgza(1247784614))
			{
				format.eekw(1320, PropertyConverter.ezfb(reader.aavm()));
			}
			else if (name == StringTable.cgza(1247784592) || name == StringTable.cgza(1247784578))
			{
				format.eekw(1330, PropertyConverter.ezfc(reader.aavm()));
			}
			else if (name == StringTable.cgza(1247784572) || name == StringTable.cgza(1247784482))
			{
				format.eekw(1290, PropertyConverter.ezfa(reader.aavm()));
			}
			else if (name == StringTable.cgza(1247784558) || name == StringTable.cgza(1247784477))
			{
				format.eekw(1300, PropertyConverter.ezez(reader.aavm()));
			}
			else if (name == StringTable.cgza(1247650742) || name == StringTable.cgza(1247784503))
			{
				heightRule = PropertyConverter.ezfe(reader.aavm());
				hasHeight = true;
			}
			else if (name == StringTable.cgza(1247785915))
			{
				format.eekw(1450, reader.aavn());
			}
			else if (name == "h")
			{
				height = reader.ReadRoundedLength(fixer);
				hasHeight = true;
			}
			else if (name == "w")
			{
				format.eekw(1310, reader.ReadRoundedLength(fixer));
			}
			else if (name == "x")
			{
				format.eekw(1292, reader.ReadRoundedLength(fixer));
			}
			else if (name == "y")
			{
				format.eekw(1302, reader.ReadRoundedLength(fixer));
			}
			else if (name == StringTable.cgza(1247784516) || name == StringTable.cgza(1247736765))
			{
				format.eekw(1500, reader.ReadRoundedLength(fixer));
			}
			else if (name == StringTable.cgza(1247784521) || name == StringTable.cgza(1247736744))
			{
				format.eekw(1490, reader.ReadRoundedLength(fixer));
			}
			else if (name == StringTable.cgza(1247595715))
			{
				format.eekw(1340, PropertyConverter.ezfd(reader.aavm()));
			}
			else if (name == StringTable.cgza(1247784456) || name == StringTable.cgza(1247784447))
			{
				format.eekw(1520, reader.ReadBoolFromCurrent());
			}
		}

		// A LineSpacing is built when either part was seen. A rule alone gives height 0, and "h"
		// alone keeps the AtLeast default; for example, an h read as 300 gives
		// LineSpacing(AtLeast, 300).
		if (hasHeight)
		{
			format.eekw(1430, new LineSpacing(heightRule, height));
		}
	}

	/// <summary>
	/// Variants that call fixer.cetk() first store to the same key as their plain counterparts, so
	/// the fixer call is the only difference between them.
	/// </summary>
	private static void ReadIndentation(WordsFieldReader reader, ParagraphFormat2 format, CompatibilityFixer fixer)
	{
		while (reader.aavb())
		{
			string name = reader.aavj();
			if (name == StringTable.cgza(1247104941))
			{
				format.eekw(1160, reader.ReadRoundedLength(fixer));
			}
			else if (name == StringTable.cgza(1246911068))
			{
				fixer.cetk();
				format.eekw(1160, reader.ReadRoundedLength(fixer));
			}
			else if (name == StringTable.cgza(1247259727))
			{
				format.eekw(1150, reader.ReadRoundedLength(fixer));
			}
			else if (name == StringTable.cgza(1247105901))
			{
				fixer.cetk();
				format.eekw(1150, reader.ReadRoundedLength(fixer));
			}
			else if (name == StringTable.cgza(1247784429) || name == StringTable.cgza(1247609515))
			{
				format.eekw(1170, reader.ReadRoundedLength(fixer));
			}
			else if (name == StringTable.cgza(1247739781))
			{
				// This name stores the negated length under 1170, the key its neighbours fill with
				// positive values; for example, a read length of 360 is stored as -360.
				format.eekw(1170, -reader.ReadRoundedLength(fixer));
			}
			else if (name == StringTable.cgza(1247784413) || name == StringTable.cgza(1247784397))
			{
				format.eekw(1165, reader.aavn());
			}
			else if (name == StringTable.cgza(1247784380))
			{
				fixer.cetk();
				format.eekw(1165, reader.aavn());
			}
			else if (name == StringTable.cgza(1247784355) || name == StringTable.cgza(1247784338))
			{
				format.eekw(1155, reader.aavn());
			}
			else if (name == StringTable.cgza(1247784320))
			{
				fixer.cetk();
				format.eekw(1155, reader.aavn());
			}
			else if (name == StringTable.cgza(1247784305) || name == StringTable.cgza(1247784292))
			{
				format.eekw(1175, reader.aavn());
			}
			else if (name == StringTable.cgza(1247784269) || name == StringTable.cgza(1247784242))
			{
				// This branch is negated like the length branch above, so a value of 240 read here
				// is stored under 1175 as -240.
				format.eekw(1175, -reader.aavn());
			}
			else
			{
				// Unlike the frame, spacing, tab and border readers, this reader raises an
				// UnexpectedContent warning for any unmatched name, carrying that name.
				reader.EmitWarning(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.Nrx, reader.aavj());
			}
		}
	}

	private static void ReadSpacing(WordsFieldReader reader, ParagraphFormat2 format, CompatibilityFixer fixer)
	{
		string name;
		// Line value and rule are gathered into one attribute object. It is stored only if a line
		// value was seen, so a rule given alone is dropped.
		LineSpacingAttr lineSpacing = LineSpacingAttr.Default();
		bool hasLine = false;
		while (reader.aavb())
		{
			name = reader.aavj();
			if (name == StringTable.cgza(1246931023))
			{
				// SetIfNonNegative drops negative lengths, while 0 is still stored.
				SetIfNonNegative(format, 1200, reader.ReadRoundedLength(fixer));
			}
			else if (name == StringTable.cgza(1247784186) || name == StringTable.cgza(1247784230))
			{
				format.eekw(1205, reader.aavn());
			}
			else if (name == StringTable.cgza(1247784127) || name == StringTable.cgza(1247784175))
			{
				// Only values accepted by IsPresetName are read as booleans. Any other value is
				// reported as minor formatting loss, with the value and the name formatted into
				// the message.
				if (ValueConverters.IsPresetName(reader.aavm()))
				{
					format.eekw(1210, reader.ReadBoolFromCurrent());
				}
				else
				{
					reader.EmitWarning(ZenbeMex.WarningType.MinorFormattingLoss, ZenbeMex.WarningSource.Docx, string.Format(StringTable.cgza(1247784031), reader.aavm(), reader.aavj()));
				}
			}
			else if (name == StringTable.cgza(1246931027))
			{
				SetIfNonNegative(format, 1220, reader.ReadRoundedLength(fixer));
			}
			else if (name == StringTable.cgza(1247784102) || name == StringTable.cgza(1247784212))
			{
				format.eekw(1225, reader.aavn());
			}
			else if (name == StringTable.cgza(1247784085) || name == StringTable.cgza(1247784151))
			{
				format.eekw(1230, reader.ReadBoolFromCurrent());
			}
			else if (name == StringTable.cgza(1247263810))
			{
				lineSpacing.SetSpacingValue(reader.ReadRoundedLength(fixer));
				hasLine = true;
			}
			else if (name == StringTable.cgza(1247784062) || name == StringTable.cgza(1247784047))
			{
				lineSpacing.SetSpacingRule(PropertyConverter.ezff(reader.aavm()));
			}
		}

		if (hasLine)
		{
			NormalizeLineSpacing(lineSpacing);
			// The value is normalised first and then stored through the indexer rather than
			// through eekw.
			format[1650] = lineSpacing;
		}
	}

	// Brings the line spacing in line with Word's handling of such values.
	private static void NormalizeLineSpacing(LineSpacingAttr value)
	{
		// Casting through short keeps only the low 16 bits as a signed value: 40000 becomes
		// -25536, and 65536 becomes 0.
		value.SetSpacingValue((int)(short)value.GetSpacingValue());

		// A negative line height stands for exact spacing, as Word handles it.
		if (value.GetSpacingValue() < 0)
		{
			// Math.Abs cannot overflow here because the value fits in a short; for example, -25536
			// becomes 25536 and the rule is forced to Exactly.
			value.SetSpacingValue(Math.Abs(value.GetSpacingValue()));
			value.SetSpacingRule(ZenbeMex.LineSpacingRule.Exactly);
		}

		// An exact spacing of zero, including one produced by truncation, is turned into AtLeast;
		// so a rule of Exactly with a value of 65536 ends up as 0 with AtLeast.
		if (value.GetSpacingRule() == ZenbeMex.LineSpacingRule.Exactly && value.GetSpacingValue() == 0)
		{
			value.SetSpacingRule(ZenbeMex.LineSpacingRule.AtLeast);
		}
	}

	/// <summary>
	/// Used only for the two spacing lengths. A skipped value makes no eekw call, so the format is
	/// left unchanged for that key.
	/// </summary>
	private static void SetIfNonNegative(ParagraphFormat2 format, int key, int value)
	{
		if (value >= 0)
		{
			format.eekw(key, value);
		}
	}

	private static void ReadTabs(WordsFieldReader reader, ParagraphFormat2 format, CompatibilityFixer fixer)
	{
		// A fresh collection is built on each call and stored only if it holds at least one tab;
		// an empty tabs element leaves the format untouched.
		ZenbeMex.TabStopCollection tabStops = new ZenbeMex.TabStopCollection();

		while (reader.aaux(StringTable.cgza(1247784816)))
		{
			if (reader.aavj() == StringTable.cgza(1247592637))
			{
				// These are the defaults for a tab child that lacks any of the three names: Left,
				// None and position 0.
				ZenbeMex.TabAlignment alignment = ZenbeMex.TabAlignment.Left;
				ZenbeMex.TabLeader leader = ZenbeMex.TabLeader.None;
				int position = 0;

				while (reader.aavb())
				{
					string name = reader.aavj();
					if (name == StringTable.cgza(1247260259))
					{
						alignment = PropertyConverter.ezex(reader.aavm(), fixer);
					}
					else if (name == StringTable.cgza(1247783978))
					{
						leader = PropertyConverter.ezfg(reader.aavm());
					}
					else if (name == StringTable.cgza(1247158299))
					{
						// Position is read with ReadFloorLength rather than the rounded reader
						// used elsewhere.
						position = reader.ReadFloorLength(fixer);
					}
				}

				// One TabStop is added for each matching child, even when none of its three names
				// were present.
				tabStops.Add(new ZenbeMex.TabStop(position, alignment, leader));
			}
		}

		if (tabStops.Count > 0)
		{
			format.eekw(1140, tabStops);
		}
	}

	private static void ReadBorders(WordsFieldReader reader, ParagraphFormat2 format)
	{
		// Six names map to keys 1350 to 1400 in steps of 10, and other children are ignored. Two
		// of these table entries are also matched in ReadIndentation.
		while (reader.aaux(StringTable.cgza(1247784827)))
		{
			string name = reader.aavj();
			if (name == StringTable.cgza(1247104922))
			{
				format.eekw(1350, reader.ReadBorder());
			}
			else if (name == StringTable.cgza(1247104941))
			{
				format.eekw(1360, reader.ReadBorder());
			}
			else if (name == StringTable.cgza(1247259707))
			{
				format.eekw(1370, reader.ReadBorder());
			}
			else if (name == StringTable.cgza(1247259727))
			{
				format.eekw(1380, reader.ReadBorder());
			}
			else if (name == StringTable.cgza(1247606586))
			{
				format.eekw(1390, reader.ReadBorder());
			}
			else if (name == StringTable.cgza(1247022033))
			{
				format.eekw(1400, reader.ReadBorder());
			}
		}
	}

	internal void ReadTokenProperties(WordsFieldReader reader, ParagraphFormat2 format)
	{
		// The element name is captured before the loop so that aaux stops at the end of that same
		// element, which lets this method work for whatever wrapper element the reader is on.
		string elementName = reader.aavj();
		while (reader.aaux(elementName))
		{
			string name = reader.aavj();
			if (name == StringTable.cgza(1247653426))
			{
				int outlineLevel = reader.ReadIntValue();

				// Word uses -1 for Body level, but this element doesn't have the -1 option in options/@w:val,
				// so the only way such value could be loaded is from a hacked document.
				if (outlineLevel < 0)
					outlineLevel = 256 + outlineLevel;

				// After the wrap, -1 is stored as 255 and -3 as 253; non-negative values pass
				// through unchanged.
				format.eekw(1110, outlineLevel);
			}
			else if (name == StringTable.cgza(1247653246) || name == StringTable.cgza(1247783973))
			{
				format.eekw(1120, reader.ReadIntValue());
			}
			else if (name == StringTable.cgza(1247024145))
			{
				// These two names are not stored; each only raises a MinorFormattingLoss warning
				// with a fixed message.
				reader.RaiseWarning(ZenbeMex.WarningType.MinorFormattingLoss, ZenbeMex.WarningSource.WordML, StringTable.cgza(1247783954));
			}
			else if (name == StringTable.cgza(1247037734))
			{
				reader.RaiseWarning(ZenbeMex.WarningType.MinorFormattingLoss, ZenbeMex.WarningSource.WordML, StringTable.cgza(1247781811));
			}
			else
			{
				// As in ReadProperties, the subclass gets the first chance, and formatting loss is
				// reported only when it returns false.
				if (!HandleUnknownToken(reader.aavj(), reader, format))
				{
					reader.ReportFormattingLoss();
				}
			}
		}
	}

	/// <summary>
	/// Subclasses return true when they handled the name; false makes ReadProperties pass the child
	/// to the field writer with true.
	/// </summary>
	protected abstract bool HandleUnknownField(string name, Cell2 context, ParagraphFormat2 format, RunFormat runFormat);

	/// <summary>
	/// Returning false makes ReadTokenProperties report formatting loss for the child.
	/// </summary>
	protected abstract bool HandleUnknownToken(string name, WordsFieldReader reader, ParagraphFormat2 format);
}
