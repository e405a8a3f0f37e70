/*
 * Reads run formatting elements through the cell's WordsFieldReader and stores each recognised
 * value in a RunFormat, mostly under an integer key through eekw. Emit walks the children of an
 * enclosing element. Depending on the cell's dawu().fgqp() flag, it either loops directly or uses
 * ReadWrappedProperties, and both paths hand children to EmitWithFlag, the central dispatch on the
 * child's name. EmitWithFlag delegates attribute-bearing elements to helpers such as EmitItems,
 * ReadColor, ReadUnderline, ReadLanguage and ReadStringList, and can recurse into Emit or
 * ReadChoiceGroup. Names it does not recognise are reported as formatting loss rather than thrown.
 */
using System;

///<summary>
///     Reads run properties from the markup into a run format.
///</summary>
internal sealed class ContentWriter2 : FieldWriter
{
	/// <summary>
	/// Set only through SetNestedHandler and used by EmitWithFlag for one element name, which
	/// receives the whole cell rather than just the reader.
	/// </summary>
	private NestedHandler nestedHandler;
	/// <summary>
	/// Null when built with the parameterless constructor; EmitWithFlag then skips the element that
	/// would use it, with no warning.
	/// </summary>
	private readonly ExtraHandler extraHandler;

	internal ContentWriter2()
	{
	}

	internal ContentWriter2(ExtraHandler extraHandler)
	{
		this.extraHandler = extraHandler;
	}

	/// <summary>
	/// When dawu().fgqp() is true, the children go to ReadWrappedProperties and the method returns.
	/// Otherwise each aaux step with the enclosing key moves to the next child. A child whose aavi
	/// matches one name first sets the fixer's cetm flag and goes to ReadExtendedProperty. Next,
	/// aauz with the same key can end the loop early. Every child that reaches the last step is
	/// passed to EmitWithFlag with ignoreSize false.
	/// </summary>
	internal override void Emit(Cell2 cell, RunFormat format)
	{
		WordsFieldReader reader = cell.abfq();

		if (cell.dawu().fgqp())
		{
			ReadWrappedProperties(cell, format);
			return;
		}

		while (reader.aaux(StringTable.cgza(1247595861)))
		{
			if (reader.aavi() == StringTable.cgza(1247252396))
			{
				cell.dawv().cetm(true);
				ReadExtendedProperty((FieldNode3)cell, format);
			}

			if (reader.aauz(StringTable.cgza(1247595861)))
			{
				break;
			}

			EmitWithFlag(cell, format, false);
		}
	}

	/// <summary>
	/// Only children with either of two names reach EmitWithFlag; any other child raises a base
	/// warning and the loop goes on.
	/// </summary>
	private void ReadWrappedProperties(Cell2 cell, RunFormat format)
	{
		WordsFieldReader reader = cell.abfq();

		while (reader.aaux(StringTable.cgza(1247595861)))
		{
			if (reader.aavj() == StringTable.cgza(1247024145) || reader.aavj() == StringTable.cgza(1247024161))
			{
				EmitWithFlag(cell, format, false);
			}
			else
			{
				reader.ReportBaseWarning();
			}
		}
	}

	/// <summary>
	/// Maps each known child name to a key between 810 and 870 and a value parsed by the matching
	/// helper; the fixer is passed only to the two xjf readers. The name that EmitWithFlag filters
	/// by namespace is stored here under 815 without that check.
	/// </summary>
	private static void ReadExtendedProperty(FieldNode3 node, RunFormat format)
	{
		WordsFieldReader reader = node.abfq();
		CompatibilityFixer fixer = node.dawv();
		string name = reader.aavj();

		if (name == StringTable.cgza(1247252719))
		{
			format.eekw(810, SectionParser.ParseElement(node));
		}
		else if (name == StringTable.cgza(1246911448))
		{
			format.eekw(815, SectionParser.ParseElement(node));
		}
		else if (name == StringTable.cgza(1247596126))
		{
			format.eekw(820, SectionParser.ParseElement(node));
		}
		else if (name == StringTable.cgza(1247594509))
		{
			format.eekw(825, fqw.bkrk(node));
		}
		else if (name == StringTable.cgza(1247650683))
		{
			format.eekw(830, NameReader.aojc(node));
		}
		else if (name == StringTable.cgza(1247602719))
		{
			format.eekw(835, xjf.ezyb(node, fixer));
		}
		else if (name == StringTable.cgza(1247594445))
		{
			format.eekw(840, xjf.ezyc(node, fixer));
		}
		else if (name == StringTable.cgza(1247650662))
		{
			// Key 865 takes a FieldFlags value merged from this child's own children by
			// ReadFieldFlags.
			format.eekw(865, ReadFieldFlags(node));
		}
		else if (name == StringTable.cgza(1247650634))
		{
			format.eekw(850, pic.djak(reader.ReadCurrentValue()));
		}
		else if (name == StringTable.cgza(1247650676))
		{
			format.eekw(855, pic.djal(reader.ReadCurrentValue()));
		}
		else if (name == StringTable.cgza(1247650708))
		{
			format.eekw(860, pic.djam(reader.ReadCurrentValue()));
		}
		else if (name == StringTable.cgza(1247650618))
		{
			format.eekw(870, reader.ReadBoolValue());
		}
		else
		{
			reader.ReportFormattingLoss();
		}
	}

