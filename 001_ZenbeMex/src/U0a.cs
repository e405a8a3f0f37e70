/*
 * Builds Paragraph nodes in a Document from XML elements and fills them with runs, fields,
 * bookmarks, footnotes, comments, shapes and nested blocks. The entry point d takes or creates a
 * paragraph, inserts any pending field characters, and reads the element's attributes. It then
 * re-parses the element's own XML through a fresh V0a and walks the inline children with u and
 * ReadInline. Paragraph-level settings (style, column breaks, section setup, cell text rotation,
 * drop cap, font size) are applied only after the runs exist, because several of them inspect the
 * runs. Optional list numbering is applied afterwards by a. Shared state lives in the X0a reader
 * and in the formatting objects passed down, not in this class.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Lists;
using ZenbeMex.Notes;
using ZenbeMex.Tables;

/// <summary>
/// Holds no fields; every method works on the X0a reader and Document nodes passed in, so calls can
/// nest freely (notes and comments call d again).
/// </summary>
internal static class U0a
{
	/// <summary>
	/// Reads the paragraph first and only then attaches list numbering. compositeNode.j() is cast
	/// to Paragraph, so the node it returns at that point must be a paragraph or the cast throws.
	/// </summary>
	internal static void a(X0a reader, string itemType, string listType, CompositeNode compositeNode, C0a listInfo, bool useListNumbering)
	{
		U0a.d(reader, itemType, compositeNode);
		if (U0a.ShouldApplyList(reader, listType, listInfo))
		{
			U0a.ApplyList(reader, (Paragraph)compositeNode.j(), listInfo, useListNumbering);
		}
	}

	private static bool ShouldApplyList(X0a reader, string listType, C0a listInfo)
	{
		// A null listInfo always means no list. Otherwise the list type must differ from the one
		// constant and reader.fa() must hold.
		return listInfo != null && listType != iEb.i(-612605431) && reader.fa();
	}

	/// <summary>
	/// With useListNumbering the paragraph gets a list id and a level, and listInfo is marked
	/// through h(true). Without it, only a single value taken from the level's formatting is passed
	/// to H.
	/// </summary>
	private static void ApplyList(X0a reader, Paragraph paragraph, C0a listInfo, bool useListNumbering)
	{
		cwa paragraphFormatting = paragraph.K();
		// The level starts as reader.Mb(). It indexes ListLevels below, so it must be within that
		// collection's range.
		int level = reader.Mb();
		if (useListNumbering)
		{
			List list = listInfo.d();
			// A list counts as continued when listInfo.c() equals the fixed marker string. The
			// same string is used as the lookup key in ReadListParagraph.
			bool isContinued = listInfo.c() == iEb.i(-613218864);
			// Only a fresh, non-bullet list with listInfo.g() set (and reader.ba() false) gets its
			// own copy. The copy is created from the NumberDefault template, linked through l to
			// the original's h(), and given an override for just this level. The original list
			// from listInfo.d() is left unchanged.
			if (!isContinued && !reader.ba() && listInfo.g() && list.ListLevels[level].NumberStyle != NumberStyle.Bullet)
			{
				list = reader.lb().Lists.m(zenrator.NumberDefault);
				list.l(listInfo.d().h());
				Wra levelOverride = new Wra(reader.lb(), level);
				levelOverride.a = 1;
				levelOverride.b = true;
				list.n().c(levelOverride);
			}
			// For continued lists the level is replaced after the new-list test, so that test
			// always used the Mb() level, not the Nb() one.
			if (isContinued)
			{
				level = reader.Nb();
			}
			paragraphFormatting.G(list.ListId);
			paragraphFormatting.F(level);
			listInfo.h(true);
			return;
		}
		paragraphFormatting.H(listInfo.d().ListLevels.f(level).na().m());
	}

	/// <summary>
	/// The order matters. Fields are placed before the attributes are read, the attributes before
	/// the content, and the style, drop cap and font size steps last because they look at the runs
	/// that u produced.
	/// </summary>
	internal static void d(X0a reader, string itemType, CompositeNode compositeNode)
	{
		Paragraph paragraph = U0a.GetParagraph(reader, compositeNode);
		U0a.g(reader, paragraph);
		U0a.h(reader, paragraph);
		// Style data is looked up by the string from reader.vb() with a fixed type and may be
		// null. In that case runFormatting is null too, and u starts from fresh formatting.
		SZa styleData = (SZa)reader.pb()[reader.vb(), iEb.i(-612984075), reader.W(), true];
		jbb runFormatting = styleData?.g();
		V0a xmlReader = reader.nb();
		// h has just walked the attributes, so MoveToElement returns the underlying reader to the
		// element node before the whole element is serialized by Leb.q.
		xmlReader.P().MoveToElement();
		string xml = Leb.q(xmlReader.P());
		string value = S0a.e(xml);
		// The transformed XML is re-read from its UTF-8 bytes, so the inline walk sees the output
		// of S0a.e rather than the raw element.
		V0a paragraphReader = new V0a(new MemoryStream(Encoding.UTF8.GetBytes(value)));
		// paragraphReader is handed to reader.ob only for the duration of u. The V0a that
		// reader.nb() returned before is handed back right after, so the outer reading continues
		// where it was.
		reader.ob(paragraphReader);
		U0a.u(reader, paragraph, itemType, runFormatting, compositeNode);
		reader.ob(xmlReader);
		U0a.m(reader, styleData, paragraph);
		U0a.p(paragraph);
		U0a.ApplyFontSizeSetting(styleData, paragraph);
	}

	/// <summary>
	/// Takes the size from paragraph.za() when the paragraph has exactly one run, and from the
	/// paragraph-break font otherwise. It does nothing unless styleData.C() is true.
	/// </summary>
	private static void ApplyFontSizeSetting(SZa styleData, Paragraph paragraph)
	{
		if (styleData != null && styleData.C())
		{
			paragraph.K().I(Ag.P((paragraph.Runs.Count == 1) ? paragraph.za().Font.Size : paragraph.ParagraphBreakFont.Size));
		}
	}

	/// <summary>
	/// Reuses the last pending paragraph from reader.Yb() only when the container is a Body, taking
	/// them last-in first-out. For example, [p1, p2] yields p2 and leaves [p1]. A reused paragraph
	/// is appended only if it sits under a different parent.
	/// </summary>
	private static Paragraph GetParagraph(X0a reader, CompositeNode compositeNode)
	{
		Paragraph paragraph;
		if (reader.Yb().Count > 0 && compositeNode is Body)
		{
			paragraph = reader.Yb()[reader.Yb().Count - 1];
			reader.Yb().RemoveAt(reader.Yb().Count - 1);
			if (paragraph.ParentNode != compositeNode)
			{
				compositeNode.AppendChild(paragraph);
			}
		}
		else
		{
			paragraph = new Paragraph(reader.lb());
			compositeNode.AppendChild(paragraph);
		}
		return paragraph;
	}

	/// <summary>
	/// Does nothing when there is no pending field or field.v() is set. Otherwise the paragraph
	/// ends up starting with FieldStart, a run with field.l() text, a FieldSeparator, and a
	/// FieldEnd when field.w() holds. x(true) then records that the field characters were placed.
	/// </summary>
	internal static void g(X0a reader, Paragraph paragraph)
	{
		w1a field = reader.ac();
		if (field == null || field.v())
		{
			return;
		}
		Document document = reader.lb();
		// FieldStart goes in front of the old first child and becomes FirstChild, so the run below
		// lands right after it. Each later insert chains off the node inserted before it.
		paragraph.InsertBefore(new FieldStart(document, new jbb(), field.t()), paragraph.FirstChild);
		Node node = paragraph.InsertAfter(new Run(document, field.l(), new jbb()), paragraph.FirstChild);
		node = paragraph.InsertAfter(new FieldSeparator(document, new jbb(), field.t()), node);
		if (field.w())
		{
			paragraph.InsertAfter(new FieldEnd(document, new jbb(), field.t(), true), node);
		}
		field.x(true);
	}

	/// <summary>
	/// Column breaks are handled first and the drop cap split last, in both branches. Without style
	/// data, only a named style from the Document is applied, and only if that name exists.
	/// </summary>
	internal static void m(X0a reader, SZa styleData, Paragraph paragraph)
	{
		U0a.ApplyColumnBreaks(reader, paragraph, styleData);
		Document document = reader.lb();
		if (styleData == null)
		{
			string text = reader.vb();
			if (text != null)
			{
				Style style = document.Styles[text];
				if (style != null)
				{
					paragraph.ParagraphFormat.Style = style;
				}
			}
		}
		else
		{
			if (styleData.i() != null)
			{
				paragraph.L(sY.a<cwa>(styleData.i()));
			}
			if (VO.d(((RYa)styleData).g()))
			{
				Style style2 = document.Styles[((RYa)styleData).g()];
				if (style2 != null)
				{
					paragraph.K().E(style2.ja());
					// Each tab stop the new style defines but the paragraph lacks is added to the
					// paragraph as a Clear stop. As a result, only the paragraph's own stops stay
					// in effect.
					U0a.ClearMissingTabStops(paragraph.ParagraphFormat.Style.Ha().Va(), paragraph.K().Va());
				}
			}
			// Inside a cell, any vertical alignment other than Top is written to the cell
			// formatting under key 3050.
			if (paragraph.j() && styleData.m() != CellVerticalAlignment.Top)
			{
				((qY)paragraph.E().i()).h(3050, styleData.m());
			}
			U0a.ApplySectionSettings(reader, paragraph, styleData);
		}
		U0a.SplitDropCap(paragraph, styleData);
	}

	/// <summary>
	/// reader.hb(null) runs before any attribute is processed, so a value left from an earlier
	/// element cannot carry over. itemType is built from the element itself before the loop. Three
	/// attribute names raise a warning, but every attribute is still passed to reader.Da.
	/// </summary>
	internal static void h(X0a reader, Paragraph paragraph)
	{
		V0a xmlReader = reader.nb();
		reader.hb(null);
		string itemType = string.Format(iEb.i(-613139364), xmlReader.y(), xmlReader.z());
		while (xmlReader.r())
		{
			string text = xmlReader.z();
			if (text == iEb.i(-612396416) || text == iEb.i(-612606105) || text == iEb.i(-612939285))
			{
				reader.la(WarningType.MajorFormattingLoss, false, itemType);
			}
			reader.Da(reader.nb());
		}
		if (itemType == iEb.i(-612606131))
		{
			U0a.ReadListParagraph(reader, paragraph);
		}
	}

	/// <summary>
	/// Acts only on the first paragraph of its section's body, so each section is configured once
	/// from the style data of its opening paragraph.
	/// </summary>
	private static void ApplySectionSettings(X0a reader, Paragraph paragraph, SZa styleData)
	{
		Section section = paragraph.ParentSection;
		if (section == null || paragraph != section.Body.FirstParagraph)
		{
			return;
		}
		Ibb sectionFormatting = section.h();
		// A non-empty M() is converted with Tf.R and stored under key 2200, and key 2050 is set to
		// true alongside it.
		if (VO.d(styleData.M()))
		{
			((qY)sectionFormatting).h(2200, Tf.R(styleData.M()));
			((qY)sectionFormatting).h(2050, true);
		}
		// Headers and footers are deep-cloned from the G0a template only when the section has none
		// yet, so repeated calls never duplicate them.
		if (section.HeadersFooters.Count == 0)
		{
			G0a template = u1a.t(reader.rb(), styleData.f());
			foreach (HeaderFooter headerFooter in template.h().HeadersFooters)
			{
				section.HeadersFooters.Add(headerFooter.Clone(true));
			}
		}
		// Line numbering is set only when t() is positive and the section is not already in
		// Continuous mode. It sets count 2180, restart mode RestartSection, and false under key
		// 1130 on this paragraph.
		if (styleData.t() > 0 && sectionFormatting.Ja() != LineNumberRestartMode.Continuous)
		{
			((qY)sectionFormatting).h(2180, styleData.t());
			((qY)sectionFormatting).h(2110, LineNumberRestartMode.RestartSection);
			((qY)paragraph.K()).h(1130, false);
		}
	}

	/// <summary>
	/// Applies only to paragraphs in a cell whose text orientation is Upward. The paragraph
	/// alignment and the cell vertical alignment are remapped as a pair. For example, Bottom with
	/// Center becomes Left with Center, while Top or Center with Left becomes Right. Justify and
	/// other alignments are left unchanged.
	/// </summary>
	internal static void p(Paragraph paragraph)
	{
		if (!paragraph.IsInCell || paragraph.E().i().G() != TextOrientation.Upward)
		{
			return;
		}
		zcb cellFormatting = paragraph.E().i();
		CellVerticalAlignment verticalAlignment = cellFormatting.H();
		cwa paragraphFormatting = paragraph.K();
		ParagraphAlignment alignment = paragraphFormatting.U();
		if (verticalAlignment == CellVerticalAlignment.Bottom)
		{
			if (alignment == ParagraphAlignment.Left)
			{
				cellFormatting.I(CellVerticalAlignment.Top);
				return;
			}
			if (alignment == ParagraphAlignment.Right)
			{
				paragraphFormatting.V(ParagraphAlignment.Left);
				return;
			}
			if (alignment == ParagraphAlignment.Center)
			{
				paragraphFormatting.V(ParagraphAlignment.Left);
				cellFormatting.I(CellVerticalAlignment.Center);
				return;
			}
		}
		else
		{
			if (alignment == ParagraphAlignment.Left)
			{
				paragraphFormatting.V(ParagraphAlignment.Right);
				return;
			}
			if (alignment == ParagraphAlignment.Right)
			{
				cellFormatting.I(CellVerticalAlignment.Bottom);
				return;
			}
			if (alignment == ParagraphAlignment.Center)
			{
				paragraphFormatting.V(ParagraphAlignment.Right);
				cellFormatting.I(CellVerticalAlignment.Center);
			}
		}
	}

	/// <summary>
	/// Matches stops by the position that c() returns, and adds a copy made by b() with its
	/// alignment set to Clear. If either collection is null, nothing happens.
	/// </summary>
	private static void ClearMissingTabStops(TabStopCollection styleTabStops, TabStopCollection paragraphTabStops)
	{
		if (styleTabStops == null || paragraphTabStops == null)
		{
			return;
		}
		for (int i = 0; i < styleTabStops.Count; i++)
		{
			if (paragraphTabStops.h(styleTabStops[i].c()) == null)
			{
				TabStop tabStop = styleTabStops[i].b();
				tabStop.Alignment = TabAlignment.Clear;
				paragraphTabStops.Add(tabStop);
			}
		}
	}

	/// <summary>
	/// The shallow clone keeps only the paragraph's formatting. It is inserted before the original
	/// and receives the leading characters, while the original keeps the rest.
	/// </summary>
	private static void SplitDropCap(Paragraph paragraph, SZa styleData)
	{
		if (!U0a.HasDropCap(paragraph, styleData))
		{
			return;
		}
		Paragraph dropCapParagraph = (Paragraph)paragraph.Clone(false);
		paragraph.ParentNode.InsertBefore(dropCapParagraph, paragraph);
		// The number of characters moved is r() when it is above 1 and 1 otherwise. When x()
		// holds, it is the length of the first regex match in the paragraph text, which requires
		// at least one match.
		int num = ((styleData.r() > 1) ? styleData.r() : 1);
		if (styleData.x())
		{
			num = System.Text.RegularExpressions.Regex.Matches(paragraph.GetText(), iEb.i(-612606280))[0].ToString().Length;
		}
		int index = 0;
		// A run that fits within the count is removed whole, and index stays put because the next
		// run shifts into its slot. For example, with a count of 7 and runs "Hello" and " world",
		// "Hello" moves, the count drops to 2, and " world" is split into " w" and "orld".
		while (index < paragraph.Runs.Count && num > 0)
		{
			Run run = paragraph.Runs[index];
			Run run2 = (Run)run.Clone(true);
			string text = run.Text;
			if (num >= text.Length)
			{
				run.Remove();
				num -= text.Length;
			}
			else
			{
				run2.Text = run2.Text.Substring(0, num);
				run.Text = text.Substring(num);
				num = 0;
				index++;
			}
			dropCapParagraph.Runs.Add(run2);
		}
		((qY)dropCapParagraph.K()).h(1440, DropCapPosition.Normal);
		((qY)dropCapParagraph.K()).h(1340, WrapType.Square);
		// If characters remain, key 1450 (the one HasDropCap tests) is cleared on the original. A
		// fully consumed original is removed, and only the drop cap paragraph stays.
		if (paragraph.HasChildNodes)
		{
			paragraph.K().Df1RIo(1450);
			return;
		}
		paragraph.Remove();
	}

	private static bool HasDropCap(Paragraph paragraph, SZa styleData)
	{
		return paragraph.K().Df1RIA(1450) && paragraph.Runs.Count != 0 && styleData != null;
	}

	/// <summary>
	/// After xmlReader.q(), walks the attributes. A non-empty value for the one recognised
	/// attribute is converted to an int with Tf.R and stored under key 1000. That value minus one
	/// is passed to reader.Sb, and then numbering is applied from the list info stored under the
	/// continuation key.
	/// </summary>
	private static void ReadListParagraph(X0a reader, Paragraph paragraph)
	{
		V0a xmlReader = reader.nb();
		xmlReader.q();
		while (xmlReader.r())
		{
			string text = xmlReader.z();
			if (xmlReader.z() == iEb.i(-612606286) && VO.d(xmlReader.B()))
			{
				int num = Tf.R(xmlReader.B());
				((qY)paragraph.K()).h(1000, num);
				reader.Sb(num - 1);
				C0a listInfo = reader.pb().k(iEb.i(-613218864), null) as C0a;
				if (listInfo != null)
				{
					U0a.ApplyList(reader, paragraph, listInfo, true);
				}
			}
			if (text == iEb.i(-612606298) || text == iEb.i(-612606323) || text == iEb.i(-612605521))
			{
				reader.la(WarningType.MajorFormattingLoss, false, iEb.i(-612606131));
			}
		}
	}

	/// <summary>
	/// Inline reader shared by paragraphs, spans, nested unknown elements and the text part of
	/// associations. Only the span element name selects the character-style type; every other name
	/// uses the paragraph type.
	/// </summary>
	internal static void u(X0a reader, Paragraph paragraph, string elementName, jbb parentFormatting, CompositeNode compositeNode)
	{
		string itemType = ((elementName == iEb.i(-612903363)) ? iEb.i(-613125158) : iEb.i(-612984075));
		RZa styleData = U0a.FindStyleData(reader, reader.vb(), itemType);
		jbb runFormatting = U0a.CreateRunFormatting(parentFormatting, styleData);
		// Key 830 is cleared on the new formatting before use, and key 160 may be cleared next.
		runFormatting.Df1RIo(830);
		Style style = U0a.GetCharacterStyle(reader, styleData, itemType);
		U0a.ApplyStyleFlag(styleData, runFormatting);
		reader.Eb(true);
		// reader.nb() is fetched again on each pass, so the loop always advances whichever V0a the
		// reader currently returns.
		while (reader.nb().f(elementName, Heb.All))
		{
			// The same runFormatting object is passed as both parentFormatting and runFormatting.
			// Nested notes, spans and associations therefore receive, and can change, the
			// formatting used by the following siblings.
			U0a.ReadInline(reader, paragraph, elementName, runFormatting, compositeNode, runFormatting, style);
		}
		U0a.ApplyStyleFormatting(paragraph, elementName, styleData);
	}

	private static void ApplyStyleFlag(RZa styleData, jbb runFormatting)
	{
		if (styleData != null && styleData.o())
		{
			runFormatting.Df1RIo(160);
		}
	}

	private static Style GetCharacterStyle(X0a reader, RZa styleData, string defaultStyleType)
	{
		Style result = null;
		if (styleData != null && defaultStyleType == iEb.i(-613125158) && VO.d(((RYa)styleData).g()))
		{
			result = reader.lb().Styles[((RYa)styleData).g()];
		}
		return result;
	}

	/// <summary>
	/// When the style carries its own run formatting, styleData.f builds the result from the
	/// parent. Otherwise the result is sY.a of the parent, or an empty jbb when no parent is given.
	/// </summary>
	private static jbb CreateRunFormatting(jbb parentFormatting, RZa styleData)
	{
		if (styleData != null && styleData.g() != null)
		{
			return styleData.f(parentFormatting);
		}
		return (parentFormatting != null) ? sY.a(parentFormatting) : new jbb();
	}

	/// <summary>
	/// The first lookup passes reader.W() and true. If that finds nothing, the fallback passes
	/// false and false. A null result is allowed and is handled by every caller.
	/// </summary>
	private static RZa FindStyleData(X0a reader, string styleName, string styleType)
	{
		RZa styleData = (RZa)reader.pb()[styleName, styleType, reader.W(), true];
		if (styleData == null)
		{
			styleData = (RZa)reader.pb()[styleName, styleType, false, false];
		}
		return styleData;
	}

	/// <summary>
	/// X0a.Fa is offered the element first. Otherwise the name's length selects a small set of
	/// constants to compare, and an empty name is read as text. Whatever matches nothing is offered
	/// to k0a.a. Only after that does it warn DataLoss and recurse through u, so the children of an
	/// unknown element are still read with the current formatting.
	/// </summary>
	private static void ReadInline(X0a reader, Paragraph paragraph, string elementName, jbb parentFormatting, CompositeNode compositeNode, jbb runFormatting, Style style)
	{
		V0a xmlReader = reader.nb();
		if (X0a.Fa(reader, paragraph, runFormatting, style, elementName))
		{
			reader.Eb(true);
			return;
		}
		string text = xmlReader.z();
		if (text != null)
		{
			switch (text.Length)
			{
			case 0:
				U0a.ReadText(reader, paragraph, runFormatting, style);
				return;
			case 1:
				if (text == iEb.i(-612983794))
				{
					U0a.ReadSpace(reader, paragraph, runFormatting, style);
					return;
				}
				break;
			case 3:
				if (text == iEb.i(-613357627))
				{
					U0a.ReadTab(reader, paragraph, runFormatting, style);
					return;
				}
				break;
			case 4:
				if (text == iEb.i(-612606219))
				{
					U0a.ReadNote(reader, paragraph, runFormatting, parentFormatting);
					reader.Eb(true);
					return;
				}
				if (text == iEb.i(-612407453))
				{
					U0a.ReadTextAssociation(reader, paragraph, runFormatting, parentFormatting, compositeNode);
					return;
				}
				if (text == iEb.i(-612903363))
				{
					U0a.ReadSpan(reader, paragraph, parentFormatting, compositeNode);
					reader.Eb(true);
					return;
				}
				break;
			case 6:
				if (text == iEb.i(-612604820))
				{
					OZa.a(reader, paragraph);
					return;
				}
				if (text == iEb.i(-613390227))
				{
					U0a.ReadShape(reader, paragraph);
					return;
				}
				break;
			case 8:
				if (text == iEb.i(-613143963))
				{
					U0a.ReadBookmark(reader, paragraph);
					return;
				}
				break;
			case 10:
				if (text == iEb.i(-612393720))
				{
					U0a.AppendText(reader, paragraph, runFormatting, ControlChar.LineBreak, style);
					return;
				}
				if (text == iEb.i(-612428241))
				{
					U0a.ReadComment(reader, paragraph, runFormatting);
					reader.Eb(true);
					return;
				}
				if (text == iEb.i(-612605007))
				{
					OZa.g(reader);
					return;
				}
				break;
			case 12:
				if (text == iEb.i(-612606251))
				{
					U0a.ReadBookmarkEnd(reader, paragraph);
					return;
				}
				if (text == iEb.i(-612604837))
				{
					OZa.f(reader);
					return;
				}
				break;
			case 14:
				if (text == iEb.i(-612606226))
				{
					// A start read here is passed to reader.tc().Ye1RIa by name. ReadBookmarkEnd
					// keeps an end only if Ye1RIb accepts that name.
					reader.tc().Ye1RIa(U0a.ReadBookmarkStart(reader, paragraph).Name);
					return;
				}
				break;
			}
		}
		if (k0a.a(reader, paragraph, runFormatting, style, parentFormatting, compositeNode))
		{
			reader.Eb(true);
			return;
		}
		reader.la(WarningType.DataLoss, true, elementName);
		U0a.u(reader, paragraph, xmlReader.z(), runFormatting, compositeNode);
	}

	/// <summary>
	/// Only for the two recognised element names, and only when the style has run formatting, is
	/// that formatting applied to the paragraph through Q.
	/// </summary>
	private static void ApplyStyleFormatting(Paragraph paragraph, string elementName, RZa styleData)
	{
		if (!U0a.HasStyleData(styleData))
		{
			return;
		}
		if (styleData.g() != null && (elementName == iEb.i(-612983770) || elementName == iEb.i(-612983578)))
		{
			paragraph.Q(styleData.g());
		}
	}

	private static bool HasStyleData(RZa styleData)
	{
		return styleData != null;
	}

	private static BookmarkStart ReadBookmarkStart(X0a reader, Paragraph paragraph)
	{
		BookmarkStart bookmarkStart = new BookmarkStart(reader.lb());
		U0a.ReadBookmarkName(reader, bookmarkStart);
		paragraph.AppendChild(bookmarkStart);
		reader.Eb(true);
		return bookmarkStart;
	}

	/// <summary>
	/// The end node is created and named either way, but it is appended, and Ye1RIc called, only
	/// when Ye1RIb accepts its name. Otherwise it is discarded.
	/// </summary>
	private static void ReadBookmarkEnd(X0a reader, Paragraph paragraph)
	{
		BookmarkEnd bookmarkEnd = new BookmarkEnd(reader.lb());
		U0a.ReadBookmarkName(reader, bookmarkEnd);
		if (reader.tc().Ye1RIb(bookmarkEnd.Name))
		{
			paragraph.AppendChild(bookmarkEnd);
			reader.Eb(true);
			reader.tc().Ye1RIc(bookmarkEnd.Name);
		}
	}

	/// <summary>
	/// A self-contained bookmark gets its end right after the start and bypasses the tc()
	/// bookkeeping used for separate ends.
	/// </summary>
	private static void ReadBookmark(X0a reader, Paragraph paragraph)
	{
		BookmarkStart bookmarkStart = U0a.ReadBookmarkStart(reader, paragraph);
		paragraph.AppendChild(new BookmarkEnd(reader.lb(), bookmarkStart.Name));
	}

	/// <summary>
	/// The recognised attribute sets Name. Every other attribute produces a warning naming the
	/// element and that attribute, and a missing name attribute leaves Name as constructed.
	/// </summary>
	private static void ReadBookmarkName(X0a reader, CY bookmark)
	{
		V0a xmlReader = reader.nb();
		string elementName = xmlReader.A();
		while (xmlReader.r())
		{
			string attributeName = xmlReader.z();
			if (attributeName == iEb.i(-612926691))
			{
				bookmark.Name = xmlReader.B();
			}
			else
			{
				reader.ka(WarningType.MajorFormattingLoss, false, elementName, xmlReader.A());
			}
		}
	}

	/// <summary>
	/// Each B() value read inside the element is added to the shape's va() through the same format
	/// string AppendText uses to join text. Key 952 is then set before the shape is appended.
	/// </summary>
	private static void ReadShape(X0a reader, Paragraph paragraph)
	{
		V0a xmlReader = reader.nb();
		Shape shape = new Shape(reader.lb());
		shape.ya(iEb.i(-612606266));
		while (xmlReader.f(iEb.i(-613390227), Heb.All))
		{
			shape.xa(string.Format(iEb.i(-612981732), shape.va(), xmlReader.B()));
		}
		shape.kd().h(952, true);
		paragraph.AppendChild(shape);
	}

	/// <summary>
	/// An empty run carries the fbb under key 885. The association's base part is read by
	/// ReadAssociationBase. Its text part is read into a detached paragraph, and only the plain
	/// text is kept, with trailing carriage returns removed. Other children are skipped with
	/// Lua1RIg.
	/// </summary>
	private static void ReadTextAssociation(X0a reader, Paragraph paragraph, jbb runFormatting, jbb parentFormatting, CompositeNode compositeNode)
	{
		Run run = new Run(reader.lb(), string.Empty, sY.a(runFormatting));
		paragraph.AppendChild(run);
		fbb association = new fbb();
		run.h().Df1RIs(885, association);
		V0a xmlReader = reader.nb();
		string styleId = xmlReader.i(iEb.i(-612389927), null);
		b1a styleData = reader.pb().k(styleId, iEb.i(-612407453)) as b1a;
		if (styleData != null)
		{
			association.a = styleData.c();
		}
		while (xmlReader.d(iEb.i(-612407453)))
		{
			string name = reader.nb().z();
			if (name != iEb.i(-612606420))
			{
				if (name != iEb.i(-612606436))
				{
					reader.nb().Lua1RIg();
				}
				else
				{
					Paragraph textParagraph = new Paragraph(reader.lb());
					U0a.u(reader, textParagraph, xmlReader.z(), parentFormatting, compositeNode);
					association.o().d(new hbb());
					association.o()[0].a = textParagraph.GetText().TrimEnd(new char[]
					{
						'\r'
					});
				}
			}
			else
			{
				U0a.ReadAssociationBase(reader, association);
			}
		}
	}

	/// <summary>
	/// Adds an hbb and fills index 0: b gets the character style's run formatting when available,
	/// and a gets the element's text from w().
	/// </summary>
	private static void ReadAssociationBase(X0a reader, fbb association)
	{
		V0a xmlReader = reader.nb();
		string styleId = xmlReader.i(iEb.i(-612389927), null);
		RZa styleData = reader.pb().k(styleId, iEb.i(-613125158)) as RZa;
		association.n().d(new hbb());
		if (styleData != null && styleData.g() != null)
		{
			association.n()[0].b = sY.a(styleData.g());
		}
		association.n()[0].a = xmlReader.w();
	}

	/// <summary>
	/// A new run is started when reader.aa() holds or the paragraph has no runs, and
	/// reader.Eb(false) follows. Otherwise the characters are appended to the last run. For
	/// example, "ab" followed by a space gives one run "ab ".
	/// </summary>
	private static void AppendText(X0a reader, Paragraph paragraph, jbb runFormatting, string charactersSequence, Style style)
	{
		if (U0a.NeedsNewRun(reader, paragraph))
		{
			// The hints are applied to runFormatting itself before it is handed to CreateRun, so
			// the shared formatting object keeps them for later runs.
			U0a.ApplyCharacterHints(runFormatting, charactersSequence);
			paragraph.Runs.Add(U0a.CreateRun(reader, runFormatting, charactersSequence, style));
			reader.Eb(false);
			return;
		}
		Run lastRun = paragraph.Runs[paragraph.Runs.Count - 1];
		U0a.ApplyCharacterHints(lastRun.h(), charactersSequence);
		lastRun.Text = string.Format(iEb.i(-612981732), lastRun.Text, charactersSequence);
	}

	/// <summary>
	/// Checks every character. qd.j matches set key 1054 only while key 340 is unset, and TYa.f
	/// matches call Xa(pY.c) unless Fa().h() already holds.
	/// </summary>
	private static void ApplyCharacterHints(jbb runFormatting, string charactersSequence)
	{
		foreach (char c in charactersSequence)
		{
			if (qd.j(c) && runFormatting.e(340) == null)
			{
				runFormatting.F(1054);
			}
			if (TYa.f(c) && !runFormatting.Fa().h())
			{
				runFormatting.Xa(pY.c);
			}
		}
	}

	/// <summary>
	/// The run gets formatting from sY.a, then X0a.Wa applies the character style (which may be
	/// null), and z1a.i is given the finished run.
	/// </summary>
	private static Run CreateRun(X0a reader, jbb runFormatting, string charactersSequence, Style style)
	{
		Run run = new Run(reader.lb(), charactersSequence, sY.a(runFormatting));
		X0a.Wa(run, style);
		z1a.i(reader, run);
		return run;
	}

	private static bool NeedsNewRun(X0a reader, Paragraph paragraph)
	{
		return reader.aa() || paragraph.Runs.Count == 0;
	}

	/// <summary>
	/// A flag left by the previous paragraph sets key 1060 on this one before it is reset. The flag
	/// is then re-armed from this style's y(), so a y() on one paragraph takes effect on the next.
	/// </summary>
	private static void ApplyColumnBreaks(X0a reader, Paragraph paragraph, SZa styleData)
	{
		if (reader.V())
		{
			((qY)paragraph.K()).h(1060, true);
			reader.zb(false);
		}
		reader.zb(styleData != null && styleData.y());
		if (styleData == null)
		{
			return;
		}
		bool needsLeadingBreak = U0a.NeedsLeadingColumnBreak(paragraph, styleData);
		// With runs, a leading column break is prepended to paragraph.za() and a trailing one
		// appended to the last run. On an empty paragraph, a single break run is added even when
		// both are requested.
		if (paragraph.Runs.Count > 0)
		{
			if (needsLeadingBreak)
			{
				paragraph.za().Text = string.Format(iEb.i(-612981732), ControlChar.ColumnBreak, paragraph.za().Text);
			}
			if (styleData.z())
			{
				Run lastRun = paragraph.Runs[paragraph.Runs.Count - 1];
				lastRun.Text = string.Format(iEb.i(-612981732), lastRun.Text, ControlChar.ColumnBreak);
				return;
			}
		}
		else if (needsLeadingBreak || styleData.z())
		{
			paragraph.Runs.Add(new Run(reader.lb(), ControlChar.ColumnBreak));
		}
	}

	/// <summary>
	/// The leading break applies only when A() is set and the paragraph either is not its section's
	/// first or sits in a cell.
	/// </summary>
	private static bool NeedsLeadingColumnBreak(Paragraph paragraph, SZa styleData)
	{
		Section parentSection = paragraph.ParentSection;
		return styleData.A() && ((parentSection != null && parentSection.Body.FirstParagraph != paragraph) || paragraph.IsInCell);
	}

	/// <summary>
	/// Starts from ControlChar.i. A recognised attribute replaces that with G() spaces, so a value
	/// of 3 gives three spaces.
	/// </summary>
	private static void ReadSpace(X0a reader, Paragraph paragraph, jbb runFormatting, Style style)
	{
		V0a xmlReader = reader.nb();
		string charactersSequence = ControlChar.i;
		while (xmlReader.r())
		{
			if (xmlReader.z() == iEb.i(-612978583))
			{
				charactersSequence = new string(' ', xmlReader.G());
			}
		}
		U0a.AppendText(reader, paragraph, runFormatting, charactersSequence, style);
	}

	/// <summary>
	/// The tab is appended before the attributes are examined. The first occurrence of the one
	/// unsupported attribute warns once and stops the scan.
	/// </summary>
	private static void ReadTab(X0a reader, Paragraph paragraph, jbb runFormatting, Style style)
	{
		U0a.AppendText(reader, paragraph, runFormatting, ControlChar.Tab, style);
		V0a xmlReader = reader.nb();
		while (xmlReader.r())
		{
			if (xmlReader.z() == iEb.i(-612606452))
			{
				reader.la(WarningType.MajorFormattingLoss, false, iEb.i(-612609425));
				break;
			}
		}
	}

	/// <summary>
	/// reader.hb restores the value reader.vb() returned before the span's attributes went through
	/// reader.Da. Whatever the span set there therefore does not reach its following siblings.
	/// </summary>
	private static void ReadSpan(X0a reader, Paragraph paragraph, jbb parentFormatting, CompositeNode compositeNode)
	{
		string styleName = reader.vb();
		V0a xmlReader = reader.nb();
		while (xmlReader.r())
		{
			if (!reader.Da(xmlReader) && xmlReader.z() == iEb.i(-612396416))
			{
				reader.la(WarningType.MajorFormattingLoss, false, iEb.i(-612903363));
			}
		}
		U0a.u(reader, paragraph, iEb.i(-612903363), parentFormatting, compositeNode);
		reader.hb(styleName);
	}

	/// <summary>
	/// A reference mark is added only if the content produced a first paragraph. The note is
	/// appended whether or not it has any content.
	/// </summary>
	private static void ReadNote(X0a reader, Paragraph paragraph, jbb runFormatting, jbb noteFormatting)
	{
		Footnote footnote = U0a.CreateNote(reader, noteFormatting);
		U0a.ReadNoteContent(reader, paragraph, runFormatting, footnote);
		if (footnote.FirstParagraph != null)
		{
			U0a.InsertReferenceMark(reader, noteFormatting, footnote);
		}
		paragraph.AppendChild(footnote);
	}

	private static void InsertReferenceMark(X0a reader, jbb noteFormatting, Footnote footnote)
	{
		Inline inline;
		if (footnote.IsAuto)
		{
			inline = new SpecialChar(reader.lb(), '\u0002', sY.a(noteFormatting));
		}
		else
		{
			inline = new Run(reader.lb(), footnote.ReferenceMark, sY.a(noteFormatting));
		}
		inline.h().z(footnote.f().Y());
		footnote.FirstParagraph.InsertBefore(inline, footnote.FirstParagraph.FirstChild);
	}

	/// <summary>
	/// A mark element without the mark attribute is skipped and leaves the note auto-numbered. The
	/// body is read between reader.Hb(true) and reader.Hb(false). Other children are skipped.
	/// </summary>
	private static void ReadNoteContent(X0a reader, Paragraph paragraph, jbb runFormatting, Footnote footnote)
	{
		V0a xmlReader = reader.nb();
		while (xmlReader.d(iEb.i(-612606219)))
		{
			string name = xmlReader.z();
			if (name == iEb.i(-612606342))
			{
				string customMark = xmlReader.i(iEb.i(-613294913), null);
				if (customMark == null)
				{
					continue;
				}
				footnote.IsAuto = false;
				footnote.ReferenceMark = customMark;
			}
			else
			{
				if (!(name == iEb.i(-612606354)))
				{
					reader.nb().Lua1RIg();
					continue;
				}
				reader.Hb(true);
				U0a.ReadNoteBody(reader, paragraph, iEb.i(-612606354), runFormatting, footnote);
				reader.Hb(false);
			}
		}
	}

	/// <summary>
	/// The type defaults to Footnote, and only one attribute value switches it to Endnote.
	/// noteFormatting is the shared run formatting from u, so calling w on it acts on the
	/// formatting the following siblings use.
	/// </summary>
	private static Footnote CreateNote(X0a reader, jbb noteFormatting)
	{
		V0a xmlReader = reader.nb();
		FootnoteType footnoteType = FootnoteType.Footnote;
		while (xmlReader.r())
		{
			if (xmlReader.z() == iEb.i(-612603655))
			{
				if (xmlReader.B() == iEb.i(-613296607))
				{
					footnoteType = FootnoteType.Endnote;
				}
			}
			else if (xmlReader.z() == iEb.i(-612939285))
			{
				reader.la(WarningType.MajorFormattingLoss, false, iEb.i(-612606370));
			}
		}
		Footnote footnote = new Footnote(reader.lb(), footnoteType, true, null, sY.a(noteFormatting));
		noteFormatting.w(footnote.f());
		StyleIdentifier styleIdentifier = Cva.c(footnoteType);
		footnote.f().z(reader.lb().Styles[styleIdentifier].ja());
		return footnote;
	}

	/// <summary>
	/// Reads block content into the note container. Elements named "h" or "p" become full
	/// paragraphs via d. Five names are reported as DataLoss, and unknown children are skipped.
	/// Style data and the character style are resolved exactly as in u.
	/// </summary>
	private static void ReadNoteBody(X0a reader, Paragraph paragraph, string sequence, jbb parentFormatting, CompositeNode compositeNode)
	{
		V0a xmlReader = reader.nb();
		string itemType = U0a.GetStyleType(sequence);
		RZa styleData = U0a.FindStyleData(reader, reader.vb(), itemType);
		jbb runFormatting = U0a.CreateRunFormatting(parentFormatting, styleData);
		Style style = U0a.GetCharacterStyle(reader, styleData, itemType);
		reader.Eb(true);
		G0a noteContext = u1a.s(reader);
		while (xmlReader.d(sequence))
		{
			string text = xmlReader.z();
			if (TYa.p(text))
			{
				if (!x1a.a(reader, compositeNode, noteContext, sequence))
				{
					reader.nb().Lua1RIg();
				}
			}
			else if (X0a.Fa(reader, paragraph, runFormatting, style, sequence))
			{
				reader.Eb(true);
			}
			else if (text == "h" || text == "p")
			{
				U0a.d(reader, text, compositeNode);
			}
			else if (text == iEb.i(-612973835))
			{
				B0a.a(reader, compositeNode, null);
			}
			else if (text == iEb.i(-613390301))
			{
				p1a.a(reader, compositeNode);
			}
			else if (text == iEb.i(-612983867))
			{
				d1a.a(reader, noteContext, paragraph, sequence);
			}
			else if (text == iEb.i(-612605461) || text == iEb.i(-612604820) || text == iEb.i(-612605007) || text == iEb.i(-612604837) || text == iEb.i(-612606386))
			{
				reader.la(WarningType.DataLoss, true, sequence);
			}
			else
			{
				xmlReader.Lua1RIg();
			}
		}
		U0a.ApplyStyleFormatting(paragraph, sequence, styleData);
	}

	/// <summary>
	/// Uses the same mapping as the choice at the top of u: the span name gives the character type,
	/// and anything else gives the paragraph type.
	/// </summary>
	private static string GetStyleType(string sequence)
	{
		if (!(sequence == iEb.i(-612903363)))
		{
			return iEb.i(-612984075);
		}
		return iEb.i(-613125158);
	}

	private static void ReadComment(X0a reader, Paragraph paragraph, jbb runFormatting)
	{
		U0a.ReadCommentAttributes(reader);
		Comment comment = U0a.CreateComment(reader, runFormatting);
		paragraph.AppendChild(comment);
	}

	/// <summary>
	/// Listed attribute names, including "x" and "y", only produce a formatting warning. Every
	/// other attribute name is passed to reader.na.
	/// </summary>
	private static void ReadCommentAttributes(X0a reader)
	{
		V0a xmlReader = reader.nb();
		while (xmlReader.r())
		{
			string text = xmlReader.z();
			if (text == "x" || text == "y" || text == iEb.i(-612396193) || text == iEb.i(-612396219) || text == iEb.i(-612396373) || text == iEb.i(-612396416) || text == iEb.i(-612396302) || text == iEb.i(-612396344) || text == iEb.i(-612939506) || text == iEb.i(-612396348) || text == iEb.i(-612396496) || text == iEb.i(-612903354) || text == iEb.i(-612475774) || text == iEb.i(-612396500) || text == iEb.i(-612396523) || text == iEb.i(-612396316) || text == iEb.i(-612939285) || text == iEb.i(-612926691) || text == iEb.i(-612389927) || text == iEb.i(-612993573) || text == iEb.i(-612939402) || text == iEb.i(-612396422))
			{
				reader.la(WarningType.MajorFormattingLoss, false, iEb.i(-612609502));
				continue;
			}
			reader.na(iEb.i(-612609502), xmlReader.z());
		}
	}

	/// <summary>
	/// The author element also sets Initial to the upper-cased first character, so "abc" gives "A",
	/// but only when VO.d(Author) holds. A second element's text goes through Tf.q to t. Paragraph
	/// and B0a children are read into the comment, one name warns DataLoss, and others are skipped.
	/// </summary>
	private static Comment CreateComment(X0a reader, jbb runFormatting)
	{
		V0a xmlReader = reader.nb();
		Comment comment = new Comment(reader.lb(), runFormatting);
		while (xmlReader.d(iEb.i(-612428241)))
		{
			string name = reader.nb().z();
			if (name != iEb.i(-613179372))
			{
				if (name != iEb.i(-613395360))
				{
					if (name != iEb.i(-612983770))
					{
						if (name != iEb.i(-612973835))
						{
							if (name != iEb.i(-612606551))
							{
								reader.nb().Lua1RIg();
							}
							else
							{
								reader.la(WarningType.DataLoss, true, iEb.i(-612609502));
							}
						}
						else
						{
							B0a.a(reader, comment, null);
						}
					}
					else
					{
						U0a.d(reader, xmlReader.z(), comment);
					}
				}
				else
				{
					comment.t(Tf.q(xmlReader.w()));
				}
			}
			else
			{
				comment.Author = xmlReader.w();
				if (VO.d(comment.Author))
				{
					comment.Initial = comment.Author.Substring(0, 1).ToUpper();
				}
			}
		}
		return comment;
	}

	private static void ReadText(X0a reader, Paragraph paragraph, jbb runFormatting, Style style)
	{
		string text = reader.nb().B();
		text = text.Replace('‑', '\u001E');
		text = text.Replace('\u00AD', '\u001F');
		if (VO.d(text))
		{
			U0a.AppendText(reader, paragraph, runFormatting, text, style);
		}
	}
}
