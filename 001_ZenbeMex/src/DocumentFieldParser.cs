/*
 * Reads document-level RTF groups by switching on the current group's CompatMode, read through
 * bjog().ebmc(). CreateChildHandler gives tables, info fields, styles and lists their own child
 * handlers, but returns this same parser for the simple text destinations, so their text comes
 * back into ReadTextValue and is stored on the document from bjoh(). ApplyFieldOption compares a
 * keyword's text with string table entries and sets code pages, language values and colour values.
 * Anything not matched is passed to the base handler.
 */
using System;
using ZenbeMex;

internal sealed class DocumentFieldParser : FieldHandlerBase
{
	/// <summary>
	/// The name of the variable that is currently being parsed.  Null if we haven't started parsing the variable yet.
	/// </summary>
	private string variableName;

	/// <summary>
	/// The value of the variable that is currently being parsed.
	/// </summary>
	private string variableValue;

	/// <summary>
	/// Passed to both the ListTable and ListOverrideTable handlers, so both work on one collection
	/// for the life of this parser.
	/// </summary>
	private readonly NodeList2<Style> listStyles = new NodeList2<Style>();

	[ZenbeMex.XAttr.xzi]
	private readonly RtfReaderState state;

	internal DocumentFieldParser(RtfReaderState document0)
		: base(document0)
	{
		state = document0;
	}

	/// <summary>
	/// For a document-variable group, clears the pending name and value so each group starts a new
	/// pair; other groups get the base behaviour.
	/// </summary>
	internal override void ProcessAttributeStart(ValueBuffer writer)
	{
		if (bjog().ebmc() == CompatMode.DocumentVariable)
		{
			variableName = null;
			variableValue = null;
		}
		else
		{
			base.ProcessAttributeStart(writer);
		}
	}

	/// <summary>
	/// Adds the collected pair when the group closes; a group that held only one text adds that
	/// name with a null value, because the start step cleared it.
	/// </summary>
	internal override void ProcessAttributeEnd()
	{
		if (bjog().ebmc() == CompatMode.DocumentVariable)
		{
			bjoh().Variables.Add(variableName, variableValue);
		}
		else
		{
			base.ProcessAttributeEnd();
		}
	}

	internal override void ApplyBookmark()
	{
		state.GetColorTable().biam(state.GetControlWordTable().emtc());
	}

	internal override void ReadTextValue(ValueBuffer wordData)
	{
		CompatMode d = bjog().ebmc();
		switch (d)
		{
		case CompatMode.None:
			base.ReadTextValue(wordData);
			break;
		case CompatMode.HyperlinkBase:
			bjoh().fdfb().cwii = wordData.GetText();
			break;
		case CompatMode.AttachedTemplate:
			bjoh().fdfb().cwkr = wordData.GetText();
			break;
		case CompatMode.DocumentVariable:
			// The first text of a variable group becomes the name and each later text replaces the
			// value, so texts "A", "B", "C" give name A and value C.
			if (variableName == null)
			{
				variableName = wordData.GetText();
			}
			else
			{
				variableValue = wordData.GetText();
			}
			break;
		case CompatMode.DefaultStyleName:
			// Only this case drops the terminator from the text before storing it.
			bjod.GetStyleStack().avvo(wordData.GetTextWithoutTerminator());
			break;
		case CompatMode.DefaultFontName:
			FontHelper.ajqj(wordData.GetText(), bjoh().fdfb().cwja.fiqo());
			break;
		case CompatMode.DocumentRsid:
		{
			HexStringReader reader = new HexStringReader(wordData.GetText());
			// Only a 16-bit value is read from the hex text, then widened to int.
			bjoh().fdfb().cwim.cxtq((int)reader.ReadInt16());
			break;
		}
		default:
			base.ReadTextValue(wordData);
			break;
		}
	}