	/// <summary>
	/// Most branches read a flag or value and store it with eekw under a fixed key. Callers in this
	/// class always pass ignoreSize false; true makes two size branches return without storing.
	/// </summary>
	internal override void EmitWithFlag(Cell2 cell, RunFormat format, bool ignoreSize)
	{
		WordsFieldReader reader = cell.abfq();
		CompatibilityFixer fixer = cell.dawv();
		string name = reader.aavj();

		if (name == StringTable.cgza(1247650602))
		{
			int value = cell.dawi(reader.ReadCurrentValue(), 10);
			format.eekw(50, value);
		}
		else if (name == StringTable.cgza(1247650597))
		{
			EmitItems(reader, format);
		}
		else if (name == StringTable.cgza(1247037734))
		{
			// A value already present under key 230 wins, so this element never overwrites one
			// stored earlier, for instance by EmitItems.
			if (format.bedm(230))
			{
				return;
			}

			ValueConverters.SetFlagProperty(format, 230, reader.ReadCurrentValue(), false);
		}
		else if (name == "b")
		{
			// ReadFlagValue may throw InvalidOperationException here. The catch turns it into a
			// minor formatting-loss warning carrying the exception message, so reading continues
			// and key 60 is left as it was.
			try
			{
				ExportFlag value = reader.ReadFlagValue();
				format.eekw(60, value);
			}
			catch (InvalidOperationException ex)
			{
				reader.EmitWarning(ZenbeMex.WarningType.MinorFormattingLoss, ZenbeMex.WarningSource.Docx,
					ex.Message);
			}
		}
		else if (name == StringTable.cgza(1247650534))
		{
			format.eekw(250, reader.ReadFlagValue());
		}
		else if (name == "i")
		{
			format.eekw(70, reader.ReadFlagValue());
		}
		else if (name == StringTable.cgza(1247650524))
		{
			format.eekw(260, reader.ReadFlagValue());
		}
		else if (name == StringTable.cgza(1247186168))
		{
			format.eekw(120, reader.ReadFlagValue());
		}
		else if (name == StringTable.cgza(1247650426))
		{
			format.eekw(110, reader.ReadFlagValue());
		}
		else if (name == StringTable.cgza(1247593119))
		{
			format.eekw(80, reader.ReadFlagValue());
		}
		else if (name == StringTable.cgza(1247650378))
		{
			format.eekw(300, reader.ReadFlagValue());
		}
		else if (name == StringTable.cgza(1246932902))
		{
			format.eekw(90, reader.ReadFlagValue());
		}
		else if (name == StringTable.cgza(1246911448))
		{
			// The flag is skipped when aavt equals the name igk.bymb builds from uyn.W14Markup,
			// whose second argument is whether the fixer reports Strict content; otherwise key 100
			// is set.
			if (reader.aavt() != igk.bymb(uyn.W14Markup, fixer.cetn() == ContentKind.Strict))
			{
				format.eekw(100, reader.ReadFlagValue());
			}
		}
		else if (name == StringTable.cgza(1247650576))
		{
			format.eekw(170, reader.ReadFlagValue());
		}
		else if (name == StringTable.cgza(1247650372))
		{
			format.eekw(180, reader.ReadFlagValue());
		}
		else if (name == StringTable.cgza(1247593245))
		{
			format.eekw(440, reader.ReadFlagValue());
		}
		else if (name == StringTable.cgza(1247650563))
		{
			format.eekw(130, reader.ReadFlagValue());
		}
		else if (name == StringTable.cgza(1247650316))
		{
			format.eekw(330, reader.ReadFlagValue());
		}
		else if (name == StringTable.cgza(1247650410))
		{
			format.eekw(132, reader.ReadFlagValue());
		}
		else if (name == StringTable.cgza(1247139333))
		{
			ReadColor(reader, format);
		}
		else if (name == StringTable.cgza(1247650358))
		{
			format.eekw(150, reader.ReadRightIndent(fixer));
		}
		else if (name == "w")
		{
			string value = reader.ReadCurrentValue();

			// An absent or empty value returns before key 290 is touched, so ParseIntegerLength
			// never sees it.
			if (!TextUtilities.HasContent(value))
			{
				return;
			}

			format.eekw(290, WordsFieldReader.ParseIntegerLength(value, fixer));
		}
		else if (name == StringTable.cgza(1247593139))
		{
			format.eekw(220, reader.ReadLeftIndent(fixer));
		}
		else if (name == StringTable.cgza(1247103616))
		{
			format.eekw(200, reader.ReadLeftIndent(fixer));
		}
		else if (name == StringTable.cgza(1246911457))
		{
			// With ignoreSize true, this branch and the next return without setting keys 190 or
			// 350.
			if (ignoreSize)
			{
				return;
			}

			format.eekw(190, reader.ReadLeftIndent(fixer));
		}
		else if (name == StringTable.cgza(1247650537))
		{
			if (ignoreSize)
			{
				return;
			}

			format.eekw(350, reader.ReadLeftIndent(fixer));
		}
		else if (name == StringTable.cgza(1247593092))
		{
			format.eekw(20, TextEncoder.evbf(reader.ReadCurrentValue()));
		}
		else if (name == "u")
		{
			ReadUnderline(reader, format);
		}
		else if (name == StringTable.cgza(1247650558))
		{
			format.eekw(310, TextEncoder.evbd(reader.ReadCurrentValue()));
		}
		else if (name == StringTable.cgza(1247650506))
		{
			format.eekw(360, reader.ReadBorder());
		}
		else if (name == StringTable.cgza(1247650496))
		{
			format.eekw(370, reader.ReadShading());
		}
		else if (name == StringTable.cgza(1247650336))
		{
			// The attribute is read with 0 as its default and the size comes from ReadRightIndent;
			// both go under key 880 as one lqe.
			int id = reader.aaux(StringTable.cgza(1247139446), 0);
			int size = reader.ReadRightIndent(fixer);
			format.eekw(880, new lqe(size, id));
		}
		else if (name == StringTable.cgza(1247160829))
		{
			format.eekw(210, TextEncoder.evbg(reader.ReadCurrentValue()));
		}
		else if (name == StringTable.cgza(1247079184))
		{
			format.eekw(265, reader.ReadFlagValue());
		}
		else if (name == StringTable.cgza(1247037492))
		{
			format.eekw(268, reader.ReadFlagValue());
		}
		else if (name == StringTable.cgza(1247650274))
		{
			format.eekw(770, TextEncoder.evax(reader.ReadCurrentValue()));
		}
		else if (name == StringTable.cgza(1247602404))
		{
			ReadLanguage(reader, format);
		}
		else if (name == StringTable.cgza(1247650291))
		{
			format.eekw(10, reader.ReadFlagValue());
		}
		else if (name == StringTable.cgza(1247568844))
		{
			// Uses the instance set by SetNestedHandler and passes the whole cell, unlike the
			// static NestedHandler calls below, which receive only the reader.
			nestedHandler.ezgg(cell, format);
		}
		else if (name == StringTable.cgza(1247568856))
		{
			NestedHandler.ezgg(reader, format);
		}
		else if (name == StringTable.cgza(1247568854))
		{
			NestedHandler.ezgh(reader, format);
		}
		else if (name == StringTable.cgza(1247651944))
		{
			NestedHandler.ezgi(reader, format);
		}
		else if (name == StringTable.cgza(1247250360))
		{
			NestedHandler.ezgj(reader, format);
		}
		else if (name == StringTable.cgza(1247650484))
		{
			format.dhbr(reader.ReadBoolValue());
		}
		else if (name == StringTable.cgza(1247650466))
		{
			format.dhcj(reader.ReadBoolValue());
		}
		else if (name == StringTable.cgza(1247650456))
		{
			format.dhbq(pic.djbb(reader.ReadCurrentValue()));
		}
		else if (name == StringTable.cgza(1247650494))
		{
			format.dhbq(pic.djbc(reader.ReadCurrentValue()));
		}
		else if (name == StringTable.cgza(1247650454))
		{
			format.dhbq(tda.edom(reader));
		}
		else if (name == StringTable.cgza(1247650444))
		{
			format.dhca(reader.ReadBoolValue());
		}
		else if (name == StringTable.cgza(1247595881))
		{
			format.dhcc(reader.ReadBoolValue());
		}
		else if (name == StringTable.cgza(1247650265))
		{
			ReadStringList(format, reader);
		}
		else if (name == StringTable.cgza(1247650243) || name == StringTable.cgza(1247653372))
		{
			reader.WarnUnexpectedContent(true);
		}
		else if (name == "t" || name == StringTable.cgza(1247650394))
		{
			// The shared DocumentBuilder2 instance handles the cell first, then tum.ehvl runs on
			// the same cell and format.
			DocumentBuilder2.anvq().ehvi(cell, format);
			tum.ehvl(cell, format);
		}
		else if (name == StringTable.cgza(1247595861))
		{
			// Recurses into Emit, so a nested element with Emit's enclosing name is walked by the
			// same rules.
			Emit(cell, format);
		}
		else if (name == "r")
		{
			DocumentBuilder2.anvq().ehvm(cell, format);
		}
		else if (name == StringTable.cgza(1247650322))
		{
			// Without an extra handler the element is dropped silently; with one, tum.ehvl runs
			// before the handler's akqb.
			if (extraHandler == null)
			{
				return;
			}

			tum.ehvl(cell, format);
			extraHandler.akqb(cell, format);
		}
		else if (name == StringTable.cgza(1247601021))
		{
			ReadChoiceGroup(cell, format);
		}
		else
		{
			// Any other name is reported as formatting loss and nothing is stored.
			reader.ReportFormattingLoss();
		}
	}

