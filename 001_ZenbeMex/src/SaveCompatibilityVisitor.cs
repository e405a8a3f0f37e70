/*
 * Prepares a document tree for saving in one chosen format by walking every node with a visitor
 * and adjusting, removing or warning about content that format cannot hold. ProcessDocument looks
 * up a bit set of compatibility flags for the save format and builds the helper objects. It then
 * visits the main document and, if present, its glossary; BeginDocumentPart gives each part fresh
 * trackers and EndDocumentPart closes them. The Visit* callbacks share the ConversionContext, a
 * story tracker for the current story, and stacks of open structured tags and range starts.
 * FinishDocument reads fields set during ProcessDocument, so it must be called after it.
 */
using ZenbeMex;
using ZenbeMex.BuildingBlocks;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Lists;
using ZenbeMex.Markup;
using ZenbeMex.Math;
using ZenbeMex.Notes;
using ZenbeMex.Rendering;
using ZenbeMex.Saving;
using ZenbeMex.Settings;
using ZenbeMex.Tables;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;

/// <summary>
/// Visitor that runs compatibility fixes before a save; one instance is driven through
/// ProcessDocument and then FinishDocument, and its fields hold state between the two calls.
/// </summary>
[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
internal sealed class SaveCompatibilityVisitor : DocumentVisitor
{
	/// <summary>
	/// Sets up every helper before traversal because the Visit* callbacks use them without null
	/// checks. After the main document and glossary are visited, it runs document-wide steps in a
	/// fixed order: glossary check, macro removal, shape completion, bookmark result, OLE fix,
	/// macro check.
	/// </summary>
	internal void ProcessDocument(ConversionContext context)
	{
		Document document = context.bxbr;
		using (DocumentScope2.dkhx(document))
		{
			this.context = context;
			this.statistics = new DocumentStatistics(this.GetWarningCallback());
			// Throws ArgumentOutOfRangeException here for any format missing from FormatFlags,
			// before any node is touched.
			this.flags = GetCompatibilityFlags(this.context.bxcx());
			this.shapeLayout = VisitorFactory.bqre(context, this.flags, this);
			this.shapeHandler = new ShapeHandler(context, this.flags, this.shapeLayout, VisitorFactory.bqrf(), this);
			this.listManager = new ListManager(document.Lists, this.context, this.GetWarningCallback());
			this.footnoteTracker = new FootnoteTracker2();
			this.sdtTracker = new SdtTracker(this.context);
			this.structureTracker = new StructureTracker();
			this.officeMathHandler = VisitorFactory.bqre(this.context.bxbr, this.context.bxbu);
			this.storyFlushers = new Dictionary<DocumentBase, StoryFlusher>();
			this.textRunCleaner = new TextRunCleaner(this, context);
			this.equationHandler = new EquationHandler(this, context);
			this.referenceCollector = document.fdfb().cwkw;
			this.timeZoneContext = new TimeZoneContext
			{
				cvug = context.bxbu.CustomTimeZoneInfo
			};
			this.progressSink = new ProgressSink(document, this.context.bxbu, SavingStageType.Processing);
			// The fixer is created only when the linked entry exists, its anchor matches the
			// expected text and the content kind is 0; an existing fixer is reused.
			LinkInfo linkInfo = document.CompatibilityOptions.finn().cety(StringTable.cgza(1247273274));
			if (linkInfo != null && linkInfo.GetAnchor() == StringTable.cgza(1246925927) && context.bxdj() == 0)
			{
				if (document.fdcp() == null)
				{
					document.fdbr(new CompatibilityFixer());
				}
				document.fdcp().cetk();
			}
			// When fikt reports true, the first document part is begun here, before traversal
			// starts.
			if (this.context.bxbu.fikt())
			{
				this.BeginDocumentPart(document);
			}
			// Accept drives all the Visit* callbacks below over the main document.
			document.Accept(this);
			// Cleared before the glossary is visited, so glossary paragraphs and the glossary's
			// document end do not report progress.
			this.progressSink = null;
			if (document.GlossaryDocument != null)
			{
				document.GlossaryDocument.Accept(this);
			}
			// Runs after both parts are visited so that the glossary's state has already been set
			// by VisitGlossaryDocumentStart.
			this.CheckGlossaryState(document);
			// Bit 128 of the format flags: Html's 137 (128+8+1) includes it, so macros are
			// stripped; Docx's 2080 (2048+32) does not, so macros remain for CheckMacros below.
			if (this.HasFlag((CompatibilityFlag)128))
			{
				MacroRemover.dagu(document);
				this.documentUpdated = true;
			}
			this.shapeHandler.byvo();
			// BeginDocumentPart replaces bookmarkManager for each part, so this reads the manager
			// of the last part begun, which is the glossary when one exists.
			context.bxce = this.bookmarkManager.ecin();
			this.FixOleObjects(document);
			// Runs after MacroRemover, so formats whose flags remove macros never reach the throw
			// in CheckMacros.
			this.CheckMacros();
			if (document.VbaProject != null && document.VbaProject.fjhz() == null)
			{
				document.VbaProject.fjhx();
			}
			document.fdfb().cwmd(document.FontInfos);
			if (this.context.bxbu.MemoryOptimization)
			{
				MemoryOptimizer.arlj(document);
			}
		}
	}

	/// <summary>
	/// Refuses to save a document that still has macros to Docx, Dotx or FlatOpc by throwing
	/// InvalidOperationException; Docm, Dotm and every other format pass without change.
	/// </summary>
	private void CheckMacros()
	{
		if (!this.context.bxbr.HasMacros)
		{
			return;
		}
		switch (this.context.bxcx())
		{
		default:
			return;
		case SaveFormat.Docx:
		case SaveFormat.Dotx:
		case SaveFormat.FlatOpc:
			throw new InvalidOperationException(StringTable.cgza(1247624520));
		case SaveFormat.Docm:
		case SaveFormat.Dotm:
			return;
		}
	}

	/// <summary>
	/// Second phase after ProcessDocument: flushes each StoryFlusher created in BeginDocumentPart,
	/// then completes the shape, math, run, equation and table helpers. The table handler is the
	/// one made for the last part begun.
	/// </summary>
	internal void FinishDocument()
	{
		using (new DocumentScope(this.context.bxbr))
		{
			if (this.context.bxbu.MemoryOptimization)
			{
				MemoryOptimizer.arlk(this.context.bxbr);
			}
			foreach (KeyValuePair<DocumentBase, StoryFlusher> keyValuePair in this.storyFlushers)
			{
				keyValuePair.Value.dbur();
			}
			this.shapeHandler.byvu();
			this.officeMathHandler.dajs();
			this.textRunCleaner.axwd();
			this.equationHandler.cfeu();
			this.tableHandler.edqm();
		}
	}

	/// <summary>
	/// Hands this visitor and the document to a call resolved through DocumentBridge and returns
	/// its result as the visitor action.
	/// </summary>
	public override VisitorAction VisitDocumentStart(Document document)
	{
		object[] array = new object[2];
		array[0] = this;
		array[1] = document;
		return (VisitorAction)DocumentBridge.cuuf().eafy(DocumentBridge.cuud(), "^pC;M\\$i]0", array);
	}

	/// <summary>
	/// Closes the main part: collects statistics and part state first, then removes every
	/// structured range start still on the stack, because ProcessRangeEnd found no matching end for
	/// it.
	/// </summary>
	public override VisitorAction VisitDocumentEnd(Document document)
	{
		this.statistics.fbfl(document, this.context.bxbu);
		this.EndDocumentPart(document);
		while (this.openRangeStarts.Count > 0)
		{
			this.openRangeStarts.Pop().Remove();
		}
		// The hint is raised only when finu is set, bxdg holds, the content kind is 0 and the
		// compatibility version number is at least 14.
		if (document.CompatibilityOptions.finu() && this.context.bxdg() && this.GetContentKind() == 0 && (int)document.CompatibilityOptions.fint() >= 14)
		{
			this.Warn(WarningType.Hint, WarningSource.Validator, StringTable.cgza(1247348767));
		}
		if (this.progressSink != null)
		{
			this.progressSink.ciyl();
		}
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Resets the glossary's state with dtpb before its part begins, so CheckGlossaryState later
	/// reads values set during this traversal.
	/// </summary>
	public override VisitorAction VisitGlossaryDocumentStart(GlossaryDocument glossary)
	{
		glossary.fdfe().dtpb();
		this.BeginDocumentPart(glossary);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitGlossaryDocumentEnd(GlossaryDocument glossary)
	{
		this.EndDocumentPart(glossary);
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Creates per-part state, so bookmarks, ranges, fields, math, tables, fonts and story nesting
	/// from the main document never mix with the glossary. The list manager and shape handler
	/// persist across parts and are only told a new part begins.
	/// </summary>
	private void BeginDocumentPart(DocumentBase d)
	{
		// Bit 4096 is present in Pdf's 5353 and Markdown's 4297, so for those formats the bookmark
		// manager receives false.
		bool flag = this.HasFlag((CompatibilityFlag)4096);
		this.bookmarkManager = new BookmarkManager(this.GetWarningCallback(), !flag);
		this.rangeTracker = new RangeTracker(d, this.context, this.GetWarningCallback());
		this.fieldTracker = new FieldTracker(this.GetWarningCallback(), this.context.bxcx());
		this.mathHandler = new MathHandler(d);
		this.tableHandler = new TableHandler(this.flags, this.context);
		this.shapeHandler.byvn(d, this.bookmarkManager);
		this.fontNames = (this.ShouldCollectFontInfos() ? new FontInfoCollector() : null);
		this.storyTracker = new StoryTracker();
		// A StoryFlusher is registered for this part only when the source load format is in the
		// accepted ranges, flag bit 1 is set and a marked table style exists; FinishDocument
		// flushes each one.
		if (IsSupportedLoadFormat(this.context.bxbr.OriginalLoadFormat) && this.HasFlag((CompatibilityFlag)1) && HasMarkedTableStyle(d))
		{
			this.storyFlushers[d] = new StoryFlusher();
		}
		if (d.fdev().dvcd() > 0 && this.context.bxde())
		{
			this.WarnFormat(WarningType.DataLoss, StringTable.cgza(1247350649));
		}
		// Runs after the trackers exist and before the list manager is told the part begins.
		DocumentPreparer.csvf(d, this.context, this.GetWarningCallback());
		this.WarnAboutUnsupportedSettings(d);
		this.listManager.deiu();
	}

	/// <summary>
	/// Emits one warning per document setting the target cannot keep. The bxde group and the bxcy
	/// group are checked on their own; WordML reports two settings as dropped while Rtf reports the
	/// same two as altered.
	/// </summary>
	private void WarnAboutUnsupportedSettings(DocumentBase d)
	{
		DocumentFlags documentFlags = d.fdfb();
		SaveFormat format = this.context.bxcx();
		if (this.context.bxde())
		{
			if (documentFlags.cwln)
			{
				this.WarnDroppedSetting(StringTable.cgza(1247647761));
			}
			if (documentFlags.cwlo > 0)
			{
				this.WarnDroppedSetting(StringTable.cgza(1247648765));
			}
			if (documentFlags.cwll)
			{
				this.WarnDroppedSetting(StringTable.cgza(1247649092));
			}
			if (TextUtilities.HasContent(documentFlags.cwlm))
			{
				this.WarnDroppedSetting(StringTable.cgza(1247630455));
			}
			if (TextUtilities.HasContent(documentFlags.cwlp))
			{
				this.WarnDroppedSetting(StringTable.cgza(1247630503));
			}
		}
		if (format == SaveFormat.WordML)
		{
			if (documentFlags.cwli)
			{
				this.WarnDroppedSetting(StringTable.cgza(1247648615));
			}
			if (documentFlags.cwjf)
			{
				this.WarnDroppedSetting(StringTable.cgza(1247649779));
			}
		}
		else if (format == SaveFormat.Rtf)
		{
			if (documentFlags.cwli)
			{
				this.WarnAlteredSetting(StringTable.cgza(1247648615));
			}
			if (documentFlags.cwjf)
			{
				this.WarnAlteredSetting(StringTable.cgza(1247649779));
			}
		}
		if (this.context.bxcy())
		{
			if (documentFlags.cwlj)
			{
				this.WarnDroppedSetting(StringTable.cgza(1247649578));
			}
			if (documentFlags.cwlk)
			{
				this.WarnDroppedSetting(StringTable.cgza(1247649567));
			}
		}
	}

	/// <summary>
	/// Closes a part in the reverse role of BeginDocumentPart: fonts are merged, then each tracker
	/// is finished. Footnote and endnote separators are added when VisitFootnoteStart set the
	/// context flags; those flags live on the shared context and are never cleared here, so once
	/// set they also apply to a later glossary part.
	/// </summary>
	private void EndDocumentPart(DocumentBase d)
	{
		bool flag = d.fcrz() != null;
		// The merge also runs when fcrz is present, even if no font names were collected, in which
		// case fontNames is null.
		if (this.ShouldCollectFontInfos() || flag)
		{
			FontInfoMerger fontInfoMerger = new FontInfoMerger();
			fontInfoMerger.ermj(d, this.fontNames);
		}
		if (this.ShouldCollectFontInfos())
		{
			d.FontInfos.fgas(this.fontNames);
		}
		MailMergeSettings mailMergeSettings = d.fdfb().cwis;
		if (!mailMergeSettings.fipa())
		{
			mailMergeSettings.Odso.FieldMapDatas.fipw();
		}
		this.fieldTracker.bmgo();
		this.rangeTracker.bauu();
		this.bookmarkManager.ecik();
		this.listManager.deiv();
		this.shapeHandler.byvo(d);
		if (this.context.bxbx)
		{
			EnsureFootnoteSeparator(d, FootnoteSeparatorType.FootnoteSeparator);
			EnsureFootnoteSeparator(d, FootnoteSeparatorType.FootnoteContinuationSeparator);
		}
		if (this.context.bxby)
		{
			EnsureFootnoteSeparator(d, FootnoteSeparatorType.EndnoteSeparator);
			EnsureFootnoteSeparator(d, FootnoteSeparatorType.EndnoteContinuationSeparator);
		}
	}

	/// <summary>
	/// Tests the numeric LoadFormat value against three inclusive ranges: 10–11, 20–24 and 30–31.
	/// For example, 22 passes and 25 fails.
	/// </summary>
	private static bool IsSupportedLoadFormat(LoadFormat loadFormat)
	{
		int value = (int)loadFormat;
		return (value >= 10 && value <= 11) || (value >= 20 && value <= 24) || (value >= 30 && value <= 31);
	}

	/// <summary>
	/// Returns true on the first TableStyle for which fivd holds; false for a part with no such
	/// style.
	/// </summary>
	private static bool HasMarkedTableStyle(DocumentBase documentBase)
	{
		foreach (Style style in documentBase.Styles)
		{
			if (style is TableStyle && style.fivd())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Normalises each section before its children are visited: required child nodes are ensured,
	/// attributes equal to defaults are removed, and every border is clamped.
	/// </summary>
	public override VisitorAction VisitSectionStart(Section section)
	{
		section.EnsureMinimum();
		this.statistics.fbfl(section);
		if (section.fimt().enjz() > 0 && this.context.bxde())
		{
			this.WarnFormat(WarningType.MinorFormattingLoss, StringTable.cgza(1247350513));
		}
		RemoveDefaultSectionAttributes(section);
		foreach (int num in BorderKeys.enhp)
		{
			ClampBorder((Border)section.fimt()[num]);
		}
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Hands this visitor and the section to a call resolved through DocumentBridge and returns its
	/// result as the visitor action.
	/// </summary>
	public override VisitorAction VisitSectionEnd(Section section)
	{
		object[] array = new object[2];
		array[0] = this;
		array[1] = section;
		return (VisitorAction)DocumentBridge.cuuf().eafy(DocumentBridge.cuud(), "%(!4C\\$i\\q", array);
	}

	/// <summary>
	/// Removes each of the four listed section attributes whose value equals the value eniq gives
	/// for that key, so only non-default values stay stored.
	/// </summary>
	private static void RemoveDefaultSectionAttributes(Section section)
	{
		foreach (int key in SectionAttributeKeys)
		{
			if (object.Equals(section.fimt().eeky(key), BorderKeys.eniq(key)))
			{
				section.fimt().bedi(key);
			}
		}
	}

	/// <summary>
	/// Applies paragraph-level fixes in order; the list manager and structure tracker are called
	/// before the paragraph may be moved or removed by MoveContentToSiblingParagraph.
	/// </summary>
	public override VisitorAction VisitParagraphStart(Paragraph paragraph)
	{
		// List labels are refreshed at most once per traversal: documentUpdated blocks later calls
		// once set. This needs flag bit 8, present in Html's 137 but not Docx's 2080.
		if (!this.documentUpdated && this.HasFlag((CompatibilityFlag)8) && paragraph.IsListItem)
		{
			ListLevel listLevel = paragraph.fhna();
			if (listLevel.fgns() && listLevel.fgnn() != 0)
			{
				this.context.bxbr.UpdateListLabels();
				this.documentUpdated = true;
			}
		}
		// Accumulates with OR, so once any paragraph has attribute 830 the context value stays
		// true for the rest of the save.
		this.context.bxcw(this.context.bxdl() | paragraph.fhlv().bedl(830));
		this.EnsureUniqueParagraphId(paragraph);
		RemoveNilShading((AttributeContainer)paragraph.fhlu(), 1460);
		if (paragraph.fhmy() || paragraph.fhmz())
		{
			this.listManager.deiu(paragraph);
		}
		this.structureTracker.VisitParagraphStart(paragraph);
		if (paragraph.GetAncestor(NodeType.Shape) != null)
		{
			paragraph.fhlu().cghf();
		}
		// Set once and never cleared by this visitor.
		if (!this.context.bxch && paragraph.fhlu().bedl(1585))
		{
			this.context.bxch = true;
		}
		ResetFrameAlignment(paragraph);
		foreach (int key in ParagraphFormat2.cgha)
		{
			ClampBorder((Border)paragraph.fhlu()[key]);
		}
		// Only when the story tracker's bvof reports false can the paragraph be merged into a
		// sibling and removed.
		if (!this.storyTracker.bvof())
		{
			MoveContentToSiblingParagraph(paragraph);
		}
		NormalizeTabStops(paragraph);
		if (paragraph.fhlu().cgjw() && this.context.bxde())
		{
			this.WarnFormat(WarningType.MinorFormattingLoss, StringTable.cgza(1247350441));
		}
		this.referenceCollector.cgkl(paragraph.fhlu()[1580]);
		this.referenceCollector.cgkl(paragraph.fhlv()[40]);
		this.referenceCollector.cgkl(paragraph.fhlv()[30]);
		if (this.progressSink != null)
		{
			this.progressSink.ciyk();
		}
		return VisitorAction.Continue;
	}

	/// <summary>
	/// An id of 0 means no id and is skipped. Ids are unique per story type, because the set is
	/// picked by the current story. Example: two main-text paragraphs with id 5 — the first adds 5,
	/// the second is reset to 0.
	/// </summary>
	private void EnsureUniqueParagraphId(Paragraph paragraph)
	{
		if (paragraph.fhnc() == 0)
		{
			return;
		}
		// The cast assumes the context slot for the current story type holds an IdSet of int.
		IdSet<int> idSet = (IdSet<int>)this.context.bxcm[(int)this.storyTracker.bvoe()];
		if (idSet.Contains(paragraph.fhnc()))
		{
			paragraph.fhlw(0);
			return;
		}
		idSet.Add(paragraph.fhnc());
	}

	/// <summary>
	/// Same rule as paragraph ids, but the set lives on the context for the whole save, so a
	/// comment id used in the main document also counts against the glossary; a duplicate is
	/// cleared to 0.
	/// </summary>
	private void EnsureUniqueCommentId(Comment comment)
	{
		if (comment.fcte() == 0)
		{
			return;
		}
		if (this.context.bxco.Contains(comment.fcte()))
		{
			comment.fcte(0);
			return;
		}
		this.context.bxco.Add(comment.fcte());
	}

	/// <summary>
	/// Unlike comments, a duplicate row id is replaced with the next unused higher value. Example:
	/// with 7 and 8 already used, a second row with 7 becomes 9. The new value is then recorded.
	/// </summary>
	private void EnsureUniqueRowId(Row row)
	{
		if (row.fjbv() == 0)
		{
			return;
		}
		if (this.context.bxcn.Contains(row.fjbv()))
		{
			for (int num = row.fjbv() + 1; num < int.MaxValue; num++)
			{
				if (!this.context.bxcn.Contains(num))
				{
					row.fjbv(num);
					break;
				}
			}
		}
		this.context.bxcn.Add(row.fjbv());
	}

	/// <summary>
	/// Clears horizontal and vertical frame alignment independently whenever the matching value is
	/// positive.
	/// </summary>
	private static void ResetFrameAlignment(Paragraph paragraph)
	{
		ParagraphFormat2 paragraphFormat = paragraph.fhlu();
		if (paragraphFormat.cgip() > 0)
		{
			paragraphFormat.cghf(HorizontalAlignment.None);
		}
		if (paragraphFormat.cgir() > 0)
		{
			paragraphFormat.cghf(VerticalAlignment.None);
		}
	}

	/// <summary>
	/// Keeps only the low five bits of DistanceFromText, so it falls in 0–31 (40 becomes 8), and
	/// caps LineWidth at 31.0. A null border is ignored.
	/// </summary>
	private static void ClampBorder(Border border)
	{
		if (border != null)
		{
			border.fcqk((int)border.DistanceFromText & 31);
			if (border.LineWidth > 31.0)
			{
				border.fcqb(31.0);
			}
		}
	}

	/// <summary>
	/// Paragraphs outside a section are left untouched.
	/// </summary>
	private static void NormalizeTabStops(Paragraph paragraph)
	{
		if (paragraph.ParentSection == null)
		{
			return;
		}
		TabStopCollection tabStopCollection = paragraph.fhlu().cgic();
		if (tabStopCollection != null)
		{
			for (int num = 0; num < tabStopCollection.Count; num++)
			{
				// The cast to short wraps values outside the 16-bit signed range: 40000 becomes
				// -25536, while 1000 stays 1000.
				tabStopCollection[num].fixu((int)((short)tabStopCollection[num].fixv()));
			}
		}
	}

	/// <summary>
	/// Body, header/footer, comment, footnote and shape start callbacks enter their story and the
	/// matching end callbacks leave it, so the tracker always reflects the story that encloses the
	/// current node.
	/// </summary>
	public override VisitorAction VisitBodyStart(Body body)
	{
		this.storyTracker.bvoe(body.StoryType);
		this.structureTracker.VisitBodyStart(body);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitBodyEnd(Body body)
	{
		this.storyTracker.bvof(body.StoryType);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitHeaderFooterStart(HeaderFooter headerFooter)
	{
		this.storyTracker.bvoe(headerFooter.StoryType);
		this.structureTracker.VisitHeaderFooterStart(headerFooter);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitHeaderFooterEnd(HeaderFooter headerFooter)
	{
		this.storyTracker.bvof(headerFooter.StoryType);
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Comments outside the main text are removed with a warning and their children skipped.
	/// Otherwise the fixer is asked for the ids that comment features need: the base call for done
	/// or replied comments, id 16 for a non-zero comment id, and id 17 for the three feature checks
	/// or a compatibility version of 17 or above.
	/// </summary>
	public override VisitorAction VisitCommentStart(Comment comment)
	{
		if (this.RemoveIfNotInMainText(comment))
		{
			return VisitorAction.SkipThisNode;
		}
		this.rangeTracker.bauu(comment);
		this.storyTracker.bvoe(comment.StoryType);
		if (comment.Done || comment.ParentId != -1)
		{
			CompatibilityFixer.cetk(this.context.bxbr);
		}
		if (comment.fcte() != 0)
		{
			CompatibilityFixer.cetk(this.context.bxbr, (CompatibilityId)16);
		}
		bool fctb = comment.fctb();
		bool fctd = comment.fctd();
		bool fctf = comment.fctf();
		if (fctb || fctd || fctf || (int)this.context.bxbr.CompatibilityOptions.fint() >= 17)
		{
			CompatibilityFixer.cetk(this.context.bxbr, (CompatibilityId)17);
		}
		// Runs after the id-16 check, so a duplicate id still triggers that call before it is
		// cleared.
		this.EnsureUniqueCommentId(comment);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitCommentEnd(Comment comment)
	{
		this.storyTracker.bvof(comment.StoryType);
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Comment range marks follow the same main-text rule as comments, then the range tracker
	/// decides the action.
	/// </summary>
	public override VisitorAction VisitCommentRangeStart(CommentRangeStart commentRangeStart)
	{
		if (this.RemoveIfNotInMainText(commentRangeStart))
		{
			return VisitorAction.SkipThisNode;
		}
		return this.rangeTracker.bauu(commentRangeStart);
	}

	public override VisitorAction VisitCommentRangeEnd(CommentRangeEnd commentRangeEnd)
	{
		if (this.RemoveIfNotInMainText(commentRangeEnd))
		{
			return VisitorAction.SkipThisNode;
		}
		return this.rangeTracker.bauu(commentRangeEnd);
	}

	/// <summary>
	/// Footnotes and endnotes inside any story other than main text are removed. The context flags
	/// set here later make EndDocumentPart add the missing separators.
	/// </summary>
	public override VisitorAction VisitFootnoteStart(Footnote footnote)
	{
		if (this.storyTracker.bvoe() != StoryType.MainText)
		{
			footnote.Remove();
			return VisitorAction.SkipThisNode;
		}
		if (footnote.FootnoteType == FootnoteType.Footnote)
		{
			this.context.bxbx = true;
		}
		else
		{
			this.context.bxby = true;
		}
		footnote.EnsureMinimum();
		this.storyTracker.bvoe(footnote.StoryType);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitFootnoteEnd(Footnote footnote)
	{
		this.storyTracker.bvof(footnote.StoryType);
		this.footnoteTracker.ejrc(footnote);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitCellStart(Cell cell)
	{
		// Attribute 3170 holds cell shading; a nil texture is removed before the table handler
		// sees the cell.
		RemoveNilShading((AttributeContainer)cell.fizu(), 3170);
		return this.tableHandler.edqm(cell);
	}

	/// <summary>
	/// fjbm runs before the id check so the handler sees the row in its adjusted state.
	/// </summary>
	public override VisitorAction VisitRowStart(Row row)
	{
		row.fjbm();
		this.EnsureUniqueRowId(row);
		return this.tableHandler.edqm(row);
	}

	public override VisitorAction VisitRowEnd(Row row)
	{
		return this.tableHandler.edqp(row);
	}

	/// <summary>
	/// Properties are checked before fjcq changes the table.
	/// </summary>
	public override VisitorAction VisitTableStart(Table table)
	{
		this.CheckTableProperties(table);
		table.fjcq();
		return this.tableHandler.edqm(table);
	}

	/// <summary>
	/// Checks two text properties of the first row's table properties. It returns early when the
	/// table has no rows, both are empty, or the target is not in the bxde group and is not Odt or
	/// Ott. When bxdf holds and the OOXML flag is off, the fixer is requested and no warning is
	/// given; otherwise each non-empty property gives a data-loss warning.
	/// </summary>
	private void CheckTableProperties(Table table)
	{
		if (table.FirstRow == null)
		{
			return;
		}
		TableProperties tableProperties = table.FirstRow.fjbi();
		if (!TextUtilities.HasContent(tableProperties.bjep()) && !TextUtilities.HasContent(tableProperties.bjeq()))
		{
			return;
		}
		if (!this.context.bxde() && this.context.bxcx() != SaveFormat.Odt && this.context.bxcx() != SaveFormat.Ott)
		{
			return;
		}
		if (this.context.bxdf() && !this.IsOoxmlFlagSet())
		{
			Document document = this.context.bxbr;
			if (document.fdcp() == null)
			{
				document.fdbr(new CompatibilityFixer());
			}
			document.fdcp().cetk();
			return;
		}
		if (TextUtilities.HasContent(tableProperties.bjep()))
		{
			this.WarnFormat(WarningType.DataLoss, StringTable.cgza(1247350362));
		}
		if (TextUtilities.HasContent(tableProperties.bjeq()))
		{
			this.WarnFormat(WarningType.DataLoss, StringTable.cgza(1247350311));
		}
	}

	/// <summary>
	/// DrawingML shapes record the enclosing structured tag. The shape's story is entered only when
	/// the shape handler lets traversal continue into the shape.
	/// </summary>
	public override VisitorAction VisitShapeStart(Shape shape)
	{
		if (shape.MarkupLanguage == ShapeMarkupLanguage.Dml)
		{
			this.RegisterCurrentTag();
			if (this.context.bxdf() && shape.feup().dheo() != null)
			{
				CompatibilityFixer.cetm(this.context.bxbr);
			}
		}
		VisitorAction visitorAction = this.shapeHandler.byvn(shape, this.storyTracker);
		if (visitorAction == VisitorAction.Continue)
		{
			this.storyTracker.bvoe(shape.StoryType);
		}
		this.referenceCollector.cgkl(shape.feup().dhcb());
		return visitorAction;
	}

	public override VisitorAction VisitShapeEnd(Shape shape)
	{
		VisitorAction visitorAction = this.shapeHandler.byvr(shape);
		// For Forms 2.0 OLE controls, when the save options ask for it, the stored image is
		// cleared and replaced by an EMF rendering of the shape written to a memory stream.
		if (this.context.bxbu.UpdateOleControlImages && shape.fevk() && shape.OleFormat.OleControl.IsForms2OleControl)
		{
			shape.ImageData.ImageBytes = null;
			ShapeRenderer shapeRenderer = shape.GetShapeRenderer();
			MemoryStream memoryStream = new MemoryStream();
			shapeRenderer.Save(memoryStream, new ImageSaveOptions(SaveFormat.Emf));
			shape.ImageData.fehr(memoryStream.ToArray());
		}
		this.storyTracker.bvof(shape.StoryType);
		return visitorAction;
	}

	public override VisitorAction VisitGroupShapeStart(GroupShape groupShape)
	{
		this.referenceCollector.cgkl(groupShape.feup().dhcb());
		return this.shapeHandler.byvn(groupShape, this.storyTracker);
	}

	public override VisitorAction VisitGroupShapeEnd(GroupShape groupShape)
	{
		return this.shapeHandler.byvn(groupShape);
	}

	/// <summary>
	/// The office math handler may skip the node; only when it does not is the per-part math
	/// handler consulted for the action.
	/// </summary>
	public override VisitorAction VisitOfficeMathStart(OfficeMath officeMath)
	{
		VisitorAction visitorAction = this.officeMathHandler.bpeq(officeMath, this);
		if (visitorAction == VisitorAction.SkipThisNode)
		{
			return visitorAction;
		}
		return this.mathHandler.buis(officeMath);
	}

	public override VisitorAction VisitOfficeMathEnd(OfficeMath officeMath)
	{
		this.officeMathHandler.avsp(officeMath, this);
		return this.mathHandler.buit(officeMath);
	}

	/// <summary>
	/// Visits each run: joins a surrogate pair split between this run and the next, cleans or
	/// removes the run, optionally fixes ambiguous fonts, then reports the run to the footnote
	/// tracker and its two font references to the reference collector.
	/// </summary>
	public override VisitorAction VisitRun(Run run)
	{
		this.ClearRunBorderFlag(run);
		if (EndsWithSplitSurrogate(run))
		{
			Run nextRun = (Run)run.NextSibling;
			run.Text = string.Format(StringTable.cgza(1247028110), run.Text, nextRun.Text[0]);
			nextRun.Text = nextRun.Text.Remove(0, 1);
		}
		// Runs with attribute 885 go to the cleaner; others are removed only when their text is
		// empty.
		if (run.fgfg().bedl(885))
		{
			this.textRunCleaner.axwd(run);
		}
		else if (run.Text == string.Empty)
		{
			run.Remove();
		}
		if (this.context.bxbu.UpdateAmbiguousTextFont)
		{
			AmbiguousFontFixer.czes(run);
		}
		this.footnoteTracker.ejrc(run, this.storyTracker);
		this.referenceCollector.cgkl(run.fgfg().dhcb());
		this.referenceCollector.cgkl(run.fgfg().dhbz());
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitFieldStart(FieldStart fieldStart)
	{
		if (fieldStart.FieldType == FieldType.FieldHyperlink)
		{
			this.RegisterCurrentTag();
		}
		this.fieldTracker.bmgo(fieldStart);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitFieldEnd(FieldEnd fieldEnd)
	{
		this.fieldTracker.bmgo(fieldEnd);
		if (fieldEnd.FieldType == FieldType.FieldEquation)
		{
			this.equationHandler.cfeu(fieldEnd.GetField());
		}
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitFieldSeparator(FieldSeparator fieldSeparator)
	{
		// When the separator has a field format, its evko value is stored in the context under a
		// key derived from that format.
		FieldFormat fieldFormat = fieldSeparator.ffqh();
		if (fieldFormat != null)
		{
			this.context.bxbv[CheckStateConverter.cmjc((ObjectKey)fieldFormat)] = fieldFormat.evko();
		}
		this.fieldTracker.bmgo(fieldSeparator);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitFormField(FormField formField)
	{
		this.RegisterCurrentTag();
		this.fieldTracker.bmgo(formField);
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Returning false matters because callbacks here remove or move nodes during traversal.
	/// </summary>
	internal override bool SupportsNodeSkipping()
	{
		return false;
	}

	/// <summary>
	/// Marks whose parent is a table with no rows are left as they are and not registered with the
	/// bookmark manager.
	/// </summary>
	public override VisitorAction VisitBookmarkStart(BookmarkStart bookmarkStart)
	{
		if (IsInEmptyTable(bookmarkStart))
		{
			return VisitorAction.Continue;
		}
		this.RegisterCurrentTag();
		this.bookmarkManager.ecik(bookmarkStart, this.storyTracker.bvoe());
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitBookmarkEnd(BookmarkEnd bookmarkEnd)
	{
		if (IsInEmptyTable(bookmarkEnd))
		{
			return VisitorAction.Continue;
		}
		this.bookmarkManager.ecik(bookmarkEnd, this.storyTracker.bvoe());
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitEditableRangeStart(EditableRangeStart editableRangeStart)
	{
		return this.rangeTracker.bauu(editableRangeStart);
	}

	public override VisitorAction VisitEditableRangeEnd(EditableRangeEnd editableRangeEnd)
	{
		return this.rangeTracker.bauu(editableRangeEnd);
	}

	/// <summary>
	/// Smart tags with an empty URI get a default URI before registration. The tag URI and each
	/// custom property URI are then given namespace numbers.
	/// </summary>
	public override VisitorAction VisitSmartTagStart(SmartTag smartTag)
	{
		if (!TextUtilities.HasContent(smartTag.Uri))
		{
			smartTag.Uri = StringTable.cgza(1247350246);
		}
		this.RegisterSmartTag(smartTag);
		this.RegisterNamespace(smartTag.Uri, false, true);
		this.RegisterNamespace(smartTag.Properties, false, true);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitStructuredDocumentTagStart(StructuredDocumentTag structuredDocumentTag)
	{
		this.ProcessStructuredDocumentTag(structuredDocumentTag);
		this.rangeIds.Add(structuredDocumentTag.Id);
		return VisitorAction.Continue;
	}

	/// <summary>
	/// The enclosing tag is recorded before this tag is pushed, so a nested tag registers its
	/// parent, not itself. Tags saved under the bxdf condition that have fhbr set ask for the base
	/// fixer and compatibility id 17, and may raise the optimisation target. Formats in the bxde
	/// group warn about entity pickers, non-zero fhbj and non-default appearance.
	/// </summary>
	private void ProcessStructuredDocumentTag(StructuredDocumentTag tag)
	{
		this.sdtTracker.bofd(tag, this.timeZoneContext);
		this.RegisterCurrentTag();
		this.openTags.Push(tag);
		if (this.context.bxdf() && tag.fhbr())
		{
			if (!this.IsOoxmlFlagSet())
			{
				CompatibilityFixer.cetk(this.context.bxbr);
			}
			CompatibilityOptions compatibilityOptions = this.context.bxbr.CompatibilityOptions;
			// Raises the optimisation target only for rich-text tags without an XML mapping set by
			// fhea, when finu is false and the compatibility version is below 15.
			if (tag.SdtType == SdtType.RichText && !tag.XmlMapping.fhea() && !compatibilityOptions.finu() && (int)compatibilityOptions.fint() < 15)
			{
				compatibilityOptions.OptimizeFor(MsWordVersion.Word2013);
			}
			if (!tag.XmlMapping.fhea() && TextUtilities.HasContent(tag.XmlMapping.fhec()))
			{
				CompatibilityFixer.cetk(this.context.bxbr, (CompatibilityId)17);
			}
		}
		if (this.context.bxde())
		{
			if (tag.SdtType == SdtType.EntityPicker)
			{
				this.WarnFormat(WarningType.DataLoss, StringTable.cgza(1247350197));
			}
			if (0 != (int)tag.fhbj())
			{
				this.WarnFormat(WarningType.DataLoss, StringTable.cgza(1247350101));
			}
			if (0 != (int)tag.Appearance)
			{
				this.WarnFormat(WarningType.MinorFormattingLoss, StringTable.cgza(1247350038));
			}
		}
		tag.fhat(false);
		if (((StructuredTagBase)tag).efzb() == null)
		{
			if (!tag.XmlMapping.fhea() && TextUtilities.HasContent(tag.XmlMapping.fhec()))
			{
				CompatibilityFixer.cetk(this.context.bxbr, (CompatibilityId)17);
			}
			if (this.context.bxdf())
			{
				// Only for tags where efzb is null and the bxdf condition holds.
				EnsureParagraphAfterMergedTable(tag);
			}
		}
	}

	/// <summary>
	/// If the tag ends with a table whose last row has every cell vertically merged with the
	/// previous one, an empty paragraph is appended after it. When any cell is not merged this way,
	/// nothing changes.
	/// </summary>
	private static void EnsureParagraphAfterMergedTable(StructuredDocumentTag tag)
	{
		Table table = tag.LastChild as Table;
		if (table == null)
		{
			return;
		}
		foreach (Node node in table.LastRow.Cells)
		{
			if (((Cell)node).CellFormat.VerticalMerge != CellMerge.Previous)
			{
				return;
			}
		}
		tag.AppendChild(new Paragraph(tag.Document));
	}

	public override VisitorAction VisitStructuredDocumentTagEnd(StructuredDocumentTag structuredDocumentTag)
	{
		this.openTags.Pop();
		return VisitorAction.Continue;
	}

	/// <summary>
	/// A range start has no matching end callback for its tag, so the tag is processed and at once
	/// popped from openTags to keep that stack balanced. The start itself waits on openRangeStarts
	/// for its end.
	/// </summary>
	public override VisitorAction VisitStructuredDocumentTagRangeStart(StructuredDocumentTagRangeStart rangeStart)
	{
		this.ProcessStructuredDocumentTag(rangeStart.fhcx());
		this.VisitStructuredDocumentTagEnd(rangeStart.fhcx());
		this.openRangeStarts.Push(rangeStart);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitStructuredDocumentTagRangeEnd(StructuredDocumentTagRangeEnd structuredDocumentTagRangeEnd)
	{
		this.ProcessRangeEnd(structuredDocumentTagRangeEnd);
		return VisitorAction.Continue;
	}

	/// <summary>
	/// An end with no open start of the same id is removed. Otherwise starts are popped until the
	/// matching one; each start popped on the way is removed as unmatched. Example: open starts 3,
	/// 5 (5 on top) and an end with id 3 — start 5 is removed, start 3 is matched.
	/// </summary>
	private void ProcessRangeEnd(StructuredDocumentTagRangeEnd rangeEnd)
	{
		if (!this.HasOpenRangeStart(rangeEnd.Id))
		{
			rangeEnd.Remove();
			return;
		}
		do
		{
			StructuredDocumentTagRangeStart rangeStart = this.openRangeStarts.Pop();
			if (rangeStart.Id == rangeEnd.Id)
			{
				// When the id was already used by a tag or an earlier range, the pair receives a
				// new id from IdGenerator so ids stay distinct.
				if (this.rangeIds.Contains(rangeEnd.Id))
				{
					rangeStart.fhcw(IdGenerator.cqlq());
					rangeEnd.fhcu(rangeStart.Id);
				}
				this.rangeIds.Add(rangeStart.Id);
				return;
			}
			rangeStart.Remove();
		}
		while (this.openRangeStarts.Count > 0);
	}

	private bool HasOpenRangeStart(int id)
	{
		foreach (StructuredDocumentTagRangeStart rangeStart in this.openRangeStarts)
		{
			if (rangeStart.Id == id)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The key joins Uri and Element with no separator; a later tag with the same key replaces the
	/// earlier one.
	/// </summary>
	private void RegisterSmartTag(SmartTag smartTag)
	{
		string key = smartTag.Uri + smartTag.Element;
		this.context.bxcd[key] = smartTag;
	}

	/// <summary>
	/// Gives each new non-empty URI the next 1-based number: the first gets 1, the second 2, and a
	/// repeated URI keeps its first number. When addToMap is true the URI is also recorded in the
	/// bxcc map.
	/// </summary>
	private void RegisterNamespace(string uri, bool addToMap, bool flagValue)
	{
		if (!TextUtilities.HasContent(uri))
		{
			return;
		}
		if (!this.context.bxca.ContainsKey(uri))
		{
			int num = this.context.bxca.Count + 1;
			this.context.bxca.Add(uri, num);
			this.context.bxcb.afbf(num, flagValue);
		}
		if (addToMap)
		{
			this.context.bxcc[uri] = uri;
		}
	}

	private void RegisterNamespace(CustomXmlPropertyCollection properties, bool addToMap, bool flagValue)
	{
		foreach (CustomXmlProperty customXmlProperty in properties)
		{
			this.RegisterNamespace(customXmlProperty.Uri, addToMap, flagValue);
		}
	}

	/// <summary>
	/// Removes the node and warns with its node type name when the current story is not main text;
	/// returns true so the caller skips the node.
	/// </summary>
	private bool RemoveIfNotInMainText(Node node)
	{
		if (this.storyTracker.bvoe() == StoryType.MainText)
		{
			return false;
		}
		node.Remove();
		this.Warn(WarningType.DataLoss, WarningSource.Validator, string.Format(StringTable.cgza(1247349937), Node.NodeTypeToString(node.NodeType)));
		return true;
	}

	/// <summary>
	/// Embedded objects whose kind is 0 are given kind 101 and a fixed six-byte data block, with
	/// one data-loss warning for each such object.
	/// </summary>
	private void FixOleObjects(Document document)
	{
		if (document.fdcc() == null)
		{
			return;
		}
		foreach (EmbeddedObject embeddedObject in document.fdcc())
		{
			if ((int)embeddedObject.dczc == 0)
			{
				this.Warn(WarningType.DataLoss, WarningSource.Unknown, StringTable.cgza(1247349875));
				embeddedObject.dczc = (ObjectKind)101;
				embeddedObject.dczd = new byte[]
				{
					1,
					0,
					0,
					0,
					0,
					0
				};
			}
		}
	}

	/// <summary>
	/// True only when every bit of flag is set. With Doc's 2369 (2048+256+64+1), HasFlag(1) is true
	/// and HasFlag(128) is false.
	/// </summary>
	private bool HasFlag(CompatibilityFlag flag)
	{
		return (this.flags & flag) == flag;
	}

	/// <summary>
	/// Nothing happens when dtpf already holds on the document. Otherwise the glossary's dtph value
	/// is copied in, if the glossary exists and dtpf does not hold for it, and dtpc then decides
	/// whether to warn.
	/// </summary>
	private void CheckGlossaryState(Document document)
	{
		GlossaryState glossaryState = document.fdfe();
		if (glossaryState.dtpf())
		{
			return;
		}
		GlossaryDocument glossaryDocument = document.GlossaryDocument;
		if (glossaryDocument != null && !glossaryDocument.fdfe().dtpf())
		{
			glossaryState.dtpb(glossaryDocument.fdfe().dtph());
		}
		if (glossaryState.dtpc())
		{
			this.Warn(WarningType.DataLoss, WarningSource.Validator, StringTable.cgza(1247349821));
		}
	}

	/// <summary>
	/// Moves every child into a sibling paragraph from fhfs and removes this paragraph, but only
	/// when attribute 1440 is set and cgjl is 0. Children go last to first, each prepended, so
	/// order holds: children A, B into a target X give A, B, X. Moved runs take the target's
	/// formatting.
	/// </summary>
	private static void MoveContentToSiblingParagraph(Paragraph paragraph)
	{
		ParagraphFormat2 paragraphFormat = paragraph.fhlu();
		if (paragraphFormat.bedm(1440) && (int)paragraphFormat.cgjl() == 0)
		{
			Paragraph target = (Paragraph)paragraph.fhfs(NodeType.Paragraph);
			if (target != null)
			{
				while (paragraph.HasChildNodes)
				{
					Node firstChild = paragraph.LastChild;
					if (firstChild != null && firstChild.NodeType == NodeType.Run)
					{
						((Run)firstChild).fgfd((target.fhmq() != null) ? target.fhmq().fgfg() : target.fhlv());
					}
					target.PrependChild(firstChild);
				}
				paragraph.Remove();
			}
		}
	}

	/// <summary>
	/// Removes the shading stored under key when its texture is TextureNil; an absent shading is
	/// left alone.
	/// </summary>
	private static void RemoveNilShading(AttributeContainer attributes, int key)
	{
		Shading shading = (Shading)attributes[key];
		if (shading != null && shading.Texture == TextureIndex.TextureNil)
		{
			attributes.bedi(key);
		}
	}

	/// <summary>
	/// Does nothing when the document has no warning callback.
	/// </summary>
	private void Warn(WarningType warningType, WarningSource warningSource, string message)
	{
		if (this.GetWarningCallback() != null)
		{
			this.GetWarningCallback().Warning(new WarningInfo(warningType, warningSource, message));
		}
	}

	/// <summary>
	/// The message is a format string whose placeholder receives the target name: the enum name,
	/// for example "Rtf" for SaveFormat.Rtf, or, when bxdf holds, a name chosen by content kind 0,
	/// 1 or 2. Any other kind keeps the enum name.
	/// </summary>
	private void WarnFormat(WarningType warningType, string message)
	{
		SaveFormat format = this.context.bxcx();
		string formatName = format.ToString();
		if (this.context.bxdf())
		{
			switch (this.GetContentKind())
			{
			case (ContentKind)0:
				formatName = StringTable.cgza(1247347670);
				break;
			case (ContentKind)1:
				formatName = StringTable.cgza(1247347641);
				break;
			case (ContentKind)2:
				formatName = StringTable.cgza(1247347602);
				break;
			}
		}
		this.Warn(warningType, WarningSource.Validator, string.Format(message, formatName));
	}

	private void WarnDroppedSetting(string setting)
	{
		this.WarnFormat(WarningType.DataLoss, string.Format(StringTable.cgza(1247347569), setting));
	}

	private void WarnAlteredSetting(string setting)
	{
		this.WarnFormat(WarningType.DataLoss, string.Format(StringTable.cgza(1247347503), setting));
	}

	/// <summary>
	/// Records the innermost open structured tag; with no tag open nothing is recorded.
	/// </summary>
	private void RegisterCurrentTag()
	{
		if (this.openTags.Count > 0)
		{
			this.context.bxcv.Add(this.openTags.Peek());
		}
	}

	/// <summary>
	/// Only for Docx and only when the run has attribute 360: clears the border's flag when fcqx
	/// reports it set.
	/// </summary>
	private void ClearRunBorderFlag(Run run)
	{
		if (this.context.bxcx() != SaveFormat.Docx)
		{
			return;
		}
		if (!run.fgfg().bedm(360))
		{
			return;
		}
		Border border = run.fgfg().dhdz();
		if (border.fcqx())
		{
			border.fcqk(false);
		}
	}

	/// <summary>
	/// False for empty text, a last character that is not a high surrogate, a next sibling that is
	/// not a run, or an empty next run.
	/// </summary>
	private static bool EndsWithSplitSurrogate(Run run)
	{
		if (run.Text.Length == 0 || !char.IsHighSurrogate(run.Text[run.Text.Length - 1]))
		{
			return false;
		}
		Run nextRun = run.NextSibling as Run;
		return nextRun != null && nextRun.Text.Length != 0 && char.IsLowSurrogate(nextRun.Text[0]);
	}

	internal IDictionary<OfficeMath, Shape> GetOfficeMathShapes()
	{
		return this.officeMathHandler.dajt();
	}

	internal IDictionary<ShapeBase, OfficeMath> GetShapeOfficeMaths()
	{
		return this.officeMathHandler.daju();
	}

	private IWarningCallback GetWarningCallback()
	{
		return this.context.bxbr.WarningCallback;
	}

	private ContentKind GetContentKind()
	{
		return this.context.bxdj();
	}

	/// <summary>
	/// False when the save options are not OoxmlSaveOptions; otherwise reports fifs.
	/// </summary>
	private bool IsOoxmlFlagSet()
	{
		OoxmlSaveOptions ooxmlSaveOptions = this.context.bxbu as OoxmlSaveOptions;
		return ooxmlSaveOptions != null && ooxmlSaveOptions.fifs();
	}

	/// <summary>
	/// Flag bit 2 forces collection; otherwise the bxdg condition and the document's cwhx flag must
	/// both hold.
	/// </summary>
	private bool ShouldCollectFontInfos()
	{
		return this.HasFlag((CompatibilityFlag)2) || (this.context.bxdg() && this.context.bxbr.fdfb().cwhx);
	}

	/// <summary>
	/// Adds a separator of the given kind only when the part lacks one. It holds one paragraph with
	/// a single special character: code 4 for the two continuation kinds, code 3 for the two plain
	/// kinds.
	/// </summary>
	internal static void EnsureFootnoteSeparator(DocumentBase d, FootnoteSeparatorType kind)
	{
		if (d.FootnoteSeparators[kind] != null)
		{
			return;
		}
		FootnoteSeparator footnoteSeparator = new FootnoteSeparator(d, kind);
		char charCode;
		if (kind == FootnoteSeparatorType.FootnoteContinuationSeparator || kind == FootnoteSeparatorType.EndnoteContinuationSeparator)
		{
			charCode = '\u0004';
		}
		else
		{
			charCode = '\u0003';
		}
		Paragraph paragraph = footnoteSeparator.AppendChild(new Paragraph(d));
		paragraph.fhlu().cghw(0);
		paragraph.fhlu().cghs(240);
		paragraph.AppendChild(new SpecialChar(d, charCode, new RunFormat()));
		d.FootnoteSeparators.fhjm(footnoteSeparator);
	}

	/// <summary>
	/// True only when the node's direct parent is a table with zero rows.
	/// </summary>
	private static bool IsInEmptyTable(Node node)
	{
		Table table = node.ParentNode as Table;
		return table != null && table.Rows.Count == 0;
	}

	private static CompatibilityFlag GetCompatibilityFlags(SaveFormat format)
	{
		CompatibilityFlag result;
		if (!FormatFlags.TryGetValue(format, out result))
		{
			throw new ArgumentOutOfRangeException(StringTable.cgza(1247347415));
		}
		return result;
	}

	private ProgressSink progressSink;

	private ConversionContext context;

	private IShapeLayout shapeLayout;

	private ShapeHandler shapeHandler;

	private SdtTracker sdtTracker;

	private DocumentStatistics statistics;

	/// <summary>
	/// Bit set for the save format from FormatFlags, tested through HasFlag.
	/// </summary>
	private CompatibilityFlag flags;

	private BookmarkManager bookmarkManager;

	private RangeTracker rangeTracker;

	private FieldTracker fieldTracker;

	private MathHandler mathHandler;

	private TableHandler tableHandler;

	private ListManager listManager;

	private FootnoteTracker2 footnoteTracker;

	/// <summary>
	/// Null when font infos are not collected for the current part.
	/// </summary>
	private ICollectionOf<string> fontNames;

	private StoryTracker storyTracker;

	/// <summary>
	/// Keyed by document part; filled by BeginDocumentPart and flushed by FinishDocument.
	/// </summary>
	private Dictionary<DocumentBase, StoryFlusher> storyFlushers;

	private StructureTracker structureTracker;

	private OfficeMathHandler officeMathHandler;

	private TextRunCleaner textRunCleaner;

	private EquationHandler equationHandler;

	private ReferenceCollector referenceCollector;

	private TimeZoneContext timeZoneContext;

	/// <summary>
	/// Set after list labels are refreshed or macros removed, so the label refresh runs at most
	/// once.
	/// </summary>
	private bool documentUpdated;

	/// <summary>
	/// Structured tags currently open, innermost on top; pushed in ProcessStructuredDocumentTag and
	/// popped at the tag end.
	/// </summary>
	private readonly Stack<StructuredDocumentTag> openTags = new Stack<StructuredDocumentTag>();

	/// <summary>
	/// Ids already used by structured tags and matched ranges, so a repeated range id can be
	/// replaced.
	/// </summary>
	private readonly IdSet<int> rangeIds = new IdSet<int>();

	/// <summary>
	/// Range starts still waiting for their end, newest on top; any left at document end are
	/// removed.
	/// </summary>
	private readonly Stack<StructuredDocumentTagRangeStart> openRangeStarts = new Stack<StructuredDocumentTagRangeStart>();

	/// <summary>
	/// Section attribute keys whose values are removed when they equal their defaults.
	/// </summary>
	private static readonly int[] SectionAttributeKeys = new int[]
	{
		2180,
		2400,
		2120,
		2110
	};

	/// <summary>
	/// Compatibility flag bits for each supported save format; formats sharing a value get the same
	/// fixes. A format missing here makes GetCompatibilityFlags throw.
	/// </summary>
	private static readonly Dictionary<SaveFormat, CompatibilityFlag> FormatFlags = new Dictionary<SaveFormat, CompatibilityFlag>
	{
		{
			SaveFormat.Doc,
			(CompatibilityFlag)2369
		},
		{
			SaveFormat.Dot,
			(CompatibilityFlag)2369
		},
		{
			SaveFormat.Docx,
			(CompatibilityFlag)2080
		},
		{
			SaveFormat.Dotx,
			(CompatibilityFlag)2080
		},
		{
			SaveFormat.Docm,
			(CompatibilityFlag)2080
		},
		{
			SaveFormat.Dotm,
			(CompatibilityFlag)2080
		},
		{
			SaveFormat.FlatOpc,
			(CompatibilityFlag)2080
		},
		{
			SaveFormat.FlatOpcMacroEnabled,
			(CompatibilityFlag)2080
		},
		{
			SaveFormat.FlatOpcTemplate,
			(CompatibilityFlag)2080
		},
		{
			SaveFormat.FlatOpcTemplateMacroEnabled,
			(CompatibilityFlag)2080
		},
		{
			SaveFormat.Rtf,
			(CompatibilityFlag)449
		},
		{
			SaveFormat.WordML,
			(CompatibilityFlag)2272
		},
		{
			SaveFormat.Pdf,
			(CompatibilityFlag)5353
		},
		{
			SaveFormat.Xps,
			(CompatibilityFlag)1257
		},
		{
			SaveFormat.OpenXps,
			(CompatibilityFlag)1257
		},
		{
			SaveFormat.XamlFixed,
			(CompatibilityFlag)1257
		},
		{
			SaveFormat.Svg,
			(CompatibilityFlag)1257
		},
		{
			SaveFormat.HtmlFixed,
			(CompatibilityFlag)1257
		},
		{
			SaveFormat.Ps,
			(CompatibilityFlag)1257
		},
		{
			SaveFormat.Pcl,
			(CompatibilityFlag)1257
		},
		{
			SaveFormat.Tiff,
			(CompatibilityFlag)1257
		},
		{
			SaveFormat.Png,
			(CompatibilityFlag)1257
		},
		{
			SaveFormat.Bmp,
			(CompatibilityFlag)1257
		},
		{
			SaveFormat.Emf,
			(CompatibilityFlag)1257
		},
		{
			SaveFormat.Jpeg,
			(CompatibilityFlag)1257
		},
		{
			SaveFormat.Gif,
			(CompatibilityFlag)1257
		},
		{
			SaveFormat.Eps,
			(CompatibilityFlag)1257
		},
		{
			SaveFormat.WebP,
			(CompatibilityFlag)1257
		},
		{
			SaveFormat.Html,
			(CompatibilityFlag)137
		},
		{
			SaveFormat.Mhtml,
			(CompatibilityFlag)137
		},
		{
			SaveFormat.Epub,
			(CompatibilityFlag)137
		},
		{
			SaveFormat.Azw3,
			(CompatibilityFlag)137
		},
		{
			SaveFormat.Mobi,
			(CompatibilityFlag)137
		},
		{
			SaveFormat.Odt,
			(CompatibilityFlag)235
		},
		{
			SaveFormat.Ott,
			(CompatibilityFlag)235
		},
		{
			SaveFormat.Text,
			(CompatibilityFlag)201
		},
		{
			SaveFormat.XamlFlow,
			(CompatibilityFlag)201
		},
		{
			SaveFormat.XamlFlowPack,
			(CompatibilityFlag)201
		},
		{
			SaveFormat.Markdown,
			(CompatibilityFlag)4297
		},
		{
			SaveFormat.Xlsx,
			(CompatibilityFlag)169
		},
		{
			SaveFormat.Docling,
			(CompatibilityFlag)169
		}
	};
}