	internal override void ApplyFieldOption(ValueBuffer wordData)
	{
		string text = wordData.GetAsString();
		// A null string matches nothing and goes straight to the base handler.
		if (text != null)
		{
			if (text == StringTable.cgza(1247298997))
			{
				bjod.GetLanguageInfo().aoqj(1252);
				bjod.GetLanguageInfo().aoqe(true);
				return;
			}
			if (text == StringTable.cgza(1247298977))
			{
				// The parsed value is stored first and then read back, so the font mapper gets the
				// same value the language info keeps.
				bjod.GetLanguageInfo().aoqe(wordData.ParseInt());
				bjod.GetFontMapper().ectr(bjod.GetLanguageInfo().aoqe());
				return;
			}
			if (text == StringTable.cgza(1247298973))
			{
				bjod.GetLanguageInfo().aoqj(10000);
				return;
			}
			if (text == StringTable.cgza(1247298954))
			{
				bjod.GetLanguageInfo().aoqj(850);
				return;
			}
			if (text == StringTable.cgza(1247298941))
			{
				int codePage = wordData.ParseInt();
				// Values outside 0..65535, such as 70000 or -1, are not passed on; 1252 is set
				// instead.
				if (codePage >= 0 && codePage <= 65535)
				{
					bjod.GetLanguageInfo().aoqj(codePage);
				}
				else
				{
					bjod.GetLanguageInfo().aoqj(1252);
				}
				return;
			}
			if (text == StringTable.cgza(1247298926))
			{
				bjod.GetLanguageInfo().aoqg(wordData.ParseInt());
				return;
			}
			if (text == StringTable.cgza(1247298911))
			{
				bjod.GetLanguageInfo().aopw = wordData.ParseInt();
				return;
			}
			if (text == StringTable.cgza(1247298799))
			{
				bjod.GetDocument().fdfb().cwlb.bndz = (ColorValue3)wordData.ParseInt();
				return;
			}
			if (text == StringTable.cgza(1247298825))
			{
				bjod.GetLanguageInfo().aopu = wordData.ParseInt();
				return;
			}
			if (text == StringTable.cgza(1247298859))
			{
				bjod.GetLanguageInfo().aoqi(wordData.ParseInt());
				return;
			}
			if (text == StringTable.cgza(1247298808))
			{
				bjod.GetLanguageInfo().aopv = wordData.ParseInt();
				return;
			}
			if (text == StringTable.cgza(1247298842))
			{
				bjod.GetLanguageInfo().aopt = wordData.ParseInt();
				return;
			}
			if (text == StringTable.cgza(1247298755))
			{
				bjod.GetDocument().fdfb().cwlb.bneb = (ColorValue3)wordData.ParseInt();
				return;
			}
			if (text == StringTable.cgza(1247298782))
			{
				bjod.GetDocument().fdfb().cwlb.bnea = (ColorValue3)wordData.ParseInt();
				return;
			}
			if (text == StringTable.cgza(1247298951))
			{
				bjod.GetLanguageInfo().aoqj(437);
				return;
			}
			if (text == StringTable.cgza(1247298888))
			{
				bjod.GetLanguageInfo().aoqf(wordData.ParseInt());
				return;
			}
			if (text == StringTable.cgza(1247298875))
			{
				bjod.GetLanguageInfo().aoqh(wordData.ParseInt());
				return;
			}
		}
		// Reached only when the text was null or matched no entry, since each match returns.
		base.ApplyFieldOption(wordData);
	}

	internal override ChildHandler CreateChildHandler(ChildContext context)
	{
		// LatentStyles also returns this parser but has no case in ReadTextValue, so its text goes
		// to the base handler.
		switch (context.ebmc())
		{
		case CompatMode.FontTable:
			return new lmi(bjod);
		case CompatMode.FileTable:
			return new wnc(bjod);
		case CompatMode.XmlNamespaceTable:
		case CompatMode.RevisionTable:
		case CompatMode.RsidTable:
		case CompatMode.MathProperties:
		case CompatMode.PageBorderTop:
		case CompatMode.PageBorderLeft:
		case CompatMode.PageBorderBottom:
		case CompatMode.PageBorderRight:
		case CompatMode.PageBorderInsideH:
		case CompatMode.PageBorderInsideV:
		case CompatMode.UserProperties:
		case CompatMode.DocumentProtection:
		case CompatMode.WriteReservation:
		case CompatMode.PrivateData:
		case CompatMode.XmlOpen:
		case CompatMode.XmlClose:
			return new txt(bjod);
		case CompatMode.ListPictures:
			return new lcj(bjod);
		case CompatMode.StyleSheet:
			return new StyleImporter(bjod);
		case CompatMode.FootnoteContinuation:
			return new rdl(bjod);
		case CompatMode.FootnoteSeparator:
			return new wsq(bjod);
		case CompatMode.ListTable:
			return new fwy(bjod, listStyles);
		case CompatMode.ListOverrideTable:
			return new ListBuilder(bjod, listStyles);
		case CompatMode.Title:
		case CompatMode.Subject:
		case CompatMode.Author:
		case CompatMode.Manager:
		case CompatMode.Company:
		case CompatMode.Operator:
		case CompatMode.Category:
		case CompatMode.Keywords:
			return new qcu(bjod);
		case CompatMode.CreationTime:
		case CompatMode.RevisionTime:
		case CompatMode.PrintTime:
		case CompatMode.BackupTime:
		case CompatMode.Version:
		case CompatMode.EditingTime:
			return new nvk(bjod);
		case CompatMode.HyperlinkBase:
		case CompatMode.AttachedTemplate:
		case CompatMode.DocumentVariable:
		case CompatMode.DefaultStyleName:
		case CompatMode.LatentStyles:
		case CompatMode.DefaultFontName:
		case CompatMode.DocumentRsid:
			return this;
		case CompatMode.StyleRecord:
			return new StyleParagraphReader(bjod);
		case CompatMode.NumericProperty:
			return new IntegerNodeHandler(bjod);
		case CompatMode.Generator:
			return new DocumentVersionReader(bjod);
		case CompatMode.FileName:
			return new FileNameFieldVisitor(bjod);
		case CompatMode.Background:
			return new plh(bjod);
		case CompatMode.ThemeData:
			return new ens(bjod);
		default:
			return base.CreateChildHandler(context);
		}
	}

	internal override bool IsBodyAllowed()
	{
		CompatMode d = bjog().ebmc();
		// Annotation and comment start groups refuse body content; every other mode allows it.
		if (d == CompatMode.AnnotationStart || d == CompatMode.CommentStart)
		{
			return false;
		}
		return true;
	}
}