	/// <summary>
	/// Descends only into children with one particular name and sends each of their children
	/// through EmitWithFlag; every other child of the group is reported as formatting loss.
	/// </summary>
	private void ReadChoiceGroup(Cell2 cell, RunFormat format)
	{
		WordsFieldReader reader = cell.abfq();

		while (reader.aaux(StringTable.cgza(1247601021)))
		{
			if (reader.aavj() == StringTable.cgza(1247600977))
			{
				while (reader.aaux(StringTable.cgza(1247600977)))
				{
					EmitWithFlag(cell, format, false);
				}

				continue;
			}

			reader.ReportFormattingLoss();
		}
	}

	/// <summary>
	/// Reads attributes of the current element until aavb returns false. Names come in pairs that
	/// set the same key through SetFlagProperty, one with false and one with true as the last
	/// argument; key 270 has two names in the true form. Unrecognised attributes are ignored
	/// without a warning.
	/// </summary>
	internal override void EmitItems(WordsFieldReader reader, RunFormat format)
	{
		while (reader.aavb())
		{
			string name = reader.aavj();

			if (name == StringTable.cgza(1247650231))
			{
				ValueConverters.SetFlagProperty(format, 230, reader.aavm(), false);
			}
			else if (name == StringTable.cgza(1247650211))
			{
				ValueConverters.SetFlagProperty(format, 240, reader.aavm(), false);
			}
			else if (name == StringTable.cgza(1246912578))
			{
				ValueConverters.SetFlagProperty(format, 235, reader.aavm(), false);
			}
			else if (name == StringTable.cgza(1247037492))
			{
				ValueConverters.SetFlagProperty(format, 270, reader.aavm(), false);
			}
			else if (name == StringTable.cgza(1247650207))
			{
				format.eekw(400, TextEncoder.evba(reader.aavm()));
			}
			else if (name == StringTable.cgza(1247650196))
			{
				ValueConverters.SetFlagProperty(format, 230, reader.aavm(), true);
			}
			else if (name == StringTable.cgza(1247650171))
			{
				ValueConverters.SetFlagProperty(format, 240, reader.aavm(), true);
			}
			else if (name == StringTable.cgza(1247650154))
			{
				ValueConverters.SetFlagProperty(format, 235, reader.aavm(), true);
			}
			else if (name == StringTable.cgza(1247650142) || name == StringTable.cgza(1247650120))
			{
				ValueConverters.SetFlagProperty(format, 270, reader.aavm(), true);
			}
		}
	}

