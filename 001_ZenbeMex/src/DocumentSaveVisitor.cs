/*
 * Prepares a document tree for saving: it walks the main document and then any glossary document
 * with the visitor pattern, normalizing or removing nodes and reporting what the target format
 * cannot keep. Process sets up shared helpers from the SaveContext, runs the walk and finishes
 * document-level settings. CompleteSave must run afterwards to apply the deferred work: table
 * style registries, math-to-shape replacement, equation moves and pending table row removals.
 * BeginDocument and EndDocument open and close the per-document trackers (bookmarks, comment
 * ranges, fields, tables, fonts, stories). The story tracker is entered and left around bodies,
 * headers, comments, footnotes and shapes so that node handlers know which story they are in.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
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

internal sealed class DocumentSaveVisitor : DocumentVisitor
{
	/// <summary>
	/// Entry point for the walk. The order matters: helpers are built before Accept, the main
	/// document is visited before the glossary, and the list, bookmark, macro, VBA and
	/// font-embedding steps run only after every node has been seen. Everything runs inside a
	/// DocumentUpdateScope on the source document.
	/// </summary>
	internal void Process(SaveContext d)
	{
		Document document = d.SourceDocument;
		using (DocumentUpdateScope.Enter(document))
		{
			this.context = d;
			this.compatibilityWriter = new CompatibilityWriter(this.GetWarningCallback());
			this.exportFlags = DocumentSaveVisitor.GetExportFlags(this.context.GetSaveFormat());
			this.shapeCopier = DocumentSaverFactory.CreateVisitorWriter(d, this.exportFlags, this);
			this.saveScope = new DocumentSaveScope(d, this.exportFlags, this.shapeCopier, DocumentSaverFactory.CreateContext(), this);
			this.listTracker = new ListTracker2(document.Lists, this.context, this.GetWarningCallback());
			this.footnoteQueue = new FootnoteQueue();
			this.customXmlValidator = new CustomXmlValidator(this.context);
			this.paragraphTracker = new ParagraphTracker();
			// The math converter is kept for CompleteSave, which replaces math with shapes, and it
			// also backs the math/shape maps returned by GetMathToShapeMap and GetShapeToMathMap.
			this.mathShapeConverter = DocumentSaverFactory.CreatePageWriter(this.context.SourceDocument, this.context.saveOptions);
			// One registry per DocumentBase, created in BeginDocument only when table styles with
			// conditional formatting need handling, and applied in CompleteSave.
			this.tableStyleRegistries = new Dictionary<DocumentBase, TableStyleRegistry>();
			this.fieldEquationTracker = new FieldEquationTracker(this, d);
			this.equationFieldMover = new EquationFieldMover(this, d);
			// Paragraph, run and shape ids are added to this settings-state object throughout the
			// walk.
			this.keyCounter = document.GetSettingsState().FrameOptions;
			this.timeZoneContext = new TimeZoneContext
			{
				TimeZone = d.saveOptions.CustomTimeZoneInfo
			};
			this.savingProgress = new DocumentSavingProgress(document, this.context.saveOptions, SavingStageType.Processing);
			// When the looked-up compatibility setting has the looked-up target and the save uses
			// Ecma376 mode, a parse state is created if none exists and marked required before any
			// node is visited.
			PartReference reference = document.CompatibilityOptions.GetCompatSettings().Find(StringTable2.Lookup(-2076783032));
			if (reference != null && reference.Target() == StringTable2.Lookup(-2076985988) && d.GetOoxmlSaveInfo() == CompatMode.Ecma376)
			{
				if (document.GetParseState() == null)
				{
					document.SetParseState(new ParseState3());
				}
				document.GetParseState().MarkRequired();
			}
			// Unknown key/IV entries may be fixed here before the walk when the options request
			// it; they are fixed again after the walk either way.
			if (this.context.saveOptions.ShouldCheckEntries())
			{
				this.FixUnknownEntries(document);
			}
			document.Accept(this);
			// Progress is cleared before the glossary walk, so glossary paragraphs report no
			// progress and VisitDocumentEnd's ReportEnd runs only for the main document.
			this.savingProgress = null;
			if (document.GlossaryDocument != null)
			{
				document.GlossaryDocument.Accept(this);
			}
			this.CheckGlossary(document);
			if (this.HasFlag(ExportFlags2.UpdateListLabels))
			{
				EncryptionHelper.Apply(document);
				this.listLabelsUpdated = true;
			}
			this.saveScope.EndDocument();
			// bookmarkRegistry holds the registry from the most recent BeginDocument call, so with
			// a glossary present these are the glossary's names.
			d.exportedNames = this.bookmarkRegistry.GetNames();
			this.FixUnknownEntries(document);
			// Throws for macro-enabled content saved as Docx, Dotx or FlatOpc, after the tree has
			// already been processed.
			this.ValidateMacros();
			if (document.VbaProject != null && document.VbaProject.GetSourceStorage() == null)
			{
				document.VbaProject.BuildSourceStorage();
			}
			document.GetSettingsState().ApplyFontEmbedding(document.FontInfos);
			if (this.context.saveOptions.MemoryOptimization)
			{
				MemoryOptimizer.Optimize(document);
			}
		}
	}

	/// <summary>
	/// Only Docx, Dotx and FlatOpc are rejected when the source has macros; every other format
	/// returns silently, as does any document without macros.
	/// </summary>
	private void ValidateMacros()
	{
		if (this.context.SourceDocument.HasMacros)
		{
			switch (this.context.GetSaveFormat())
			{
			case SaveFormat.Docx:
			case SaveFormat.Dotx:
			case SaveFormat.FlatOpc:
				throw new InvalidOperationException(StringTable2.Lookup(-2076435588));
			default:
				return;
			}
		}
	}

	/// <summary>
	/// Second phase, run after Process. It first undoes the memory optimization, so that later
	/// steps see the full tree. Table row removals collected by every TableLayoutFixer2 (one per
	/// visited document) are applied last, once nothing else still reads the rows.
	/// </summary>
	internal void CompleteSave()
	{
		using (new DocumentScope(this.context.SourceDocument))
		{
			if (this.context.saveOptions.MemoryOptimization)
			{
				MemoryOptimizer.Restore(this.context.SourceDocument);
			}
			foreach (KeyValuePair<DocumentBase, TableStyleRegistry> keyValuePair in this.tableStyleRegistries)
			{
				keyValuePair.Value.Apply();
			}
			this.saveScope.Complete();
			this.mathShapeConverter.ReplaceAllMathWithShapes();
			this.fieldEquationTracker.Process();
			this.equationFieldMover.RemoveMovedNodes();
			foreach (TableLayoutFixer2 fixer in this.tableLayoutFixers)
			{
				fixer.ApplyPendingRowRemovals();
			}
		}
	}

	public override VisitorAction VisitDocumentStart(Document d)
	{
		// Delegates to RuntimeBridge with this visitor and the document and casts the returned
		// object to a VisitorAction.
		return (VisitorAction)RuntimeBridge.GetInstance().Invoke(RuntimeBridge.GetContext(), "`eT8$K7\\ZP", new object[] { this, d });
	}

	/// <summary>
	/// Closes the main document: compatibility settings are written, then the per-document trackers
	/// are finished.
	/// </summary>
	public override VisitorAction VisitDocumentEnd(Document d)
	{
		this.compatibilityWriter.ApplyCompatibilitySettings(d, this.context.saveOptions);
		this.EndDocument(d);
		// Any range start still on the stack never met its matching end, so it is removed from the
		// tree. For example, two unmatched starts left open are both popped and removed here.
		while (this.sdtRangeStarts.Count > 0)
		{
			this.sdtRangeStarts.Pop().Remove();
		}
		// Emits a hint when the document is optimized for a Word version with compatibility
		// version 14 or higher but is saved as DOCX in Ecma376 mode.
		if (d.CompatibilityOptions.IsOptimizedFor() && this.context.IsDocxFormat() && this.GetCompatMode() == CompatMode.Ecma376 && (int)d.CompatibilityOptions.GetCompatVersion() >= 14)
		{
			this.Warn(WarningType.Hint, WarningSource.Validator, StringTable2.Lookup(-2076691870));
		}
		if (this.savingProgress != null)
		{
			this.savingProgress.ReportEnd();
		}
		return VisitorAction.Continue;
	}

	/// <summary>
	/// The glossary state is applied before BeginDocument replaces the per-document trackers with
	/// fresh ones for the glossary.
	/// </summary>
	public override VisitorAction VisitGlossaryDocumentStart(GlossaryDocument d)
	{
		d.GetGlossaryState().Apply();
		this.BeginDocument(d);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitGlossaryDocumentEnd(GlossaryDocument d)
	{
		this.EndDocument(d);
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Creates fresh per-document trackers, so bookmarks, comment ranges, fields, math, fonts and
	/// stories are counted separately for the main and glossary documents. Each table fixer is also
	/// kept in tableLayoutFixers so that CompleteSave can apply all of them.
	/// </summary>
	private void BeginDocument(DocumentBase d)
	{
		bool flag = this.HasFlag(ExportFlags2.PreservePlaceholderText);
		// The second argument is the negation of the placeholder-text flag, so the registry's
		// behaviour flips when placeholder text is preserved.
		this.bookmarkRegistry = new BookmarkRegistry(this.GetWarningCallback(), !flag);
		this.commentRangeValidator = new CommentRangeValidator(d, this.context, this.GetWarningCallback());
		this.fieldStateTracker = new FieldStateTracker(this.GetWarningCallback(), this.context.GetSaveFormat());
		this.mathMatrixVisitor = new MathMatrixVisitor(d);
		this.tableLayoutFixer = new TableLayoutFixer2(this.exportFlags, this.context);
		this.tableLayoutFixers.Add(this.tableLayoutFixer);
		this.saveScope.Process(d, this.bookmarkRegistry);
		// fontNames stays null when fonts are not collected; EndDocument only passes it on,
		// through SmartTagProcessor, in that case.
		this.fontNames = ((!this.ShouldCollectFonts()) ? null : new NameRegistry3());
		this.storyTracker = new StoryStateTracker();
		// A table style registry is created only when all three hold: the source was loaded from a
		// Word-family format, the DataLoss export flag is set, and some table style has
		// conditional formatting.
		if (DocumentSaveVisitor.NeedsTableStyleCheck(this.context.SourceDocument.OriginalLoadFormat) && this.HasFlag(ExportFlags2.DataLoss) && DocumentSaveVisitor.HasFlaggedTableStyle(d))
		{
			this.tableStyleRegistries[d] = new TableStyleRegistry();
		}
		if (d.GetHeaderFooterLinks().GetCount() > 0 && this.context.ShouldUseStrictOrder())
		{
			this.WarnFormat(WarningType.DataLoss, StringTable2.Lookup(-2076691188));
		}
		WebExtensionValidator.CheckWebExtensionPanes(d, this.context, this.GetWarningCallback());
		this.CheckSettings(d);
		this.listTracker.Track();
	}

	/// <summary>
	/// Checks document settings and warns about those the target format cannot keep. The
	/// strict-order checks and the format-specific checks run independently, so one setting can
	/// produce more than one warning.
	/// </summary>
	private void CheckSettings(DocumentBase d)
	{
		DocumentSettingsState settings = d.GetSettingsState();
		SaveFormat x = this.context.GetSaveFormat();
		if (this.context.ShouldUseStrictOrder())
		{
			if (settings.ProtectForms)
			{
				this.WarnSavedAsText(StringTable2.Lookup(-2076408187));
			}
			if (settings.RsidCount > 0)
			{
				this.WarnSavedAsText(StringTable2.Lookup(-2076409183));
			}
			if (settings.UseLegacyStyles)
			{
				this.WarnSavedAsText(StringTable2.Lookup(-2076394648));
			}
			if (StringHelper.IsValid(settings.AttachedTemplate))
			{
				this.WarnSavedAsText(StringTable2.Lookup(-2076413349));
			}
			if (StringHelper.IsValid(settings.ConnectString))
			{
				this.WarnSavedAsText(StringTable2.Lookup(-2076413429));
			}
		}
		// WordML and Rtf share the same two messages but wrap them differently: as saved-as-text
		// for WordML and as stored-as-text for Rtf.
		if (x == SaveFormat.WordML)
		{
			if (settings.UseLegacyBorders)
			{
				this.WarnSavedAsText(StringTable2.Lookup(-2076408501));
			}
			if (settings.UseLegacyIndent)
			{
				this.WarnSavedAsText(StringTable2.Lookup(-2076408153));
			}
		}
		else if (x == SaveFormat.Rtf)
		{
			if (settings.UseLegacyBorders)
			{
				this.WarnStoredAsText(StringTable2.Lookup(-2076408501));
			}
			if (settings.UseLegacyIndent)
			{
				this.WarnStoredAsText(StringTable2.Lookup(-2076408153));
			}
		}
		if (this.context.IsLegacyFormat())
		{
			if (settings.UseLegacyFootnotes)
			{
				this.WarnSavedAsText(StringTable2.Lookup(-2076395106));
			}
			if (settings.UseLegacyEndnotes)
			{
				this.WarnSavedAsText(StringTable2.Lookup(-2076395133));
			}
		}
	}

	/// <summary>
	/// Finishes one document. Smart tags are processed when fonts are collected or smart tag info
	/// exists; unused fonts are then pruned against the names gathered during the walk.
	/// </summary>
	private void EndDocument(DocumentBase d)
	{
		bool flag = d.GetSmartTagInfo() != null;
		if (this.ShouldCollectFonts() | flag)
		{
			new SmartTagProcessor().Process(d, this.fontNames);
		}
		if (this.ShouldCollectFonts())
		{
			d.FontInfos.RemoveUnused(this.fontNames);
		}
		if (!d.GetSettingsState().MailMergeOptions.IsDefault())
		{
			d.GetSettingsState().MailMergeOptions.Odso.FieldMapDatas.Reset();
		}
		// The trackers are finalized in this order, after which the save scope is closed for this
		// document.
		this.fieldStateTracker.Track();
		this.commentRangeValidator.ValidateAll();
		this.bookmarkRegistry.Track();
		this.listTracker.Complete();
		this.saveScope.EndDocument(d);
		// includeHeaders is set by a visited footnote, so it adds the footnote separators.
		// includeFootnotes is set by any other note type, so it adds the endnote separators.
		// Existing separators are left untouched.
		if (this.context.includeHeaders)
		{
			DocumentSaveVisitor.EnsureFootnoteSeparator(d, FootnoteSeparatorType.FootnoteSeparator);
			DocumentSaveVisitor.EnsureFootnoteSeparator(d, FootnoteSeparatorType.FootnoteContinuationSeparator);
		}
		if (this.context.includeFootnotes)
		{
			DocumentSaveVisitor.EnsureFootnoteSeparator(d, FootnoteSeparatorType.EndnoteSeparator);
			DocumentSaveVisitor.EnsureFootnoteSeparator(d, FootnoteSeparatorType.EndnoteContinuationSeparator);
		}
	}

	/// <summary>
	/// True only for the nine Word-family load formats listed; any other load format skips the
	/// table style check.
	/// </summary>
	private static bool NeedsTableStyleCheck(LoadFormat d)
	{
		switch (d)
		{
		case LoadFormat.Doc:
		case LoadFormat.Dot:
		case LoadFormat.Docx:
		case LoadFormat.Docm:
		case LoadFormat.Dotx:
		case LoadFormat.Dotm:
		case LoadFormat.FlatOpc:
		case LoadFormat.Rtf:
		case LoadFormat.WordML:
			return true;
		}
		return false;
	}

	/// <summary>
	/// Stops at the first table style reporting conditional formatting; styles that are not table
	/// styles are ignored.
	/// </summary>
	private static bool HasFlaggedTableStyle(DocumentBase d)
	{
		foreach (Style style in d.Styles)
		{
			TableStyle tableStyle = style as TableStyle;
			if (tableStyle != null && tableStyle.HasConditionalFormatting())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Ensures the section has its minimum content and applies page borders. It warns under strict
	/// order when unsupported section properties exist. It also removes properties that equal their
	/// defaults and normalizes every section border.
	/// </summary>
	public override VisitorAction VisitSectionStart(Section d)
	{
		d.EnsureMinimum();
		this.compatibilityWriter.ApplyPageBorders(d);
		if (d.GetSectionProperties().GetUnsupportedCount() > 0 && this.context.ShouldUseStrictOrder())
		{
			this.WarnFormat(WarningType.MinorFormattingLoss, StringTable2.Lookup(-2076691068));
		}
		DocumentSaveVisitor.RemoveDefaultSectionProperties(d);
		foreach (int l in SectionProperties.BorderKeys)
		{
			DocumentSaveVisitor.NormalizeBorder((Border)d.GetSectionProperties()[l]);
		}
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitSectionEnd(Section d)
	{
		return (VisitorAction)RuntimeBridge.GetInstance().Invoke(RuntimeBridge.GetContext(), ":5=OVK7\\Ze", new object[] { this, d });
	}

	/// <summary>
	/// A key is removed only when its stored-or-default value equals the global default, so
	/// explicit values that match the default are dropped too.
	/// </summary>
	private static void RemoveDefaultSectionProperties(Section d)
	{
		foreach (int l in DocumentSaveVisitor.defaultSectionKeys)
		{
			if (object.Equals(d.GetSectionProperties().GetValueOrDefault(l), SectionProperties.GetDefault(l)))
			{
				d.GetSectionProperties().Remove(l);
			}
		}
	}

	/// <summary>
	/// List labels are updated at most once per save. This happens on the first list item with a
	/// legacy level whose legacy space is nonzero, and only when the AutoListNumWasUpdated flag is
	/// set and labels were not already updated in Process.
	/// </summary>
	public override VisitorAction VisitParagraphStart(Paragraph d)
	{
		if (!this.listLabelsUpdated && this.HasFlag(ExportFlags2.AutoListNumWasUpdated) && d.IsListItem)
		{
			ListLevel listLevel = d.GetListLevel();
			if (listLevel.IsLegacy() && listLevel.GetLegacySpace() != 0)
			{
				this.context.SourceDocument.UpdateListLabels();
				this.listLabelsUpdated = true;
			}
		}
		// Restricted mode is ORed in, so once any paragraph mark carries this key, the mode stays
		// on for the rest of the save.
		this.context.SetRestrictedMode(this.context.GetRestrictedMode() | d.GetBreakRunProperties().ContainsKey(830));
		this.EnsureUniqueParagraphId(d);
		DocumentSaveVisitor.RemoveNilShading(d.GetFormatData(), 1460);
		if (d.IsListStart() || d.IsListEnd())
		{
			this.listTracker.Track(d);
		}
		this.paragraphTracker.VisitParagraphStart(d);
		// Paragraphs inside a shape lose their frame properties.
		if (d.GetAncestor(NodeType.Shape) != null)
		{
			d.GetFormatData().ResetFrameProperties();
		}
		if (!this.context.useCompatibility && d.GetFormatData().ContainsKey(1585))
		{
			this.context.useCompatibility = true;
		}
		DocumentSaveVisitor.ResetFrameAlignment(d);
		foreach (int l in ParagraphFormatData2.BorderKeys)
		{
			DocumentSaveVisitor.NormalizeBorder((Border)d.GetFormatData()[l]);
		}
		// Merging into the next paragraph is applied only while the story tracker reports no
		// current story.
		if (!this.storyTracker.IsInStory())
		{
			DocumentSaveVisitor.MergeIntoNextParagraph(d);
		}
		DocumentSaveVisitor.NormalizeTabStops(d);
		if (d.GetFormatData().GetIsFrameLocked() && this.context.ShouldUseStrictOrder())
		{
			this.WarnFormat(WarningType.MinorFormattingLoss, StringTable2.Lookup(-2076690948));
		}
		// These paragraph and paragraph-mark values are added to the shared key counter.
		this.keyCounter.AddKey(d.GetFormatData()[1580]);
		this.keyCounter.AddKey(d.GetBreakRunProperties()[40]);
		this.keyCounter.AddKey(d.GetBreakRunProperties()[30]);
		if (this.savingProgress != null)
		{
			this.savingProgress.ReportStart();
		}
		return VisitorAction.Continue;
	}

	/// <summary>
	/// A zero paragraph id means none and is skipped. The set of seen ids is taken per story from
	/// context.indexedCaches, indexed by the current story type. A repeated id is cleared to 0, not
	/// renumbered; for example, a second paragraph with id 42 in the same story ends up with id 0.
	/// </summary>
	private void EnsureUniqueParagraphId(Paragraph d)
	{
		if (d.GetParaId() == 0)
		{
			return;
		}
		UniqueSet<int> ids = (UniqueSet<int>)this.context.indexedCaches[(int)this.storyTracker.CurrentStory()];
		if (ids.Contains(d.GetParaId()))
		{
			d.SetParaId(0);
			return;
		}
		ids.Add(d.GetParaId());
	}

	/// <summary>
	/// Works like the paragraph check but uses a single set, context.paragraphIndexes, for all
	/// comments: a duplicate nonzero id is reset to 0.
	/// </summary>
	private void EnsureUniqueCommentId(Comment d)
	{
		if (d.ParagraphId() == 0)
		{
			return;
		}
		if (this.context.paragraphIndexes.Contains(d.ParagraphId()))
		{
			d.ParagraphId(0);
			return;
		}
		this.context.paragraphIndexes.Add(d.ParagraphId());
	}

	/// <summary>
	/// Unlike paragraph ids, duplicate row ids are renumbered to the next free value above them.
	/// For example, if 5 and 6 are taken, a row with id 5 gets 7. The final id is then recorded,
	/// and a zero id is skipped.
	/// </summary>
	private void EnsureUniqueRowId(Row d)
	{
		if (d.RowId() == 0)
		{
			return;
		}
		if (this.context.sectionIndexes.Contains(d.RowId()))
		{
			for (int i = d.RowId() + 1; i < 2147483647; i++)
			{
				if (!this.context.sectionIndexes.Contains(i))
				{
					d.RowId(i);
					break;
				}
			}
		}
		this.context.sectionIndexes.Add(d.RowId());
	}

	/// <summary>
	/// A positive offset clears the matching frame alignment; zero or negative offsets keep it.
	/// </summary>
	private static void ResetFrameAlignment(Paragraph d)
	{
		ParagraphFormatData2 format = d.GetFormatData();
		if (format.GetHorizontalOffset() > 0)
		{
			format.SetHorizontalAlignment(HorizontalAlignment.None);
		}
		if (format.GetVerticalOffset() > 0)
		{
			format.SetVerticalAlignment(VerticalAlignment.None);
		}
	}

	/// <summary>
	/// The distance passed back to Assign is masked to its low five bits, so 40 becomes 8. Line
	/// widths above 31.0 are clamped to 31.0. A null border is ignored.
	/// </summary>
	private static void NormalizeBorder(Border d)
	{
		if (d != null)
		{
			d.Assign((int)d.DistanceFromText & 31);
			if (d.LineWidth > 31.0)
			{
				d.SetLineWidthRaw(31.0);
			}
		}
	}

	/// <summary>
	/// Each raw tab position is truncated to a 16-bit short. Values outside -32768 to 32767 wrap:
	/// for example, 40000 becomes -25536. Paragraphs without a parent section are skipped.
	/// </summary>
	private static void NormalizeTabStops(Paragraph d)
	{
		if (d.ParentSection == null)
		{
			return;
		}
		TabStopCollection tabStopCollection = d.GetFormatData().GetTabStops();
		if (tabStopCollection != null)
		{
			for (int i = 0; i < tabStopCollection.Count; i++)
			{
				tabStopCollection[i].SetPositionRaw((int)(short)tabStopCollection[i].GetPositionRaw());
			}
		}
	}

	/// <summary>
	/// Body, header/footer, comment, footnote and shape handlers enter and leave stories in pairs,
	/// so that CurrentStory reflects the innermost one.
	/// </summary>
	public override VisitorAction VisitBodyStart(Body d)
	{
		this.storyTracker.EnterStory(d.StoryType);
		this.paragraphTracker.VisitBodyStart(d);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitBodyEnd(Body d)
	{
		this.storyTracker.ExitStory(d.StoryType);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitHeaderFooterStart(HeaderFooter d)
	{
		this.storyTracker.EnterStory(d.StoryType);
		this.paragraphTracker.VisitHeaderFooterStart(d);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitHeaderFooterEnd(HeaderFooter d)
	{
		this.storyTracker.ExitStory(d.StoryType);
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Comments outside the main text are removed and skipped. The others mark the parse state as
	/// required, at a level that depends on which features the comment uses.
	/// </summary>
	public override VisitorAction VisitCommentStart(Comment d)
	{
		if (this.RemoveIfNotInMainText(d))
		{
			return VisitorAction.SkipThisNode;
		}
		this.commentRangeValidator.ProcessComment(d);
		this.storyTracker.EnterStory(d.StoryType);
		if (d.Done || d.ParentId != -1)
		{
			ParseState3.MarkRequired(this.context.SourceDocument);
		}
		if (d.ParagraphId() != 0)
		{
			ParseState3.MarkRequired(this.context.SourceDocument, CompatVersion.Version16);
		}
		// Version 17 is required when the comment has a durable id, a UTC date or extended info,
		// or when the document's compat version is already 17 or higher.
		if (d.HasDurableId() || d.HasDateUtc() || d.HasExtendedInfo() || (int)this.context.SourceDocument.CompatibilityOptions.GetCompatVersion() >= 17)
		{
			ParseState3.MarkRequired(this.context.SourceDocument, CompatVersion.Version17);
		}
		this.EnsureUniqueCommentId(d);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitCommentEnd(Comment d)
	{
		this.storyTracker.ExitStory(d.StoryType);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitCommentRangeStart(CommentRangeStart d)
	{
		if (this.RemoveIfNotInMainText(d))
		{
			return VisitorAction.SkipThisNode;
		}
		return this.commentRangeValidator.ProcessCommentRangeStart(d);
	}

	public override VisitorAction VisitCommentRangeEnd(CommentRangeEnd d)
	{
		if (this.RemoveIfNotInMainText(d))
		{
			return VisitorAction.SkipThisNode;
		}
		return this.commentRangeValidator.ProcessCommentRangeEnd(d);
	}

	/// <summary>
	/// Notes found outside the main text are removed together with their content.
	/// </summary>
	public override VisitorAction VisitFootnoteStart(Footnote d)
	{
		if (this.storyTracker.CurrentStory() != StoryType.MainText)
		{
			d.Remove();
			return VisitorAction.SkipThisNode;
		}
		if (d.FootnoteType == FootnoteType.Footnote)
		{
			this.context.includeHeaders = true;
		}
		else
		{
			this.context.includeFootnotes = true;
		}
		d.EnsureMinimum();
		this.storyTracker.EnterStory(d.StoryType);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitFootnoteEnd(Footnote d)
	{
		this.storyTracker.ExitStory(d.StoryType);
		// The note is queued only after its story has been left.
		this.footnoteQueue.QueueFootnote(d);
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Nil shading is dropped from the cell format before the table fixer decides whether to visit
	/// the cell.
	/// </summary>
	public override VisitorAction VisitCellStart(Cell d)
	{
		DocumentSaveVisitor.RemoveNilShading(d.GetCellFormatData(), 3170);
		return this.tableLayoutFixer.VisitCell(d);
	}

	/// <summary>
	/// Rows get their minimum cells and a unique row id before layout fixing.
	/// </summary>
	public override VisitorAction VisitRowStart(Row d)
	{
		d.EnsureMinimumCells();
		this.EnsureUniqueRowId(d);
		return this.tableLayoutFixer.VisitRow(d);
	}

	public override VisitorAction VisitRowEnd(Row d)
	{
		return this.tableLayoutFixer.VisitRowEnd(d);
	}

	public override VisitorAction VisitTableStart(Table d)
	{
		this.CheckTableRowFormatting(d);
		d.NormalizeRows();
		return this.tableLayoutFixer.VisitTable(d);
	}

	/// <summary>
	/// Handles a first row that names a table style. For OOXML without the legacy option it only
	/// marks the parse state as required; otherwise it warns about data loss for each of style name
	/// and style identifier that is set.
	/// </summary>
	private void CheckTableRowFormatting(Table d)
	{
		if (d.FirstRow == null)
		{
			return;
		}
		TableProperties rowFormat = d.FirstRow.GetTableProperties();
		// Exits early when the first row has neither a style name nor a style identifier, or when
		// strict order is off and the target is neither Odt nor Ott.
		if ((!StringHelper.IsValid(rowFormat.GetStyleName()) && !StringHelper.IsValid(rowFormat.GetStyleIdentifier())) || (!this.context.ShouldUseStrictOrder() && this.context.GetSaveFormat() != SaveFormat.Odt && this.context.GetSaveFormat() != SaveFormat.Ott))
		{
			return;
		}
		if (this.context.IsOoxmlFormat() && !this.UsesLegacyOption())
		{
			Document document = this.context.SourceDocument;
			if (document.GetParseState() == null)
			{
				document.SetParseState(new ParseState3());
			}
			document.GetParseState().MarkRequired();
			return;
		}
		if (StringHelper.IsValid(rowFormat.GetStyleName()))
		{
			this.WarnFormat(WarningType.DataLoss, StringTable2.Lookup(-2076691411));
		}
		if (StringHelper.IsValid(rowFormat.GetStyleIdentifier()))
		{
			this.WarnFormat(WarningType.DataLoss, StringTable2.Lookup(-2076691350));
		}
	}

	/// <summary>
	/// DML shapes record the enclosing content control. In OOXML, shapes that have extensions also
	/// mark the parse state. The shape's story is entered only when the save scope continues into
	/// it.
	/// </summary>
	public override VisitorAction VisitShapeStart(Shape d)
	{
		if (d.MarkupLanguage == ShapeMarkupLanguage.Dml)
		{
			this.RegisterCurrentSdt();
			if (this.context.IsOoxmlFormat() && d.GetShapeData().GetExtensions() != null)
			{
				ParseState3.MarkShapeExtension(this.context.SourceDocument);
			}
		}
		VisitorAction visitorAction = this.saveScope.Process(d, this.storyTracker);
		if (visitorAction == VisitorAction.Continue)
		{
			this.storyTracker.EnterStory(d.StoryType);
		}
		this.keyCounter.AddKey(d.GetShapeData().GetPrimaryId());
		return visitorAction;
	}

	public override VisitorAction VisitShapeEnd(Shape d)
	{
		VisitorAction result = this.saveScope.ProcessEnd(d);
		// When requested, a Forms2 OLE control's image is re-rendered: the old bytes are cleared,
		// then the shape is rendered to EMF and the result is stored as its image.
		if (this.context.saveOptions.UpdateOleControlImages && d.HasOleControl() && d.OleFormat.OleControl.IsForms2OleControl)
		{
			d.ImageData.ImageBytes = null;
			ShapeRenderer shapeRenderer = d.GetShapeRenderer();
			MemoryStream memoryStream = new MemoryStream();
			shapeRenderer.Save(memoryStream, new ImageSaveOptions(SaveFormat.Emf));
			d.ImageData.SetImageBytesInternal(memoryStream.ToArray());
		}
		this.storyTracker.ExitStory(d.StoryType);
		return result;
	}

	/// <summary>
	/// Group shapes add their id to the key counter and leave the decision to visit children to the
	/// save scope.
	/// </summary>
	public override VisitorAction VisitGroupShapeStart(GroupShape d)
	{
		this.keyCounter.AddKey(d.GetShapeData().GetPrimaryId());
		return this.saveScope.Process(d, this.storyTracker);
	}

	public override VisitorAction VisitGroupShapeEnd(GroupShape d)
	{
		return this.saveScope.Process(d);
	}

	/// <summary>
	/// When the math converter skips the node, the matrix visitor never sees it.
	/// </summary>
	public override VisitorAction VisitOfficeMathStart(OfficeMath d)
	{
		VisitorAction visitorAction = this.mathShapeConverter.VisitOfficeMathStart(d, this);
		if (visitorAction == VisitorAction.SkipThisNode)
		{
			return visitorAction;
		}
		return this.mathMatrixVisitor.VisitOfficeMathEnter(d);
	}

	public override VisitorAction VisitOfficeMathEnd(OfficeMath d)
	{
		this.mathShapeConverter.VisitOfficeMathEnd(d, this);
		return this.mathMatrixVisitor.VisitOfficeMathLeave(d);
	}

	/// <summary>
	/// Fixes the run's border. It rejoins a surrogate pair split across two runs. Runs carrying key
	/// 885 go to the equation tracker; other runs with empty text are removed. The font fixer,
	/// footnote queue and key counter then run either way.
	/// </summary>
	public override VisitorAction VisitRun(Run d)
	{
		this.FixRunBorder(d);
		// For example, when this run ends with a high surrogate and the next run starts with the
		// matching low surrogate, that character is combined into this run's text through the
		// looked-up format and removed from the next run.
		if (DocumentSaveVisitor.EndsWithSplitSurrogate(d))
		{
			Run run = (Run)d.NextSibling;
			d.Text = string.Format(StringTable2.Lookup(-2076897589), d.Text, run.Text[0]);
			run.Text = run.Text.Remove(0, 1);
		}
		if (d.GetRunProperties().ContainsKey(885))
		{
			this.fieldEquationTracker.Process(d);
		}
		else if (d.Text == string.Empty)
		{
			d.Remove();
		}
		if (this.context.saveOptions.UpdateAmbiguousTextFont)
		{
			AmbiguousFontFixer.Fix(d);
		}
		this.footnoteQueue.ProcessRun(d, this.storyTracker);
		this.keyCounter.AddKey(d.GetRunProperties().GetPrimaryId());
		this.keyCounter.AddKey(d.GetRunProperties().GetSecondaryId());
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Only hyperlink fields record the enclosing content control.
	/// </summary>
	public override VisitorAction VisitFieldStart(FieldStart d)
	{
		if (d.FieldType == FieldType.FieldHyperlink)
		{
			this.RegisterCurrentSdt();
		}
		this.fieldStateTracker.Track(d);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitFieldEnd(FieldEnd d)
	{
		this.fieldStateTracker.Track(d);
		// Equation fields are handed over at their end, once the whole field has been walked.
		if (d.FieldType == FieldType.FieldEquation)
		{
			this.equationFieldMover.MoveEquationField(d.GetField());
		}
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitFieldSeparator(FieldSeparator d)
	{
		// When separator options exist, their value is stored in context.shapeIndex under a key
		// built from the options by OleEmbedding.FormatObjectInfo.
		FieldSeparatorOptions options = d.GetSeparatorOptions();
		if (options != null)
		{
			this.context.shapeIndex[OleEmbedding.FormatObjectInfo((IDocumentWriter2)options)] = options.GetValue();
		}
		this.fieldStateTracker.Track(d);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitFormField(FormField d)
	{
		this.RegisterCurrentSdt();
		this.fieldStateTracker.Track(d);
		return VisitorAction.Continue;
	}

	internal override bool NeedsExtensionCall()
	{
		return false;
	}

	/// <summary>
	/// Bookmark nodes that sit directly in a table with no rows are left alone and not registered.
	/// </summary>
	public override VisitorAction VisitBookmarkStart(BookmarkStart d)
	{
		if (DocumentSaveVisitor.IsInEmptyTable(d))
		{
			return VisitorAction.Continue;
		}
		this.RegisterCurrentSdt();
		this.bookmarkRegistry.Track(d, this.storyTracker.CurrentStory());
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitBookmarkEnd(BookmarkEnd d)
	{
		if (DocumentSaveVisitor.IsInEmptyTable(d))
		{
			return VisitorAction.Continue;
		}
		this.bookmarkRegistry.Track(d, this.storyTracker.CurrentStory());
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitEditableRangeStart(EditableRangeStart d)
	{
		return this.commentRangeValidator.ProcessEditableRangeStart(d);
	}

	public override VisitorAction VisitEditableRangeEnd(EditableRangeEnd d)
	{
		return this.commentRangeValidator.ProcessEditableRangeEnd(d);
	}

	/// <summary>
	/// A smart tag without a valid URI gets the looked-up default URI. The tag is then keyed by URI
	/// plus element, and its own namespace and those of its properties are registered.
	/// </summary>
	public override VisitorAction VisitSmartTagStart(SmartTag d)
	{
		if (!StringHelper.IsValid(d.Uri))
		{
			d.Uri = StringTable2.Lookup(-2076691287);
		}
		this.RegisterSmartTag(d);
		this.RegisterNamespace(d.Uri, false, true);
		this.RegisterNamespaces(d.Properties, false, true);
		return VisitorAction.Continue;
	}

	/// <summary>
	/// The tag id is added to sdtIds, which ProcessRangeEnd checks to detect range ids that clash
	/// with tag ids.
	/// </summary>
	public override VisitorAction VisitStructuredDocumentTagStart(StructuredDocumentTag d)
	{
		this.ProcessStructuredDocumentTag(d);
		this.sdtIds.Add(d.Id);
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Syncs content control data with its custom XML using the save's time zone, records the
	/// enclosing tag, and pushes this tag so that nested nodes can find it. The matching pop
	/// happens in VisitStructuredDocumentTagEnd.
	/// </summary>
	private void ProcessStructuredDocumentTag(StructuredDocumentTag d)
	{
		this.customXmlValidator.SyncContentControl(d, this.timeZoneContext);
		this.RegisterCurrentSdt();
		this.sdtStack.Push(d);
		if (this.context.IsOoxmlFormat() && d.HasExtendedFeatures())
		{
			if (!this.UsesLegacyOption())
			{
				ParseState3.MarkRequired(this.context.SourceDocument);
			}
			CompatibilityOptions compatibilityOptions = this.context.SourceDocument.CompatibilityOptions;
			// A rich-text control with an XML mapping makes the document optimize for Word 2013,
			// but only when it is not already optimized and its compat version is below 15.
			if (d.SdtType == SdtType.RichText && !d.XmlMapping.IsEmpty() && !compatibilityOptions.IsOptimizedFor() && (int)compatibilityOptions.GetCompatVersion() < 15)
			{
				compatibilityOptions.OptimizeFor(MsWordVersion.Word2013);
			}
			if (!d.XmlMapping.IsEmpty() && StringHelper.IsValid(d.XmlMapping.GetPrefixMappings()))
			{
				ParseState3.MarkRequired(this.context.SourceDocument, CompatVersion.Version17);
			}
		}
		if (this.context.ShouldUseStrictOrder())
		{
			if (d.SdtType == SdtType.EntityPicker)
			{
				this.WarnFormat(WarningType.DataLoss, StringTable2.Lookup(-2076691208));
			}
			if ((int)d.GetCitationType() != 0)
			{
				this.WarnFormat(WarningType.DataLoss, StringTable2.Lookup(-2076690600));
			}
			if (d.Appearance != SdtAppearance.Default)
			{
				this.WarnFormat(WarningType.MinorFormattingLoss, StringTable2.Lookup(-2076690535));
			}
		}
		// The dirty flag is cleared, and the linked-range checks below apply only to tags that
		// have no linked range.
		d.SetDirty(false);
		if (((IHeaderFooterPair)d).GetLinkedRange() == null)
		{
			if (!d.XmlMapping.IsEmpty() && StringHelper.IsValid(d.XmlMapping.GetPrefixMappings()))
			{
				ParseState3.MarkRequired(this.context.SourceDocument, CompatVersion.Version17);
			}
			if (this.context.IsOoxmlFormat())
			{
				DocumentSaveVisitor.AppendParagraphAfterMergedTable(d);
			}
		}
	}

	/// <summary>
	/// When the tag's last child is a table whose last row has every cell vertically merged with
	/// the previous one, an empty paragraph is appended after it. If any cell is not merged this
	/// way, nothing is added.
	/// </summary>
	private static void AppendParagraphAfterMergedTable(StructuredDocumentTag d)
	{
		Table table = d.LastChild as Table;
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
		d.AppendChild<Paragraph>(new Paragraph(d.Document));
	}

	public override VisitorAction VisitStructuredDocumentTagEnd(StructuredDocumentTag d)
	{
		this.sdtStack.Pop();
		return VisitorAction.Continue;
	}

	/// <summary>
	/// A range start is processed like a tag and popped again at once, so it does not stay on
	/// sdtStack. It is then pushed onto sdtRangeStarts to wait for its end.
	/// </summary>
	public override VisitorAction VisitStructuredDocumentTagRangeStart(StructuredDocumentTagRangeStart d)
	{
		this.ProcessStructuredDocumentTag(d.GetStructuredDocumentTag());
		this.VisitStructuredDocumentTagEnd(d.GetStructuredDocumentTag());
		this.sdtRangeStarts.Push(d);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitStructuredDocumentTagRangeEnd(StructuredDocumentTagRangeEnd d)
	{
		this.ProcessRangeEnd(d);
		return VisitorAction.Continue;
	}

	/// <summary>
	/// An end with no open start of the same id is removed. Otherwise starts are popped until the
	/// match is found, and every unmatched start popped on the way is removed. For example, with
	/// starts 3 then 7 open, an end with id 3 removes start 7 and matches start 3.
	/// </summary>
	private void ProcessRangeEnd(StructuredDocumentTagRangeEnd d)
	{
		if (!this.HasOpenRangeStart(d.Id))
		{
			d.Remove();
			return;
		}
		do
		{
			StructuredDocumentTagRangeStart structuredDocumentTagRangeStart = this.sdtRangeStarts.Pop();
			if (structuredDocumentTagRangeStart.Id == d.Id)
			{
				// If a tag already uses this id, the start gets a fresh raw id and the end is
				// pointed at it, so that ids stay distinct.
				if (this.sdtIds.Contains(d.Id))
				{
					structuredDocumentTagRangeStart.SetId(UniqueIdGenerator.GenerateRawId());
					d.SetStartId(structuredDocumentTagRangeStart.Id);
				}
				this.sdtIds.Add(structuredDocumentTagRangeStart.Id);
				return;
			}
			structuredDocumentTagRangeStart.Remove();
		}
		while (this.sdtRangeStarts.Count > 0);
	}

	private bool HasOpenRangeStart(int d)
	{
		foreach (StructuredDocumentTagRangeStart structuredDocumentTagRangeStart in this.sdtRangeStarts)
		{
			if (structuredDocumentTagRangeStart.Id == d)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A later tag with the same URI and element replaces the earlier entry.
	/// </summary>
	private void RegisterSmartTag(SmartTag d)
	{
		string key = d.Uri + d.Element;
		this.context.smartTags[key] = d;
	}

	/// <summary>
	/// Each new namespace gets the next 1-based number in context.pageNumbers, and x is stored in
	/// boolFlags at that number. For example, the first URI gets 1 and the second gets 2. A
	/// repeated URI keeps its number and its flag. When e is true, the URI is also stored in
	/// stringValues. Empty or invalid URIs are ignored.
	/// </summary>
	private void RegisterNamespace(string d, bool e, bool x)
	{
		if (!StringHelper.IsValid(d))
		{
			return;
		}
		if (!this.context.pageNumbers.ContainsKey(d))
		{
			int num = this.context.pageNumbers.Count + 1;
			this.context.pageNumbers.Add(d, num);
			this.context.boolFlags.Set(num, x);
		}
		if (e)
		{
			this.context.stringValues[d] = d;
		}
	}

	private void RegisterNamespaces(CustomXmlPropertyCollection d, bool e, bool x)
	{
		foreach (CustomXmlProperty customXmlProperty in d)
		{
			this.RegisterNamespace(customXmlProperty.Uri, e, x);
		}
	}

	/// <summary>
	/// Removes the node and warns with its node type when the current story is not the main text;
	/// returns whether it was removed.
	/// </summary>
	private bool RemoveIfNotInMainText(Node d)
	{
		if (this.storyTracker.CurrentStory() != StoryType.MainText)
		{
			d.Remove();
			this.Warn(WarningType.DataLoss, WarningSource.Validator, string.Format(StringTable2.Lookup(-2076690492), Node.NodeTypeToString(d.NodeType)));
			return true;
		}
		return false;
	}

	/// <summary>
	/// Every key/IV entry whose key is Unknown produces a data-loss warning and is overwritten with
	/// a fixed kind and IV. A null collection means there is nothing to do.
	/// </summary>
	private void FixUnknownEntries(Document d)
	{
		if (d.GetKeyIvPairs() == null)
		{
			return;
		}
		foreach (KeyIvPair pair in d.GetKeyIvPairs())
		{
			if (pair.Key == ModuleKind.Unknown)
			{
				this.Warn(WarningType.DataLoss, WarningSource.Unknown, StringTable2.Lookup(-2076690938));
				pair.Key = ModuleKind.Artistic;
				pair.Iv = new byte[]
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
	/// True only when every bit of d is set in the export flags.
	/// </summary>
	private bool HasFlag(ExportFlags2 d)
	{
		return (this.exportFlags & d) == d;
	}

	/// <summary>
	/// A non-empty glossary state takes the entries of the glossary document's own non-empty state.
	/// Then, if any AutoText remains, a data-loss warning is emitted.
	/// </summary>
	private void CheckGlossary(Document d)
	{
		GlossaryState glossaryState = d.GetGlossaryState();
		if (!glossaryState.IsEmpty())
		{
			GlossaryDocument glossaryDocument = d.GlossaryDocument;
			if (glossaryDocument != null && !glossaryDocument.GetGlossaryState().IsEmpty())
			{
				glossaryState.Apply(glossaryDocument.GetGlossaryState().GetEntries());
			}
			if (glossaryState.HasAutoText())
			{
				this.Warn(WarningType.DataLoss, WarningSource.Validator, StringTable2.Lookup(-2076690880));
			}
		}
	}

	private static void MergeIntoNextParagraph(Paragraph d)
	{
		ParagraphFormatData2 format = d.GetFormatData();
		// A paragraph carrying key 1440 whose drop cap position is None is folded into the next
		// paragraph. Its children are moved to the front of that paragraph, with runs taking the
		// next paragraph's first-run properties, or its paragraph-mark properties when it has no
		// runs. Prepending the current last child each time keeps the original order, and this
		// paragraph is removed only if a next paragraph exists.
		if (format.HasKey(1440) && format.GetDropCap() == DropCapPosition.None)
		{
			Paragraph paragraph = (Paragraph)d.NextSiblingOfType(NodeType.Paragraph);
			if (paragraph != null)
			{
				while (d.HasChildNodes)
				{
					Node firstChild = d.LastChild;
					if (firstChild != null && firstChild.NodeType == NodeType.Run)
					{
						((Run)firstChild).SetRunProperties((paragraph.GetFirstRun() != null) ? paragraph.GetFirstRun().GetRunProperties() : paragraph.GetBreakRunProperties());
					}
					paragraph.PrependChild<Node>(firstChild);
				}
				d.Remove();
			}
		}
	}

	/// <summary>
	/// The shading stored under key e is removed only when it exists and its texture is nil.
	/// </summary>
	private static void RemoveNilShading(PropertyMap d, int e)
	{
		Shading shading = (Shading)d[e];
		if (shading != null && shading.Texture == TextureIndex.TextureNil)
		{
			d.Remove(e);
		}
	}

	/// <summary>
	/// Warnings are dropped when the document has no warning callback.
	/// </summary>
	private void Warn(WarningType d, WarningSource e, string x)
	{
		if (this.GetWarningCallback() != null)
		{
			this.GetWarningCallback().Warning(new WarningInfo(d, e, x));
		}
	}

	/// <summary>
	/// e is a format string whose single argument is the target format name. For OOXML targets the
	/// name is replaced by a label chosen by compat mode; any other mode keeps
	/// SaveFormat.ToString().
	/// </summary>
	private void WarnFormat(WarningType d, string e)
	{
		SaveFormat saveFormat = this.context.GetSaveFormat();
		string text = saveFormat.ToString();
		if (this.context.IsOoxmlFormat())
		{
			switch (this.GetCompatMode())
			{
			case CompatMode.Ecma376:
				text = StringTable2.Lookup(-2076690727);
				break;
			case CompatMode.Transitional:
				text = StringTable2.Lookup(-2076690740);
				break;
			case CompatMode.Strict:
				text = StringTable2.Lookup(-2076690715);
				break;
			}
		}
		this.Warn(d, WarningSource.Validator, string.Format(e, text));
	}

	private void WarnSavedAsText(string d)
	{
		this.WarnFormat(WarningType.DataLoss, string.Format(StringTable2.Lookup(-2076694268), d));
	}

	private void WarnStoredAsText(string d)
	{
		this.WarnFormat(WarningType.DataLoss, string.Format(StringTable2.Lookup(-2076694158), d));
	}

	/// <summary>
	/// Records the innermost open content control, if any, in the context's cache.
	/// </summary>
	private void RegisterCurrentSdt()
	{
		if (this.sdtStack.Count > 0)
		{
			this.context.sdtCache.Add(this.sdtStack.Peek());
		}
	}

	/// <summary>
	/// Only for Docx: a run border with a shadow has its shadow turned off, when the run properties
	/// carry key 360.
	/// </summary>
	private void FixRunBorder(Run d)
	{
		if (this.context.GetSaveFormat() == SaveFormat.Docx && d.GetRunProperties().HasKey(360))
		{
			Border border = d.GetRunProperties().GetBorder();
			if (border.HasShadow())
			{
				border.Assign(false);
			}
		}
	}

	/// <summary>
	/// True when this run ends with a high surrogate and the next sibling is a run whose text
	/// starts with a low surrogate. An empty run, or a next sibling that is not a run, gives false.
	/// </summary>
	private static bool EndsWithSplitSurrogate(Run d)
	{
		if (d.Text.Length == 0 || !char.IsHighSurrogate(d.Text[d.Text.Length - 1]))
		{
			return false;
		}
		Run run = d.NextSibling as Run;
		if (run == null)
		{
			return false;
		}
		return run.Text.Length > 0 && char.IsLowSurrogate(run.Text[0]);
	}

	internal IDictionary<OfficeMath, Shape> GetMathToShapeMap()
	{
		return this.mathShapeConverter.GetMathToShapeMap();
	}

	internal IDictionary<ShapeBase, OfficeMath> GetShapeToMathMap()
	{
		return this.mathShapeConverter.GetShapeToMathMap();
	}

	private IWarningCallback GetWarningCallback()
	{
		return this.context.SourceDocument.WarningCallback;
	}

	private CompatMode GetCompatMode()
	{
		return this.context.GetOoxmlSaveInfo();
	}

	/// <summary>
	/// True only for OOXML save options with the legacy option set; other option types give false.
	/// </summary>
	private bool UsesLegacyOption()
	{
		OoxmlSaveOptions ooxmlSaveOptions = this.context.saveOptions as OoxmlSaveOptions;
		return ooxmlSaveOptions != null && ooxmlSaveOptions.IsLegacyOptionSet();
	}

	/// <summary>
	/// Fonts are collected when the CollectFontNames flag is set, or for DOCX output when TrueType
	/// font embedding is on.
	/// </summary>
	private bool ShouldCollectFonts()
	{
		return this.HasFlag(ExportFlags2.CollectFontNames) || (this.context.IsDocxFormat() && this.context.SourceDocument.GetSettingsState().EmbedTrueTypeFonts);
	}

	/// <summary>
	/// Adds a separator of the given type only when none exists. It contains one paragraph with no
	/// space after, line spacing 240 and one special character: U+0004 for the two continuation
	/// types and U+0003 otherwise.
	/// </summary>
	internal static void EnsureFootnoteSeparator(DocumentBase d, FootnoteSeparatorType e)
	{
		if (d.FootnoteSeparators[e] != null)
		{
			return;
		}
		FootnoteSeparator footnoteSeparator = new FootnoteSeparator(d, e);
		char c;
		if (e == FootnoteSeparatorType.FootnoteContinuationSeparator || e == FootnoteSeparatorType.EndnoteContinuationSeparator)
		{
			c = '\u0004';
		}
		else
		{
			c = '\u0003';
		}
		char value = c;
		Paragraph paragraph = footnoteSeparator.AppendChild<Paragraph>(new Paragraph(d));
		paragraph.GetFormatData().SetSpaceAfter(0);
		paragraph.GetFormatData().SetLineSpacing(240);
		paragraph.AppendChild<SpecialChar>(new SpecialChar(d, value, new FontProperties()));
		d.FootnoteSeparators.Add(footnoteSeparator);
	}

	private static bool IsInEmptyTable(Node d)
	{
		Table table = d.ParentNode as Table;
		return table != null && table.Rows.Count == 0;
	}

	private Stack<Table> GetTableStack()
	{
		return this.tableStack;
	}

	/// <summary>
	/// Formats missing from the table throw ArgumentOutOfRangeException, which stops Process before
	/// any node is visited.
	/// </summary>
	private static ExportFlags2 GetExportFlags(SaveFormat d)
	{
		ExportFlags2 result;
		if (!DocumentSaveVisitor.exportFlagsBySaveFormat.TryGetValue(d, out result))
		{
			throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076694054));
		}
		return result;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool visitFlag;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DocumentSavingProgress savingProgress;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private SaveContext context;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IShapeCopier shapeCopier;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DocumentSaveScope saveScope;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CustomXmlValidator customXmlValidator;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CompatibilityWriter compatibilityWriter;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ExportFlags2 exportFlags;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private BookmarkRegistry bookmarkRegistry;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CommentRangeValidator commentRangeValidator;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FieldStateTracker fieldStateTracker;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private MathMatrixVisitor mathMatrixVisitor;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TableLayoutFixer2 tableLayoutFixer;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ListTracker2 listTracker;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FootnoteQueue footnoteQueue;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IPooledCollection<string> fontNames;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private StoryStateTracker storyTracker;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Dictionary<DocumentBase, TableStyleRegistry> tableStyleRegistries;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ParagraphTracker paragraphTracker;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private MathShapeConverter mathShapeConverter;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FieldEquationTracker fieldEquationTracker;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private EquationFieldMover equationFieldMover;

	/// <summary>
	/// Receives paragraph, run and shape ids during the walk; it is the FrameOptions object from
	/// the source document's settings state.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IntCounter keyCounter;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TimeZoneContext timeZoneContext;

	/// <summary>
	/// Set once labels are updated, either in Process or on the first qualifying list paragraph, so
	/// that the update runs at most once per save.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool listLabelsUpdated;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly IdTracker idTracker = new IdTracker();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly List<TableLayoutFixer2> tableLayoutFixers = new List<TableLayoutFixer2>();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Stack<Table> tableStack = new Stack<Table>();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Stack<StructuredDocumentTag> sdtStack = new Stack<StructuredDocumentTag>();

	/// <summary>
	/// Ids of visited content controls and matched range starts, used to give range ids that clash
	/// with them a fresh value.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly UniqueSet<int> sdtIds = new UniqueSet<int>();

	/// <summary>
	/// Range starts that are still open, matched and popped by ProcessRangeEnd. Any left over at
	/// the end of the document are removed.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Stack<StructuredDocumentTagRangeStart> sdtRangeStarts = new Stack<StructuredDocumentTagRangeStart>();

	/// <summary>
	/// Section property keys that RemoveDefaultSectionProperties drops whenever they equal their
	/// defaults.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly int[] defaultSectionKeys = new int[]
	{
		2180,
		2400,
		2120,
		2110
	};

	/// <summary>
	/// Maps each supported save format to exactly one export flag. Formats not listed cannot be
	/// saved through this visitor.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<SaveFormat, ExportFlags2> exportFlagsBySaveFormat = new Dictionary<SaveFormat, ExportFlags2>
	{
		{
			SaveFormat.Doc,
			ExportFlags2.RelativeFootnoteNumberingOld
		},
		{
			SaveFormat.Dot,
			ExportFlags2.RelativeFootnoteNumberingOld
		},
		{
			SaveFormat.Docx,
			ExportFlags2.LegacyTableStyleId
		},
		{
			SaveFormat.Dotx,
			ExportFlags2.LegacyTableStyleId
		},
		{
			SaveFormat.Docm,
			ExportFlags2.LegacyTableStyleId
		},
		{
			SaveFormat.Dotm,
			ExportFlags2.LegacyTableStyleId
		},
		{
			SaveFormat.FlatOpc,
			ExportFlags2.LegacyTableStyleId
		},
		{
			SaveFormat.FlatOpcMacroEnabled,
			ExportFlags2.LegacyTableStyleId
		},
		{
			SaveFormat.FlatOpcTemplate,
			ExportFlags2.LegacyTableStyleId
		},
		{
			SaveFormat.FlatOpcTemplateMacroEnabled,
			ExportFlags2.LegacyTableStyleId
		},
		{
			SaveFormat.Rtf,
			ExportFlags2.RelativeFootnoteNumbering
		},
		{
			SaveFormat.WordML,
			ExportFlags2.LayoutPolicy
		},
		{
			SaveFormat.Pdf,
			ExportFlags2.Other
		},
		{
			SaveFormat.Xps,
			ExportFlags2.AbsoluteIndent
		},
		{
			SaveFormat.OpenXps,
			ExportFlags2.AbsoluteIndent
		},
		{
			SaveFormat.XamlFixed,
			ExportFlags2.AbsoluteIndent
		},
		{
			SaveFormat.Svg,
			ExportFlags2.AbsoluteIndent
		},
		{
			SaveFormat.HtmlFixed,
			ExportFlags2.AbsoluteIndent
		},
		{
			SaveFormat.Ps,
			ExportFlags2.AbsoluteIndent
		},
		{
			SaveFormat.Pcl,
			ExportFlags2.AbsoluteIndent
		},
		{
			SaveFormat.Tiff,
			ExportFlags2.AbsoluteIndent
		},
		{
			SaveFormat.Png,
			ExportFlags2.AbsoluteIndent
		},
		{
			SaveFormat.Bmp,
			ExportFlags2.AbsoluteIndent
		},
		{
			SaveFormat.Emf,
			ExportFlags2.AbsoluteIndent
		},
		{
			SaveFormat.Jpeg,
			ExportFlags2.AbsoluteIndent
		},
		{
			SaveFormat.Gif,
			ExportFlags2.AbsoluteIndent
		},
		{
			SaveFormat.Eps,
			ExportFlags2.AbsoluteIndent
		},
		{
			SaveFormat.WebP,
			ExportFlags2.AbsoluteIndent
		},
		{
			SaveFormat.Html,
			ExportFlags2.DecimalLineIndent
		},
		{
			SaveFormat.Mhtml,
			ExportFlags2.DecimalLineIndent
		},
		{
			SaveFormat.Epub,
			ExportFlags2.DecimalLineIndent
		},
		{
			SaveFormat.Azw3,
			ExportFlags2.DecimalLineIndent
		},
		{
			SaveFormat.Mobi,
			ExportFlags2.DecimalLineIndent
		},
		{
			SaveFormat.Odt,
			ExportFlags2.LeafText
		},
		{
			SaveFormat.Ott,
			ExportFlags2.LeafText
		},
		{
			SaveFormat.Text,
			ExportFlags2.ExpandPhoneticGuide
		},
		{
			SaveFormat.XamlFlow,
			ExportFlags2.ExpandPhoneticGuide
		},
		{
			SaveFormat.XamlFlowPack,
			ExportFlags2.ExpandPhoneticGuide
		},
		{
			SaveFormat.Markdown,
			ExportFlags2.ForceExportFields
		},
		{
			SaveFormat.Xlsx,
			ExportFlags2.BackwardCompatible
		},
		{
			SaveFormat.Docling,
			ExportFlags2.BackwardCompatible
		}
	};
}