	/// <summary>
	/// Collects attributes into a fresh StringList2. Depending on the name, bkdv is given a raw
	/// value, a bool or an evay-converted value, while bkdy and bkdw take bools. The list goes to
	/// dhbq even when no attribute matched.
	/// </summary>
	private static void ReadStringList(RunFormat format, WordsFieldReader reader)
	{
		var list = new StringList2();

		while (reader.aavb())
		{
			string name = reader.aavj();

			if (name == StringTable.cgza(1247139446))
			{
				list.bkdv(reader.aavn());
			}
			else if (name == StringTable.cgza(1247160026))
			{
				list.bkdv(reader.ReadBoolFromCurrent());
			}
			else if (name == StringTable.cgza(1247650106))
			{
				list.bkdy(reader.ReadBoolFromCurrent());
			}
			else if (name == StringTable.cgza(1247650095))
			{
				list.bkdw(reader.ReadBoolFromCurrent());
			}
			else if (name == StringTable.cgza(1247650073))
			{
				list.bkdv(TextEncoder.evay(reader.aavm()));
			}
		}

		format.dhbq(list);
	}

	/// <summary>
	/// bedi runs on all four keys this method can set, before any attribute is read and whether or
	/// not the element carries them.
	/// </summary>
	private static void ReadColor(WordsFieldReader reader, RunFormat format)
	{
		format.bedi(160);
		format.bedi(500);
		format.bedi(510);
		format.bedi(520);

		while (reader.aavb())
		{
			string name = reader.aavj();

			if (name == StringTable.cgza(1247260259))
			{
				format.eekw(160, ValueConverters.ParseColor(reader.aavm()));
			}
			else if (name == StringTable.cgza(1246911435))
			{
				format.eekw(500, reader.aavm());
			}
			else if (name == StringTable.cgza(1246911418))
			{
				format.eekw(510, reader.aavm());
			}
			else if (name == StringTable.cgza(1246911401))
			{
				format.eekw(520, reader.aavm());
			}
		}
	}

	/// <summary>
	/// Uses the same attribute names as ReadColor but stores under keys 140, 450 and 521 to 523,
	/// and calls no bedi first, so keys for absent attributes are left untouched.
	/// </summary>
	private static void ReadUnderline(WordsFieldReader reader, RunFormat format)
	{
		while (reader.aavb())
		{
			string name = reader.aavj();

			if (name == StringTable.cgza(1247260259))
			{
				format.eekw(140, TextEncoder.evbe(reader.aavm()));
			}
			else if (name == StringTable.cgza(1247139333))
			{
				format.eekw(450, ValueConverters.ParseColor(reader.aavm()));
			}
			else if (name == StringTable.cgza(1246911435))
			{
				format.eekw(521, reader.aavm());
			}
			else if (name == StringTable.cgza(1246911418))
			{
				format.eekw(522, reader.aavm());
			}
			else if (name == StringTable.cgza(1246911401))
			{
				format.eekw(523, reader.aavm());
			}
		}
	}

	/// <summary>
	/// When none of the three attribute names is present, key 380 is set to 0 so that a bare
	/// element still records a value. Example: an element with only the second name sets 390 and
	/// leaves 380 untouched.
	/// </summary>
	private static void ReadLanguage(WordsFieldReader reader, RunFormat format)
	{
		var found = false;

		while (reader.aavb())
		{
			string name = reader.aavj();

			if (name == StringTable.cgza(1247260259))
			{
				SetLanguage(format, 380, reader.aavm());
				found = true;
			}
			else if (name == StringTable.cgza(1246912578))
			{
				SetLanguage(format, 390, reader.aavm());
				found = true;
			}
			else if (name == StringTable.cgza(1247650051))
			{
				SetLanguage(format, 340, reader.aavm());
				found = true;
			}
		}

		if (!found)
		{
			format.eekw(380, 0);
		}
	}

	/// <summary>
	/// One fixed string maps to LanguageNotSet; every other value goes through CodePageMap.exwh.
	/// </summary>
	private static void SetLanguage(RunFormat format, int key, string value)
	{
		if (value == StringTable.cgza(1247650040))
		{
			format.eekw(key, LanguageId3.LanguageNotSet);
			return;
		}

		format.eekw(key, CodePageMap.exwh(value));
	}

	internal void SetNestedHandler(NestedHandler handler)
	{
		nestedHandler = handler;
	}

	/// <summary>
	/// Walks the children of the current element by its own name. Each child with the expected name
	/// whose ReadBoolValue is true adds pic.djan of its raw value, and the &amp;&amp; means
	/// ReadBoolValue is read only for such children. Example: two such children merge both results
	/// by bitwise OR, and none yields Default.
	/// </summary>
	private static FieldFlags ReadFieldFlags(FieldNode3 node)
	{
		FieldFlags flags = FieldFlags.Default;
		WordsFieldReader reader = node.abfq();
		string name = reader.aavj();

		while (reader.aaux(name))
		{
			if (reader.aavj() == StringTable.cgza(1247650027) && reader.ReadBoolValue())
			{
				flags |= pic.djan(reader.ReadRawValue());
			}
		}

		return flags;
	}
}
