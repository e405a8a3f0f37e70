/*
 * Serializes a whole Document into one XML stream. IPageSaver.Save stores the save context, builds
 * the element writer and the helper writers that call back into this class, prepares resolved
 * default run properties, and then runs Save. Save writes the root element and its namespace
 * attributes, then the document-level parts (properties, fonts, lists, styles, OLE and macro data,
 * background, settings), and finally the body, by visiting each section with this class as the
 * visitor. Each Visit*End call closes what the matching Visit*Start opened on the shared mWriter,
 * so the two must stay in step. Bookmark, comment, editable range and revision ids all come from
 * one counter through GetWarningCount, and binary items take their numbers from mResourceCounter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Ole;
using ZenbeMex.Fields;
using ZenbeMex.Lists;
using ZenbeMex.Markup;
using ZenbeMex.Math;
using ZenbeMex.Notes;
using ZenbeMex.Saving;
using ZenbeMex.Tables;
using ZenbeMex.Themes;

/// <summary>
/// Walks a Document as a DocumentVisitor and writes it out in the single-file WordML format.
/// </summary>
internal sealed class WordMlExporter : DocumentVisitor, IPageSaver, ExportContext2, IWarningSink2, IResourceResolver
{
	/// <summary>
	/// Saves the specified document.
	/// </summary>
	/// <param name="saveInfo">Details about the output.</param>
	SaveOutputParameters IPageSaver.Save(SaveContext2 saveInfo)
	{
		// The context is stored first because Save and the resolver callbacks read it through
		// mBufferedSaveContext, for example HasEmbeddedObjects, the smart tag namespaces and
		// HasOcxControls.
		mBufferedSaveContext = saveInfo;

		saveInfo.Prepare();

		mBufferedContext = saveInfo.Document;

		// The callback may be null; Warn checks for that before each warning, so a document
		// without a callback simply drops warnings.
		mWarningCallback = saveInfo.Document.WarningCallback;

		// Every element this class emits goes through this one writer instance, and the helper
		// objects created below either receive it directly or reach it through this class.
		mWriter = new WordMlWriter2(saveInfo.Stream, saveInfo.SaveOptions.PrettyFormat, mWarningCallback);
		// mIdPreservingWriter wraps the context and the writer. Later it supplies style names,
		// save options, the OLE data stream and the document used by the styles part.
		mIdPreservingWriter = new ExportContext5(saveInfo, mWriter);
		// The field handler gets this exporter, and the field writer gets both this exporter and
		// the handler, so field characters, runs and notes share one handler state.
		mFieldHandler = new FieldHandler(this);
		mFieldWriter = new FieldWriter2(this, mFieldHandler);
		// mBookmarkNames holds only column bookmarks; both dictionaries are created for each call
		// to Save with the same false argument.
		mBookmarkNames = new StringKeyedDictionary<BookmarkStart>(false);
		mBookmarkLinkedIds = new StringIntDictionary(false);

		// Read once here; WriteParagraphProperties checks the flag for each paragraph inside a
		// cell.
		SetTableStyleExpansion(mBufferedContext.Styles.ExpandsTableStyles());

		// Default run properties are copied for the BorderKeys set and their theme fonts are
		// resolved. writeDefinedStyle later removes values equal to these from paragraph-style run
		// properties, so both sides must be resolved the same way for RemoveDuplicatesOf to find
		// matches.
		mDefaultRunProperties = new PropertyBag4();
		mBufferedContext.Styles.GetDefaultRunProperties().CopyTo(mDefaultRunProperties, PropertyBag4.BorderKeys);
		ResolveThemeFonts(mDefaultRunProperties);

		// The whole document is written synchronously here; the result object is built only after
		// Save returns.
		Save();

		return new SaveOutputParameters(StringTable.Get(1247037282));
	}

	public void Warn(WarningType warningType, string description)
	{
		// Every warning is tagged with the WordML source; nothing is raised when no callback was
		// found in Save.
		if (mWarningCallback != null)
			mWarningCallback.Warning(new WarningInfo(warningType, WarningSource.WordML, description));
	}

	/// <summary>
	/// Issue a warning that some unexpected content is encountered.
	/// </summary>
	internal void WarnUnsupported(string description)
	{
		Warn(WarningType.UnexpectedContent, description);
	}

	/// <summary>
	/// Writes the entire doc.
	/// </summary>
	private void Save()
	{
		// The root element and all of its attributes must be written before any child element or
		// comment. For that reason the smart tag namespace declarations and the flags below come
		// before WriteComment and before the first part is opened.
		mWriter.StartDocument(true);

		mWriter.WriteProcessingInstruction(StringTable.Get(1247107094), StringTable.Get(1247109112));
		mWriter.WriteStartElement(StringTable.Get(1247377981));
		mWriter.WriteAttribute(StringTable.Get(1247777132), StringTable.Get(1247379522));
		mWriter.WriteAttribute(StringTable.Get(1247777186), StringTable.Get(1246923731));
		mWriter.WriteAttribute(StringTable.Get(1247777148), StringTable.Get(1246923649));
		mWriter.WriteAttribute(StringTable.Get(1247778745), StringTable.Get(1247379589));
		mWriter.WriteAttribute(StringTable.Get(1247377952), StringTable.Get(1247379747));
		mWriter.WriteAttribute(StringTable.Get(1247377936), StringTable.Get(1247379689));
		mWriter.WriteAttribute(StringTable.Get(1247800451), StringTable.Get(1246923703));
		mWriter.WriteAttribute(StringTable.Get(1247377921), StringTable.Get(1247379637));

		// The extra namespace is declared only when the save options ask for extended namespaces.
		if (GetExportContext().GetSaveOptions().UsesExtendedNamespaces())
			mWriter.WriteAttribute(StringTable.Get(1247377906), StringTable.Get(1247379471));

		// The flag is read while the root is still open, so a SetNamespaceRequired call has an
		// effect on the root only if it is made before Save reaches this point.
		if (IsNamespaceRequired())
			mWriter.WriteAttribute(StringTable.Get(1247584526), StringTable.Get(1246923613));

		WriteSmartTagNamespaces();

		// Three yes/no root attributes. Each one picks between the same two string table entries:
		// the first from macros or customizations, the second from embedded objects, the third
		// from OCX controls.
		mWriter.WriteAttribute(StringTable.Get(1247377890), HasPendingDefaultFont(mBufferedContext) ? StringTable.Get(1247739767) : StringTable.Get(1247037530));
		mWriter.WriteAttribute(StringTable.Get(1247377876), mBufferedSaveContext.HasEmbeddedObjects() ? StringTable.Get(1247739767) : StringTable.Get(1247037530));
		mWriter.WriteAttribute(StringTable.Get(1247377841), mBufferedSaveContext.HasOcxControls ? StringTable.Get(1247739767) : StringTable.Get(1247037530));
		mWriter.WriteAttribute(StringTable.Get(1247190620), StringTable.Get(1247190604));

		// The generator comment is optional and is governed by ExportGeneratorName in the save
		// options.
		if (mIdPreservingWriter.GetSaveOptions().ExportGeneratorName)
			mWriter.WriteComment(string.Format(StringTable.Get(1247641093), StringTable.Get(1247641068)));

		WriteSmartTagTypes();

		// Document properties, font table and frameset come before lists and styles in the output.
		DocumentInfoExporter.WriteDocumentProperties(mBufferedContext, mWriter, false);
		FontTableWriter.WriteFontTable(mBufferedContext, mWriter);
		FramesetWriter.WriteFrameset(mBufferedContext, mWriter, false, string.Empty);

		// The numbering part is written before the styles part, and styles before the OLE, macro
		// and background parts.
		WriteListPart();
		WriteStylesPart();

		// Div definitions are written only when the save context reports HTML divs.
		if (mBufferedSaveContext.HasHtmlDivs)
			DivsWriter.WriteDivs(mBufferedContext, mWriter);

		// Both the binary OLE part and the macro part return early when there is nothing to write.
		WriteDocOleData();
		writeVbaPart();

		WriteBackgroundPart(mBufferedContext.BackgroundShape, mWriter, this);

		// Settings are written through this exporter, which acts as their context; the extra
		// settings then use the same writer, returned by GetSettings.
		SettingsXmlWriter.WriteDocumentSettings(this);
		SettingsExtrasWriter.Write(GetSettings(), mBufferedSaveContext, false);

		mWriter.WriteStartElement(StringTable.Get(1247641024)); // body

		// Each top-level child is cast to Section, so a child of any other type throws
		// InvalidCastException here.
		for (Node node = mBufferedContext.FirstChild; node != null; node = node.NextSibling)
			WriteSection((Section)node);

		mWriter.EndElement(); // body

		// Closes the root and finishes the stream once every section has been written.
		mWriter.FinishDocument();
	}

	/// <summary>
	/// Declares the namespaces used by smart tags and custom XML.
	/// </summary>
	private void WriteSmartTagNamespaces()
	{
		// Each registered namespace becomes a root attribute whose name is formatted from a prefix
		// and its index. IsCustomXmlNamespace, indexed by that same number, chooses between two
		// prefixes. GetQualifiedName makes the same choice, so element names match these
		// declarations. Example: a custom XML uri at index 3 is declared with the custom prefix
		// and 3, and a smart tag in that uri later gets the same prefix and 3.
		foreach (KeyValuePair<string, int> pair in mBufferedSaveContext.SmartTagNamespaces)
		{
			string uri = pair.Key;
			int index = pair.Value;
			string prefix = mBufferedSaveContext.IsCustomXmlNamespace[index] ? StringTable.Get(1247113330) : StringTable.Get(1247612592);
			mWriter.WriteAttribute(string.Format(StringTable.Get(1247377830), prefix, index), uri);
		}
	}

	private void WriteSmartTagTypes()
	{
		// Writes one small element for each registered smart tag type, holding its uri and element
		// name.
		foreach (SmartTag smartTag in mBufferedSaveContext.SmartTagTypes.Values)
		{
			mWriter.WriteStartElement(StringTable.Get(1247377803));
			mWriter.WriteOptionalAttribute(StringTable.Get(1247377790), smartTag.Uri);
			mWriter.WriteOptionalAttribute(StringTable.Get(1247377761), smartTag.Element);
			mWriter.EndElement();
		}
	}

	private void WriteSection(Section section)
	{
		// Both fields are set before the body is visited, because WriteParagraphProperties
		// compares each paragraph with them. That comparison places section properties inside the
		// last paragraph of every section but the final one.
		mCurrentSection = section;
		mLastParagraph = section.Body.LastParagraph;

		mWriter.WriteStartElement(StringTable.Get(1247377756));
		section.Body.Accept(this);

		// The final section gets its properties after its body instead of inside a paragraph.
		if (mCurrentSection.IsLastSection())
			SectionPropertiesWriter.Write(mCurrentSection, this);

		mWriter.EndElement();
	}

	public override VisitorAction VisitTableStart(Table table)
	{
		// Table-level properties are taken from the first row's row properties, with the table
		// flag set.
		mWriter.WriteStartElement(StringTable.Get(1247640818));
		TablePropertiesWriter.WriteTableProperties(table.FirstRow.GetRowProperties(), true, false, this);
		// The grid is recomputed just before WriteTableGrid, so the grid written is the one
		// derived from the table at this moment.
		table.UpdateGrid();
		TableCellWriter.WriteTableGrid(mWriter, table);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitTableEnd(Table table)
	{
		// Closes the table element opened in VisitTableStart; rows and cells have already been
		// closed by their own End visits.
		mWriter.EndElement();
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitRowStart(Row row)
	{
		// Row properties use the same writer as table properties, with the first flag false.
		mWriter.WriteStartElement(StringTable.Get(1247640814));
		TablePropertiesWriter.WriteTableProperties(row.GetRowProperties(), false, false, this);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitRowEnd(Row row)
	{
		mWriter.EndElement();
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitCellStart(Cell cell)
	{
		// The cell element stays open until VisitCellEnd, so paragraphs in the cell are nested
		// inside it.
		mWriter.WriteStartElement(StringTable.Get(1247640761));
		TableCellFormatter.WriteCellProperties(cell.GetCellProperties(), this);
		return VisitorAction.Continue;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public override VisitorAction VisitOfficeMathStart(OfficeMath officeMath)
	{
		// The math object is written with its attributes; VisitOfficeMathEnd finishes it through
		// WriteEndAndFlush on the same writer.
		MathTextWriter.WriteMathObject(officeMath.GetMathObject(), officeMath.GetAttributes(), this);
		return VisitorAction.Continue;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public override VisitorAction VisitOfficeMathEnd(OfficeMath officeMath)
	{
		MathTextWriter.WriteEndAndFlush(mWriter);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitCellEnd(Cell cell)
	{
		mWriter.EndElement();
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitParagraphStart(Paragraph paragraph)
	{
		// The paragraph element stays open so its runs, fields and shapes are written inside it
		// after the properties.
		mWriter.WriteStartElement(StringTable.Get(1247640758));
		WriteParagraphProperties(paragraph);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitParagraphEnd(Paragraph paragraph)
	{
		mWriter.EndElement();
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitFieldStart(FieldStart fieldStart)
	{
		// Start, separator and end characters all go to the same field writer method, which tracks
		// the open fields that IsInsideField and IsInsideNestedField later report.
		mFieldWriter.VisitFieldChar(fieldStart);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitFieldSeparator(FieldSeparator fieldSeparator)
	{
		mFieldWriter.VisitFieldChar(fieldSeparator);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitFieldEnd(FieldEnd fieldEnd)
	{
		mFieldWriter.VisitFieldChar(fieldEnd);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitBookmarkStart(BookmarkStart bookmarkStart)
	{
		// A fresh id comes from the shared counter and is stored by name, so the matching
		// VisitBookmarkEnd writes the same id. Example: with the counter at 5, the start and the
		// later end both carry 5, and the counter moves to 6.
		int id = GetWarningCount();
		mBookmarkLinkedIds.Add(bookmarkStart.Name, id);

		// Bookmark starts and ends, comments and comment ranges all use this same element name and
		// differ only in the type attribute written after the id.
		mWriter.WriteStartElement(StringTable.Get(1247381165));
		mWriter.WriteAttributeValue(StringTable.Get(1247381102), id);
		mWriter.WriteOptionalAttribute(StringTable.Get(1247638805), StringTable.Get(1247381736));
		mWriter.WriteAttribute(StringTable.Get(1247640607), bookmarkStart.Name);

		// Column bookmarks are remembered so the end element can repeat their first and last
		// column.
		if (bookmarkStart.IsColumn())
		{
			mBookmarkNames.Add(bookmarkStart.Name, bookmarkStart);
			mWriter.WriteAttributeValue(StringTable.Get(1247377742), bookmarkStart.GetFirstColumn());
			mWriter.WriteAttributeValue(StringTable.Get(1247377724), bookmarkStart.GetLastColumn());
		}

		mWriter.EndElement();
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitBookmarkEnd(BookmarkEnd bookmarkEnd)
	{
		// The end looks up its id by name. When no start with that name has been visited, an
		// InvalidOperationException carrying the name is thrown.
		int id = mBookmarkLinkedIds[bookmarkEnd.Name];
		if (StringIntDictionary.IsMissingValue(id))
			throw new InvalidOperationException(bookmarkEnd.Name);

		mWriter.WriteStartElement(StringTable.Get(1247381165));
		mWriter.WriteAttributeValue(StringTable.Get(1247381102), id);
		mWriter.WriteOptionalAttribute(StringTable.Get(1247638805), StringTable.Get(1247381718));

		// Only column bookmarks were added to mBookmarkNames in VisitBookmarkStart; the column
		// range is written when this lookup yields a start.
		BookmarkStart bookmarkStart = mBookmarkNames[bookmarkEnd.Name];
		if (bookmarkStart != null)
		{
			mWriter.WriteAttributeValue(StringTable.Get(1247377742), bookmarkStart.GetFirstColumn());
			mWriter.WriteAttributeValue(StringTable.Get(1247377724), bookmarkStart.GetLastColumn());
		}

		mWriter.EndElement();
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitEditableRangeStart(EditableRangeStart editableRangeStart)
	{
		mWriter.WriteStartElement(StringTable.Get(1247638493));
		// Ids go through GetMappedId, so a range start and end with the same node id get the same
		// output id.
		mWriter.WriteAttributeValue(StringTable.Get(1247642654), GetMappedId(editableRangeStart.Id));

		if (editableRangeStart.IsColumn())
		{
			mWriter.WriteAttributeValue(StringTable.Get(1247377742), editableRangeStart.GetFirstColumn());
			mWriter.WriteAttributeValue(StringTable.Get(1247377724), editableRangeStart.GetLastColumn());
		}

		// The single user and the formatted editor group are added after the optional column
		// range.
		mWriter.WriteOptionalAttribute(StringTable.Get(1247638467), editableRangeStart.GetSingleUser());
		mWriter.WriteOptionalAttribute(StringTable.Get(1247638456), EnumMappings2.FormatEditorType(editableRangeStart.GetEditorGroup()));
		mWriter.WriteEndElement(StringTable.Get(1247638493));
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitEditableRangeEnd(EditableRangeEnd editableRangeEnd)
	{
		mWriter.WriteStartElement(StringTable.Get(1247638442));
		// Uses the same id mapping as the range start.
		mWriter.WriteAttributeValue(StringTable.Get(1247642654), GetMappedId(editableRangeEnd.Id));
		mWriter.WriteEndElement(StringTable.Get(1247638442));
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitSpecialChar(SpecialChar specialChar)
	{
		// Special characters are handed to the field handler, which writes them as run content.
		mFieldHandler.Write(specialChar);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitGroupShapeStart(GroupShape groupShape)
	{
		// Only top-level group shapes open a container. The element started by WriteShape stays
		// open for the child shapes until VisitGroupShapeEnd.
		if (groupShape.IsTopLevel)
			StartShapeContainer(groupShape);

		ShapeWriter3.WriteShape(groupShape, mWriter, this);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitGroupShapeEnd(GroupShape groupShape)
	{
		// Closes in reverse order of VisitGroupShapeStart: wrapping goes inside the shape element,
		// then the shape element is closed, then the container for top-level groups.
		ShapeWriter3.WriteWrapping(groupShape, mWriter);
		mWriter.EndElement();

		if (groupShape.IsTopLevel)
			EndShapeContainer(groupShape);

		return VisitorAction.Continue;
	}

	public override VisitorAction VisitShapeStart(Shape shape)
	{
		// Revision wrappers open first and close last in VisitShapeEnd, so they enclose the field,
		// the container and the shape element.
		WriteRevisionStarts(shape.GetRunProperties());

		// A shape that should be exported as an image has its type switched to Image for the rest
		// of the visit. The flag tells VisitShapeEnd to set the type back to OleControl.
		if (shape.ShouldExportAsImage())
		{
			mIsOleControlAsImage = true;
			shape.SetShapeType(ShapeType.Image);
		}
		else
		{
			mIsOleControlAsImage = false;
		}

		// Field shapes start a field in the field writer; VisitShapeEnd ends it after the
		// container is closed.
		if (shape.IsFieldShape())
			mFieldWriter.VisitShape(shape);

		if (shape.IsTopLevel)
			StartShapeContainer(shape);

		// Inline OLE controls of the two kinds matched by IsInlineOleControl get no shape element
		// here, and VisitShapeEnd skips the matching wrapping and close.
		if (!IsInlineOleControl(shape))
			ShapeWriter3.WriteShape(shape, mWriter, this);

		return VisitorAction.Continue;
	}

	public override VisitorAction VisitShapeEnd(Shape shape)
	{
		// Shapes with child nodes close two elements before the wrapping and the shape element
		// itself.
		if (shape.HasChildNodes)
		{
			mWriter.EndElement();
			mWriter.EndElement();
		}

		if (!IsInlineOleControl(shape))
		{
			ShapeWriter3.WriteWrapping(shape, mWriter);
			mWriter.EndElement();
		}

		// OLE data is written after the shape element is closed but before the container is
		// closed. The type is still Image at this point for a control exported as an image, so
		// WriteOleData writes nothing for it.
		if (shape.IsOleShape())
			WriteOleData(shape);

		if (shape.IsTopLevel)
			EndShapeContainer(shape);

		// The field ends only after the container is closed, mirroring the order used in
		// VisitShapeStart.
		if (shape.IsFieldShape())
			mFieldWriter.EndField();

		if (mIsOleControlAsImage)
			shape.SetShapeType(ShapeType.OleControl);

		WriteRevisionEnds(shape.GetRunProperties());
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitRun(Run run)
	{
		// Runs are dropped while the field writer reports it is inside a hyperlink start, so their
		// text never appears as ordinary run content.
		if (mFieldWriter.IsInsideHyperlinkStart())
			return VisitorAction.Continue;

		// Revision wrappers enclose the run that the field handler writes, with the same
		// properties used for opening and closing.
		WriteRevisionStarts(run.GetRunProperties());
		mFieldHandler.Write(run);
		WriteRevisionEnds(run.GetRunProperties());
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitSubDocument(SubDocument subDocument)
	{
		// A sub-document is written as a single element holding its link.
		mWriter.WriteStartElement(StringTable.Get(1247638251));
		mWriter.WriteOptionalAttribute(StringTable.Get(1247626420), subDocument.GetLink());
		mWriter.WriteEndElement(StringTable.Get(1247638251));
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitCommentStart(Comment comment)
	{
		// The comment is placed inside a run that the field handler opens with the comment's run
		// properties. VisitCommentEnd closes the inner element, the comment element, the handler's
		// run and the revisions, in reverse order.
		WriteRevisionStarts(comment.GetRunProperties());
		mFieldHandler.Write(comment.GetRunProperties(), comment.GetRunProperties(), false);

		mWriter.WriteStartElement(StringTable.Get(1247381165));
		// The id goes through GetMappedId, so a comment and its range markers that carry the same
		// Id get the same output id.
		mWriter.WriteAttributeValue(StringTable.Get(1247381102), GetMappedId(comment.Id));
		mWriter.WriteOptionalAttribute(StringTable.Get(1247381081), comment.Author);

		// A created date equal to DateTime.MinValue counts as absent and is not written.
		if (comment.GetCreatedDate() != DateTime.MinValue)
			mWriter.WriteValue(StringTable.Get(1247381064), comment.GetCreatedDate(), DateTimeKind.Unspecified);

		mWriter.WriteOptionalAttribute(StringTable.Get(1247638805), StringTable.Get(1247785044));
		mWriter.WriteOptionalAttribute(StringTable.Get(1247640567), comment.Initial);
		// This child element stays open, so the comment's paragraphs are written inside it.
		mWriter.WriteStartElement(StringTable.Get(1247381183));
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitCommentEnd(Comment comment)
	{
		// The two closes match the comment element and its content child opened in
		// VisitCommentStart.
		mWriter.EndElement();
		mWriter.EndElement();
		mFieldHandler.Close(comment.GetRunProperties());
		WriteRevisionEnds(comment.GetRunProperties());
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitCommentRangeStart(CommentRangeStart commentRangeStart)
	{
		// The range start is an empty element carrying only the mapped id and its type value.
		mWriter.WriteStartElement(StringTable.Get(1247381165));
		mWriter.WriteAttributeValue(StringTable.Get(1247381102), GetMappedId(commentRangeStart.Id));
		mWriter.WriteOptionalAttribute(StringTable.Get(1247638805), StringTable.Get(1247381694));
		mWriter.EndElement();
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitCommentRangeEnd(CommentRangeEnd commentRangeEnd)
	{
		// Uses the same element name and id mapping as the range start, with a different type
		// value.
		mWriter.WriteStartElement(StringTable.Get(1247381165));
		mWriter.WriteAttributeValue(StringTable.Get(1247381102), GetMappedId(commentRangeEnd.Id));
		mWriter.WriteOptionalAttribute(StringTable.Get(1247638805), StringTable.Get(1247381669));
		mWriter.EndElement();
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Maps a node id to an id that is unique in the output, assigning a new one on first use.
	/// </summary>
	private int GetMappedId(int id)
	{
		// mIdMap holds the output id for each node id. A slot that ChangeCounter reports as
		// unassigned gets the next value from the shared counter. Example: node id 12 seen first
		// when the counter is 7 maps to 7, and every later lookup of 12 returns 7 while the
		// counter moves on.
		int mappedId = mIdMap[id];
		if (!ChangeCounter.IsUnassigned(mappedId))
			return mappedId;

		mappedId = GetWarningCount();
		mIdMap[id] = mappedId;
		return mappedId;
	}

	public override VisitorAction VisitFootnoteStart(Footnote footnote)
	{
		// The note is written inside a run that the field handler opens with the note's run
		// properties. The handler also writes the note type before the note element is opened.
		WriteRevisionStarts(footnote.GetRunProperties());
		mFieldHandler.Write(footnote.GetRunProperties(), footnote.GetRunProperties(), false);

		switch (footnote.FootnoteType)
		{
			case FootnoteType.Footnote:
				mFieldHandler.Write(FootnoteType.Footnote);
				mWriter.WriteStartElement(StringTable.Get(1247636907));
				break;
			case FootnoteType.Endnote:
				mFieldHandler.Write(FootnoteType.Endnote);
				mWriter.WriteStartElement(StringTable.Get(1247636890));
				break;
			// Any type other than footnote or endnote throws InvalidOperationException before any
			// note element is opened.
			default:
				throw new InvalidOperationException(StringTable.Get(1246931401));
		}

		// The attribute is true when the note does not use automatic numbering. In that case
		// VisitFootnoteEnd writes the custom mark after closing the note element.
		mWriter.WriteBoolAttribute(StringTable.Get(1247377699), !footnote.IsAuto);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitFootnoteEnd(Footnote footnote)
	{
		// Closes the note element first, then adds the custom mark, then closes the handler's run
		// and the revisions.
		mWriter.EndElement();

		if (!footnote.IsAuto)
			WriteContext.WriteCustomMark(mWriter, footnote);

		mFieldHandler.Close(footnote.GetRunProperties());
		WriteRevisionEnds(footnote.GetRunProperties());
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitSmartTagStart(SmartTag smartTag)
	{
		// The element name is qualified with the same prefix choice used for the namespace
		// declarations, and each property becomes an attribute qualified the same way.
		mWriter.WriteStartElement(GetQualifiedName(StringTable.Get(1247113330), smartTag.Uri, smartTag.Element));

		foreach (CustomXmlProperty property in smartTag.Properties)
			mWriter.WriteOptionalAttribute(GetQualifiedName(StringTable.Get(1247113330), property.Uri, property.Name), property.Value);

		// Every smart tag element gets this on/off attribute set to true.
		mWriter.WriteOnOffAttribute(StringTable.Get(1247377687), true);
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Prefixes the name with the namespace index registered for the uri, if any.
	/// </summary>
	private string GetQualifiedName(string prefix, string uri, string name)
	{
		int index;
		// A uri that was never registered leaves the name unqualified. For a registered uri, the
		// format string combines a prefix, the index and the name; the caller's prefix is used
		// only for custom XML namespaces, and a fixed one otherwise.
		if (mBufferedSaveContext.SmartTagNamespaces.TryGetValue(uri, out index))
			return string.Format(StringTable.Get(1247377676), mBufferedSaveContext.IsCustomXmlNamespace[index] ? prefix : StringTable.Get(1247612592), index, name);

		return name;
	}

	public override VisitorAction VisitSmartTagEnd(SmartTag smartTag)
	{
		mWriter.EndElement();
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitAbsolutePositionTab(AbsolutePositionTab tab)
	{
		// Each absolute position tab raises a minor-formatting-loss warning, and then the base
		// visitor decides how traversal continues.
		Warn(WarningType.MinorFormattingLoss, StringTable.Get(1247377651));
		return base.VisitAbsolutePositionTab(tab);
	}

	public override VisitorAction VisitStructuredDocumentTagStart(StructuredDocumentTag sdt)
	{
		// Each structured document tag raises a minor-formatting-loss warning, and then the base
		// visitor handles it.
		Warn(WarningType.MinorFormattingLoss, StringTable.Get(1247377572));
		return base.VisitStructuredDocumentTagStart(sdt);
	}

	/// <summary>
	/// Writes background shape.
	/// </summary>
	private static void WriteBackgroundPart(Shape shape, ElementWriter4 writer, IResourceResolver resolver)
	{
		// Nothing is written unless the background shape is visible.
		if (Shape.IsBackgroundVisible(shape))
		{
			writer.WriteStartElement(StringTable.Get(1247377453));
			writer.WriteStartElement(StringTable.Get(1247643244));
			// The fill colour is formatted with two flags and written as a single attribute on the
			// colour element, which is closed at once.
			writer.WriteAttribute(StringTable.Get(1247377438), NumericConverter.FormatColor(shape.GetFillColor().GetColor(), false, true));
			writer.EndElement();
			// The shape is written with the extra true flag; the two EndElement calls after it
			// close the remaining open elements, the outer background element last.
			ShapeWriter3.WriteShape(shape, true, writer, resolver);
			writer.EndElement();
			writer.EndElement();
		}
	}

	/// <summary>
	/// Writes the binary data of the embedded objects.
	/// </summary>
	private void WriteDocOleData()
	{
		// Uses the same check as the root attribute in Save, so the attribute and this part appear
		// together. The entire OLE data stream is written as one named binary item inside a
		// wrapper element.
		if (!mBufferedSaveContext.HasEmbeddedObjects())
			return;

		mWriter.WriteStartElement(StringTable.Get(1247377422));
		mWriter.WriteStartElement(StringTable.Get(1247379443));
		mWriter.WriteOptionalAttribute(StringTable.Get(1247640607), StringTable.Get(1247380163));
		mWriter.WriteBinary(mIdPreservingWriter.GetOleDataStream());
		mWriter.EndElement();
		mWriter.EndElement();
	}

	/// <summary>
	/// Writes the macros and the customization data.
	/// </summary>
	private void writeVbaPart()
	{
		// Skipped when the document has neither macros nor customizations. The part is built in a
		// MemoryStream as an ASCII header followed by records, each a 32-bit tag, a 32-bit length
		// and a payload; the buffer is then written as one binary item.
		if (!HasPendingDefaultFont(mBufferedContext))
			return;

		mWriter.WriteStartElement(StringTable.Get(1247379427));
		mWriter.WriteStartElement(StringTable.Get(1247379443));
		mWriter.WriteOptionalAttribute(StringTable.Get(1247640607), StringTable.Get(1247380145));

		MemoryStream partStream = new MemoryStream();
		StreamHelper2.WriteAscii(StringTable.Get(1247379415), partStream);
		// The first record has length 4 and a payload of all bits set.
		StreamHelper2.WriteUInt32(0xF0010000u, partStream);
		StreamHelper2.WriteUInt32(4u, partStream);
		StreamHelper2.WriteUInt32(uint.MaxValue, partStream);

		if (mBufferedContext.HasMacros)
		{
			// The macros record is present only when the document has macros.
			StreamHelper2.WriteUInt32(0xF0070000u, partStream);

			// The VBA storage is saved into a stream, rewound so compression starts at its first
			// byte, and compressed with zlib.
			BinaryContainer container = new BinaryContainer(mBufferedContext.VbaProject.GetStorage());
			MemoryStream vbaStream = new MemoryStream();
			container.Save(vbaStream);
			vbaStream.Seek(0, SeekOrigin.Begin);
			byte[] compressedVbaStream = DeflateUtility.CompressStream(vbaStream, CompressionMode2.Zlib);

			byte[] certificateData = mBufferedContext.VbaProject.GetCertificateData();
			// A missing certificate is treated as zero bytes, so the length arithmetic and the
			// Write call below need no special case.
			if (certificateData == null)
				certificateData = new byte[0];

			// The record length counts the 16 bytes of the four fields written next, the
			// certificate, a 4-byte length and the compressed bytes. Example: with no certificate
			// and 1000 compressed bytes, the length is 16 + 0 + 4 + 1000 = 1020.
			StreamHelper2.WriteUInt32((uint)(16 + certificateData.Length + 4 + compressedVbaStream.Length), partStream);
			StreamHelper2.WriteUInt32(4u, partStream);
			StreamHelper2.WriteUInt32(4u, partStream);
			StreamHelper2.WriteUInt32((uint)certificateData.Length, partStream);
			StreamHelper2.WriteUInt32((uint)mBufferedContext.GetVbaFlags(), partStream);

			partStream.Write(certificateData, 0, certificateData.Length);

			// The length written here is that of the saved VBA stream, ahead of the compressed
			// bytes.
			StreamHelper2.WriteUInt32((uint)vbaStream.Length, partStream);
			partStream.Write(compressedVbaStream, 0, compressedVbaStream.Length);
		}

		if (HasPendingDefaultFont(mBufferedContext))
		{
			// The customization record stores the length of the array from CreateVbaCreatorData,
			// then the array itself.
			StreamHelper2.WriteUInt32(0xF00D0000u, partStream);
			byte[] creatorData = CreateVbaCreatorData();
			StreamHelper2.WriteUInt32((uint)creatorData.Length, partStream);
			partStream.Write(creatorData, 0, creatorData.Length);
		}

		// A closing record with length 4 and a fixed payload ends the part.
		StreamHelper2.WriteUInt32(0xF00B0000u, partStream);
		StreamHelper2.WriteUInt32(4u, partStream);
		StreamHelper2.WriteUInt32(0x78563412u, partStream);

		// The whole buffer is written as binary inside the two elements opened above.
		mWriter.WriteBinary(partStream);

		mWriter.EndElement();
		mWriter.EndElement();
	}

	/// <summary>
	/// Checks whether the document has macros or customization data to save.
	/// </summary>
	private static bool HasPendingDefaultFont(Document doc)
	{
		// Shared by the root attribute in Save, by the early return in writeVbaPart, and by the
		// customization record check inside it.
		return doc.HasMacros || doc.HasCustomizations();
	}

	/// <summary>
	/// Serializes the customization data with its header.
	/// </summary>
	private byte[] CreateVbaCreatorData()
	{
		MemoryStream stream = new MemoryStream();
		MacroStreamWriter dataSerializer = new MacroStreamWriter();

		// 16 bytes is the size of the header, it is written after the data.
		stream.Position = 16;

		// The size returned by the serializer becomes the second header field.
		int structureSize = dataSerializer.WriteMacros(mBufferedContext, new BinaryWriter(stream));

		stream.Position = 0;

		// The header holds four 32-bit values written from position 0: a fixed value, the
		// structure size, zero and the language id.
		StreamHelper2.WriteUInt32(268u, stream);
		StreamHelper2.WriteUInt32((uint)structureSize, stream);
		StreamHelper2.WriteUInt32(0u, stream);

		// LCID 0x409
		StreamHelper2.WriteUInt32(1033u, stream);

		// ToArray returns the whole buffer, header plus data, regardless of the current Position.
		return stream.ToArray();
	}

	/// <summary>
	/// Writes the lists.
	/// </summary>
	private void WriteListPart()
	{
		// The numbering part is skipped only when there are neither list definitions nor lists.
		// Picture bullets, definitions and lists follow in that order; levels point to bullets by
		// index, and lists point to definitions by index.
		if (mBufferedContext.Lists.GetListDefinitionCount() == 0 && mBufferedContext.Lists.Count == 0)
			return;

		mWriter.WriteStartElement(StringTable.Get(1247379398));

		writeShapeInNumberingPart();
		writeLvlOverrideInNumberingPart();
		writeNumPicInNumberingPart();

		mWriter.EndElement();
	}

	/// <summary>
	/// Writes the picture bullets.
	/// </summary>
	private void writeShapeInNumberingPart()
	{
		for (int i = 0; i < mBufferedContext.Lists.GetPictureBulletCount(); i++)
		{
			Shape shape = mBufferedContext.Lists.GetPictureBullet(i);

			mWriter.WriteStartElement(StringTable.Get(1247379376));
			// Each picture bullet's id is its loop index, the same number that list levels write
			// through GetPictureBulletIndex.
			mWriter.WriteAttributeValue(StringTable.Get(1247379354), i);
			mWriter.WriteStartElement(StringTable.Get(1247639334));
			ShapeWriter3.WriteShape(shape, mWriter, this);
			mWriter.EndElement();
			mWriter.EndElement();
			mWriter.EndElement();
		}
	}

	/// <summary>
	/// Writes the list definitions.
	/// </summary>
	private void writeLvlOverrideInNumberingPart()
	{
		// Definitions are numbered by their position in the collection. writeNumPicInNumberingPart
		// finds that same position with IndexOfListDefinition, so both loops depend on the same
		// collection order.
		for (int listIndex = 0; listIndex < mBufferedContext.Lists.GetListDefinitionCount(); listIndex++)
		{
			ListDefinition listDef = mBufferedContext.Lists.GetListDefinition(listIndex);

			mWriter.WriteStartElement(StringTable.Get(1247379330));
			mWriter.WriteAttributeValue(StringTable.Get(1247379314), listIndex);
			// The list id and the template code are written as hex text.
			mWriter.WriteValue(StringTable.Get(1247379296), ContentFormatter.FormatHex(listDef.GetListId()));
			mWriter.WriteValue(StringTable.Get(1247379283), ValueParser2.FormatEnum(listDef.GetMultiLevelType()));
			mWriter.WriteValue(StringTable.Get(1247634765), ContentFormatter.FormatHex(listDef.GetTemplateCode()));
			mWriter.WriteValue(StringTable.Get(1247640607), listDef.GetName());

			if (listDef.HasStyleLink())
				mWriter.WriteValue(StringTable.Get(1247634744), mIdPreservingWriter.GetStyleName(listDef.GetStyleIstd()));

			// A definition with a list style link writes only that link and no levels; otherwise
			// every level is written through writeListLevel.
			if (listDef.HasListStyleLink())
				mWriter.WriteValue(StringTable.Get(1247379279), mIdPreservingWriter.GetStyleName(listDef.GetStyleIstd()));
			else
				for (int lvlIndex = 0; lvlIndex < listDef.GetLevels().Count; lvlIndex++)
					writeListLevel(listDef.GetLevels()[lvlIndex]);

			mWriter.EndElement();
		}
	}

	/// <summary>
	/// Writes the lists with their level overrides.
	/// </summary>
	private void writeNumPicInNumberingPart()
	{
		foreach (List list in mBufferedContext.Lists)
		{
			// A list whose definition is not found (a negative index) is skipped entirely. Each
			// list that is written carries its ListId and the definition index.
			int listDefIndex = mBufferedContext.Lists.IndexOfListDefinition(list.GetListDefinition());
			if (listDefIndex >= 0)
			{
				mWriter.WriteStartElement(StringTable.Get(1247379249));
				mWriter.WriteAttributeValue(StringTable.Get(1247773663), list.ListId);
				mWriter.WriteValue(StringTable.Get(1247379244), listDefIndex);

				// Each override writes its level index, then a start value if it overrides the
				// start, then a full level if it overrides formatting.
				foreach (Item lo in list.GetOverrides())
				{
					mWriter.WriteStartElement(StringTable.Get(1247634687));
					mWriter.WriteAttributeValue(StringTable.Get(1247634659), lo.GetLevel().GetLevelIndex());

					if (lo.HasStartOverride)
						mWriter.WriteValue(StringTable.Get(1247634654), lo.StartAt, 0);

					if (lo.HasFormattingOverride)
						writeListLevel(lo.GetLevel());

					mWriter.EndElement();
				}

				mWriter.EndElement();
			}
		}
	}

	private void writeListLevel(ListLevel listLevel)
	{
		mWriter.WriteStartElement(StringTable.Get(1247634624));
		mWriter.WriteAttributeValue(StringTable.Get(1247634659), listLevel.GetLevelIndex());
		mWriter.WriteBoolAttribute(StringTable.Get(1247634620), listLevel.IsTentative);
		// Values are written only when they differ from a default: number style other than Arabic,
		// a restart level when one is set, a linked style istd other than 12287, and a trailing
		// character other than Tab.
		mWriter.WriteValue(StringTable.Get(1247634594), listLevel.StartAt);

		if (listLevel.NumberStyle != NumberStyle.Arabic)
			mWriter.WriteValue(StringTable.Get(1247379231), (int)listLevel.NumberStyle);

		if (listLevel.HasRestartAfterLevel())
			mWriter.WriteValue(StringTable.Get(1247634588), listLevel.RestartAfterLevel + 1);

		if (listLevel.GetLinkedStyleIstd() != 12287)
			mWriter.WriteValue(StringTable.Get(1247634561), mIdPreservingWriter.GetStyleName(listLevel.GetLinkedStyleIstd()));

		mWriter.WriteAttributeValue(StringTable.Get(1247634546), listLevel.IsLegal);

		if (listLevel.TrailingCharacter != ListTrailingCharacter.Tab)
			mWriter.WriteValue(StringTable.Get(1247634540), ValueParser2.FormatEnum(listLevel.TrailingCharacter));

		// The number format is written only when it has text, and it goes through
		// ContentFormatter.Format first.
		if (StringHelper.HasText(listLevel.NumberFormat))
		{
			mWriter.WriteStartElement(StringTable.Get(1247634527));
			mWriter.WriteAttribute(StringTable.Get(1247635672), ContentFormatter.Format(listLevel.NumberFormat));
			mWriter.EndElement();
		}

		if (listLevel.IsPictureBullet())
			mWriter.WriteValue(StringTable.Get(1247634511), listLevel.GetPictureBulletIndex());

		// The legacy setting is written as a name/value array holding the flag, the space and the
		// indent.
		if (listLevel.HasLegacy())
			mWriter.WriteValue(StringTable.Get(1247634480), new object[] { StringTable.Get(1247634480), listLevel.HasLegacy(), StringTable.Get(1247634465), listLevel.GetLegacySpace(), StringTable.Get(1247634453), listLevel.GetLegacyIndent() });

		mWriter.WriteValue(StringTable.Get(1247632376), ValueParser2.FormatEnum(listLevel.Alignment));

		// Paragraph properties are written before run properties, and both come last inside the
		// level element.
		ValueWriter.WriteContainer(listLevel.GetParagraphFormat(), this);
		FormatWriter.WriteRunProperties(listLevel.GetRunProperties(), listLevel.GetRunProperties(), this);

		mWriter.EndElement();
	}

	/// <summary>
	/// Writes the styles.
	/// </summary>
	private void WriteStylesPart()
	{
		mWriter.WriteStartElement(StringTable.Get(1247778718));
		mWriter.WriteValue(StringTable.Get(1247379211), FormatHelper.FormatInt(7));

		// Latent styles come before the defined styles inside the styles element.
		WriteLatentStyles();

		StyleCollection styles = mIdPreservingWriter.GetDocument().Styles;
		// Styles are written in collection order; writeDefinedStyle can skip individual ones.
		for (int i = 0; i < styles.Count; i++)
			writeDefinedStyle(styles[i]);

		mWriter.EndElement();
	}

	/// <summary>
	/// Writes the latent styles that differ from the default.
	/// </summary>
	private void WriteLatentStyles()
	{
		// The enclosing element carries the default semi-hidden flag and the maximum priority.
		StyleSheet latentStyles = mIdPreservingWriter.GetDocument().Styles.GetLatentStyles();

		mWriter.WriteStartElement(StringTable.Get(1247628141));
		mWriter.WriteOnOffAttribute(StringTable.Get(1247626740), latentStyles.GetSemiHidden());
		mWriter.WriteAttributeValue(StringTable.Get(1247379176), latentStyles.GetMaxPriority());

		for (int i = 0; i < latentStyles.GetStyleCount(); i++)
		{
			StyleOptions style = latentStyles.GetStyleAt(i);
			string styleName = WordEnumConverter.FormatStyleIdentifier(style.GetStyleId(), string.Empty);

			// Only entries whose id formats to a non-empty name and whose semi-hidden flag differs
			// from the default are written; entries equal to the default are left to the
			// attributes on the enclosing element.
			if (StringHelper.HasText(styleName) && style.GetIsSemiHidden() != latentStyles.GetSemiHidden())
			{
				mWriter.WriteStartElement(StringTable.Get(1247626614));
				mWriter.WriteAttribute(StringTable.Get(1247640607), styleName);
				mWriter.WriteOnOffAttribute(StringTable.Get(1247626585), style.GetIsSemiHidden());
				mWriter.EndElement();
			}
		}

		mWriter.EndElement();
	}

	private void writeDefinedStyle(Style style)
	{
		// A style rejected by the export check is skipped before any element is opened, so no
		// partial style element appears. The warning callback and the source are passed to that
		// check.
		if (!CharacterScripts.IsExportable(style, mWarningCallback, WarningSource.WordML))
			return;

		mWriter.WriteStartElement(StringTable.Get(1247636641));
		mWriter.WriteAttribute(StringTable.Get(1247638805), LineStyleParser.FormatStyleType(style.Type));

		// The four built-in default styles get one extra attribute; all other identifiers fall
		// through without it.
		switch (style.StyleIdentifier)
		{
			case StyleIdentifier.Normal:
			case StyleIdentifier.DefaultParagraphFont:
			case StyleIdentifier.TableNormal:
			case StyleIdentifier.NoList:
				mWriter.WriteAttribute(StringTable.Get(1247635935), StringTable.Get(1246911145));
				break;
		}

		// The style name comes from mIdPreservingWriter, looked up by the style's istd.
		mWriter.WriteAttribute(StringTable.Get(1247626473), mIdPreservingWriter.GetStyleName(style.GetIstd()));

		// The id is formatted from the built-in identifier, with the style name as the second
		// argument. When the two differ, the style's own name is written as an extra value.
		string styleId = WordEnumConverter.FormatStyleIdentifier(style.StyleIdentifier, style.Name);

		mWriter.WriteValue(StringTable.Get(1247640607), styleId);
		mWriter.WriteValue(StringTable.Get(1247626457), mIdPreservingWriter.GetDocument().Styles.GetUiName(style, false));

		if (style.Name != styleId)
			mWriter.WriteValue(StringTable.Get(1247379159), style.Name);

		// Base on style
		if (CharacterScripts.IsExportable(style.GetBaseIstd()))
			mWriter.WriteValue(StringTable.Get(1247626441), mIdPreservingWriter.GetStyleName(style.GetBaseIstd()));

		// Link Style
		if (style.GetLinkedIstd() != style.GetIstd() && CharacterScripts.IsExportable(style.GetLinkedIstd()))
			mWriter.WriteValue(StringTable.Get(1247626425), mIdPreservingWriter.GetStyleName(style.GetLinkedIstd()));

		// Next Style
		if (CharacterScripts.IsExportable(style.GetNextIstd()))
			mWriter.WriteValue(StringTable.Get(1247626420), mIdPreservingWriter.GetStyleName(style.GetNextIstd()));

		// The boolean flags are written one after another as attribute values.
		mWriter.WriteAttributeValue(StringTable.Get(1247626407), style.AutomaticallyUpdate);
		mWriter.WriteAttributeValue(StringTable.Get(1247626378), style.IsHidden());
		mWriter.WriteAttributeValue(StringTable.Get(1247626570), style.SemiHidden);
		mWriter.WriteAttributeValue(StringTable.Get(1247626585), style.Locked);
		mWriter.WriteAttributeValue(StringTable.Get(1247626363), style.IsPersonal());
		mWriter.WriteAttributeValue(StringTable.Get(1247626346), style.IsPersonalCompose());
		mWriter.WriteAttributeValue(StringTable.Get(1247626322), style.IsPersonalReply());

		// The rsid is written only when it is non-zero, and as hex text.
		if (style.GetRsid() != 0)
			mWriter.WriteValue(StringTable.Get(1247626308), ContentFormatter.FormatHex(style.GetRsid()));

		// Character styles write no paragraph properties. Paragraph-kind styles write their
		// expanded paragraph format, and other non-character styles write their own.
		if (style.Type != StyleType.Character)
			ValueWriter.WriteContainer(style.IsParagraphKind() ? style.GetExpanded(MeasureUnit2.Expanded) : style.GetParagraphFormat(), this);

		// For paragraph-kind styles, the run properties are replaced by the expanded set, theme
		// fonts are resolved, and values equal to mDefaultRunProperties are removed, so only
		// differences from the defaults built in Save are written. Other styles write their own
		// run properties unchanged.
		PropertyBag4 collection = style.GetRunProperties();
		if (style.IsParagraphKind())
		{
			collection = style.GetExpanded(ContentKey.Expanded);
			ResolveThemeFonts(collection);
			collection.RemoveDuplicatesOf(mDefaultRunProperties);
		}

		FormatWriter.WriteRunProperties(collection, style, this);

		// Table styles also write table, row and cell properties, followed by each defined
		// conditional style.
		if (style.Type == StyleType.Table)
		{
			TableStyle tableStyle = (TableStyle)style;
			TablePropertiesWriter.WriteTableProperties(tableStyle.GetTableProperties(), true, true, this);
			TablePropertiesWriter.WriteTableProperties(tableStyle.GetRowProperties(), false, true, this);
			TableCellFormatter.WriteCellProperties(tableStyle.GetCellProperties(), this);

			foreach (ConditionalStyle conditionalStyle in tableStyle.ConditionalStyles.GetDefinedStyles())
				WriteConditionalStyle(conditionalStyle);
		}

		mWriter.EndElement();
	}

	/// <summary>
	/// Replaces theme font references with the font names of the document theme.
	/// </summary>
	private void ResolveThemeFonts(PropertyBag4 properties)
	{
		// Only keys in BorderKeys are examined, and the value under each key that is present is
		// cast to ThemeFontReference. References that point at the theme are replaced, in the bag
		// passed in, by a reference built from the resolved font name; other values stay as they
		// are.
		Theme theme = GetDocument().GetTheme();

		foreach (int key in PropertyBag4.BorderKeys)
		{
			ThemeFontReference reference = properties.ContainsKey(key) ? (ThemeFontReference)properties[key] : null;
			if (reference != null && reference.IsThemeReference())
			{
				string fontName = ThemeFontReference.Resolve(reference, theme);
				properties.SetValue(key, ThemeFontReference.FromName(fontName));
			}
		}
	}

	private void WriteConditionalStyle(ConditionalStyle conditionalStyle)
	{
		// Each part is written only when the conditional style has it. Table properties are
		// written when either table or cell format is present, and cell properties follow row
		// properties, keeping the table, row, cell order used in writeDefinedStyle.
		mWriter.WriteStartElement(StringTable.Get(1247626295));
		mWriter.WriteOptionalAttribute(StringTable.Get(1247638805), WordEnumConverter.FormatConditionalStyleType(conditionalStyle.GetStyleType()));

		if (conditionalStyle.HasParagraphFormat())
			ValueWriter.WriteContainer(conditionalStyle.GetParagraphFormat(), this);

		if (conditionalStyle.HasRunFormat())
			FormatWriter.WriteRunProperties(conditionalStyle.GetRunFormat(), conditionalStyle.GetRunFormat(), this);

		if (conditionalStyle.HasTableFormat() || conditionalStyle.HasCellFormat())
			TablePropertiesWriter.WriteTableProperties(conditionalStyle.GetTableFormat(), true, true, this);

		if (conditionalStyle.HasRowFormat())
			TablePropertiesWriter.WriteTableProperties(conditionalStyle.GetRowFormat(), false, true, this);

		if (conditionalStyle.HasCellFormat())
			TableCellFormatter.WriteCellProperties(conditionalStyle.GetCellFormat(), this);

		mWriter.EndElement();
	}

	private void WriteOleData(Shape shape)
	{
		// Only OleObject and OleControl types write extra data; any other type writes nothing
		// here.
		switch (shape.ShapeType)
		{
			case ShapeType.OleObject:
				WriteOleObject(shape);
				break;
			case ShapeType.OleControl:
				WriteOleControl(shape);
				break;
		}
	}

	private void WriteOleObject(Shape shape)
	{
		// One element describes the object: link or embed, ProgId, shape name, and icon or content
		// display.
		OleFormat oleFormat = shape.OleFormat;

		mWriter.WriteStartElement(StringTable.Get(1247638024));
		mWriter.WriteOptionalAttribute(StringTable.Get(1247108765), oleFormat.IsLink ? StringTable.Get(1247638014) : StringTable.Get(1247637995));
		mWriter.WriteOptionalAttribute(StringTable.Get(1247637991), oleFormat.ProgId);
		mWriter.WriteOptionalAttribute(StringTable.Get(1247637970), ValueFormatter.GetShapeName(shape));
		mWriter.WriteOptionalAttribute(StringTable.Get(1247637964), oleFormat.OleIcon ? StringTable.Get(1247637933) : StringTable.Get(1247637939));

		if (oleFormat.IsLink)
		{
			string source;
			// The source combines the full name and the item when an item is present, and uses the
			// full name alone otherwise.
			if (StringHelper.HasText(oleFormat.SourceItem))
				source = string.Format(StringTable.Get(1247637914), oleFormat.SourceFullName, oleFormat.SourceItem);
			else
				source = oleFormat.SourceFullName;

			mWriter.WriteOptionalAttribute(StringTable.Get(1247387033), source);
			mWriter.WriteOptionalAttribute(StringTable.Get(1247637908), oleFormat.AutoUpdate ? StringTable.Get(1247637878) : StringTable.Get(1247637883));
			mWriter.WriteElement(StringTable.Get(1247637857), EnumTextCodec.FormatImageKind(oleFormat.GetLinkType()));
			mWriter.WriteAttributeValue(StringTable.Get(1247637840), oleFormat.IsLocked);
			// The update mode is written as a fixed prefix followed by the enum's ToString text.
			mWriter.WriteElement(StringTable.Get(1247379143), StringTable.Get(1247637801) + oleFormat.GetUpdateMode().ToString());
		}
		else
		{
			// Embedded objects add a label only when the format returns an OLE object.
			ITextFormatter oleObject = shape.OleFormat.GetOleObject();
			if (oleObject != null)
				mWriter.WriteOptionalAttribute(StringTable.Get(1247637799), OleContainerBuilder.FormatAsLabel(oleObject));
		}

		mWriter.EndElement();
	}

	private void WriteOleControl(Shape shape)
	{
		// Returns without any output when the shape has no control or the control has no options.
		ITextFormatter control = shape.GetOleControl();
		if (control == null)
			return;

		EmbeddedObjectSource source = control.GetOptions();
		if (source == null)
			return;

		// The container's Guid is parsed from the control's label; new Guid(string) throws
		// FormatException when the label is not in a Guid format.
		BinaryContainer container = new BinaryContainer(new Guid(control.GetLabel()));
		CompoundStorage storage = source.GetContainer();

		// Every storage entry except three names from the string table is copied into the
		// container. The container is then saved and written as a binary item, and the control
		// element refers to that item by its generated name.
		foreach (KeyValuePair<string, object> entry in storage)
		{
			string entryName = entry.Key;
			if (entryName != StringTable.Get(1247312029) && entryName != StringTable.Get(1247312014) && entryName != StringTable.Get(1247379112))
				container.GetEntries().Add(entry.Key, entry.Value);
		}

		MemoryStream stream = new MemoryStream();
		container.Save(stream);

		string binaryName = WriteBinaryItem(StringTable.Get(1247379099), StringTable.Get(1247685838), stream);

		mWriter.WriteStartElement(StringTable.Get(1247379090));
		mWriter.WriteOptionalAttribute(StringTable.Get(1247379086), binaryName);

		string controlName = control.GetText();
		// A non-empty control name is written twice, as two different attributes.
		if (StringHelper.HasText(controlName))
		{
			mWriter.WriteOptionalAttribute(StringTable.Get(1247642654), controlName);
			mWriter.WriteOptionalAttribute(StringTable.Get(1247640607), controlName);
		}

		// The class id is formatted with a format string from the string table and upper-cased,
		// after a fixed prefix.
		mWriter.WriteOptionalAttribute(StringTable.Get(1247379065), StringTable.Get(1247387054) + storage.GetClassId().ToString(StringTable.Get(1247031847)).ToUpper());

		// Floating controls also get a formatted style string and one fixed attribute.
		if (!shape.IsInline)
		{
			mWriter.WriteOptionalAttribute(StringTable.Get(1247637621), ContentFormatter.Format(shape));
			mWriter.WriteOptionalAttribute(StringTable.Get(1247379049), StringTable.Get(1247279686));
		}

		// Width and height are converted from points to twips, at 20 twips per point; a 72 pt wide
		// control becomes 1440.
		mWriter.WriteValue(StringTable.Get(1247785383), UnitConverter4.PointToTwips(shape.Width));
		mWriter.WriteValue(StringTable.Get(1247776050), UnitConverter4.PointToTwips(shape.Height));
		mWriter.WriteOptionalAttribute(StringTable.Get(1247379035), StringTable.Get(1247031850));
		mWriter.EndElement();
	}

	private void StartShapeContainer(ShapeBase shape)
	{
		// A run is opened through the field handler with the shape's run properties, then the
		// container element. EndShapeContainer closes them in reverse order.
		mFieldHandler.Write(shape.GetRunProperties(), shape, false);
		mWriter.WriteStartElement(StringTable.Get(1247639334));
	}

	private void EndShapeContainer(ShapeBase shape)
	{
		mWriter.EndElement();
		mFieldHandler.Close(shape.GetRunProperties());
	}

	private void WriteParagraphProperties(Paragraph paragraph)
	{
		ParagraphFormat3 paragraphFormat = paragraph.GetParagraphFormat();
		PropertyBag4 runProperties = paragraph.GetRunProperties();

		// For list items without a picture bullet, the escaped label text and the label font are
		// stored in fields, available through GetListLabelText and GetListLabelFontName while
		// TryWriteContainer runs. They are cleared right after, so later paragraphs never see old
		// values.
		if (paragraph.IsListItem() && !paragraph.GetListLevel().IsPictureBullet())
		{
			mListLabelText = CharEscaper.Escape(paragraph.ListLabel.GetLabelString());
			mListLabelFontName = paragraph.ListLabel.Font.Name;
		}

		// With table style expansion on, a paragraph in a cell uses expanded formats that include
		// table style values instead of its own formats.
		if (IsTableStyleExpansionEnabled() && paragraph.IsInCell)
		{
			paragraphFormat = paragraph.GetExpanded(MeasureUnit2.ExpandedWithTableStyle);
			runProperties = paragraph.GetExpanded(ContentKey.Expanded);
		}

		// Whether TryWriteContainer wrote anything is passed, negated, to the paragraph mark
		// writer. Both results then decide below whether the properties element needs closing.
		bool hasProperties = ValueWriter.TryWriteContainer(paragraphFormat, this);

		mListLabelText = null;
		mListLabelFontName = null;

		bool hasRunProperties = ParagraphMarkFormatWriter.GetInstance().WriteRunProperties(runProperties, paragraph, !hasProperties, this);
		hasProperties |= hasRunProperties;

		// The last paragraph of every section except the final one carries the section properties.
		// If nothing has opened the properties element yet, it is opened here so the section
		// properties land inside it, and one WriteEndElement then closes it. Example: a plain last
		// paragraph of section 1 of 2 gets a properties element holding only section properties.
		if (paragraph == mLastParagraph && !mCurrentSection.IsLastSection())
		{
			if (!hasProperties)
			{
				mWriter.WriteStartElement(StringTable.Get(1247639353));
				hasProperties = true;
			}

			SectionPropertiesWriter.Write(mCurrentSection, this);
		}

		if (hasProperties)
			mWriter.WriteEndElement(StringTable.Get(1247639353));
	}

	internal void WriteRevisionStarts(PropertyBag4 properties)
	{
		// Up to four revision wrappers open in a fixed order (delete, insert, format, move), each
		// with a fresh id from the shared counter. Format and move revisions also raise a
		// data-loss warning.
		if (properties.HasDeleteRevision())
			mWriter.WriteRevisionStart(properties.GetDeleteRevision(), GetWarningCount());

		if (properties.HasInsertRevision())
			mWriter.WriteInsertedRunStart(properties.GetInsertRevision(), GetWarningCount());

		if (properties.HasFormatRevision())
		{
			WarnRevisionLoss();
			mWriter.WriteParagraphRevision(properties.GetFormatRevision(), GetWarningCount());
		}

		if (properties.HasMoveRevision())
		{
			WarnRevisionLoss();
			mWriter.WriteRevisionText(properties.GetMoveRevision(), GetWarningCount());
		}
	}

	private void WarnRevisionLoss()
	{
		Warn(WarningType.DataLoss, StringTable.Get(1247379014));
	}

	internal void WriteRevisionEnds(PropertyBag4 properties)
	{
		// Closes one wrapper for each revision kind present, mirroring WriteRevisionStarts. Both
		// calls must see the same properties, or the element nesting goes out of balance.
		if (properties.HasDeleteRevision())
			mWriter.WriteEndRevision();

		if (properties.HasInsertRevision())
			mWriter.WriteEndRevision();

		if (properties.HasFormatRevision())
			mWriter.WriteEndRevision();

		if (properties.HasMoveRevision())
			mWriter.WriteEndRevision();
	}

	private static bool IsInlineOleControl(Shape shape)
	{
		// True only for an inline shape that is an OLE control whose control object is one of two
		// specific types. Every other case, including a null control, returns false.
		if (!shape.IsInline || !shape.IsOleControl())
			return false;

		ITextFormatter control = shape.GetOleControl();
		if (control == null)
			return false;

		return control is EmbeddedObjectSource || control is Forms2OleControl;
	}

	string ExportContext2.GetStyleName(int istd)
	{
		return mIdPreservingWriter.GetStyleName(istd);
	}

	/// <summary>
	/// The element writer itself serves as the settings writer used by SettingsExtrasWriter in
	/// Save.
	/// </summary>
	public ElementWriter4 GetSettings()
	{
		return mWriter;
	}

	public bool IsEnabled()
	{
		return false;
	}

	public ExportMode3 GetWarningInfo()
	{
		return ExportMode3.None;
	}

	public DocumentBase GetDocument()
	{
		return mBufferedContext;
	}

	/// <summary>
	/// Gets an id which is not used before.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public int GetWarningCount()
	{
		// The post-increment returns the current value and then advances the counter. Consecutive
		// calls on one exporter therefore return 0, 1, 2 and so on, because the int field starts
		// at 0.
		return mLinkedIdCounter++;
	}

	void ExportContext2.WriteHeaderFooter(HeaderFooter headerFooter)
	{
		// A header or footer linked to the previous section produces no output. Any other writes a
		// header or footer element, chosen by IsHeader, with a type attribute, and its content is
		// visited with this exporter.
		if (!headerFooter.IsLinkedToPrevious)
		{
			mWriter.WriteStartElement(headerFooter.IsHeader ? StringTable.Get(1247638969) : StringTable.Get(1247638833));
			mWriter.WriteOptionalAttribute(StringTable.Get(1247638805), FootnoteRuleMapper.FormatHeaderFooterType(headerFooter.HeaderFooterType, false));
			headerFooter.Accept(this);
			mWriter.EndElement();
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public void ApplyNoteOptions(BorderStyleTarget target, bool value)
	{
		// The same target and value are applied to the footnote options and then to the endnote
		// options.
		NoteSeparatorBuilder footnoteOptions = new NoteSeparatorBuilder(FootnoteType.Footnote, this);
		footnoteOptions.ApplyProperties(target, value);
		NoteSeparatorBuilder endnoteOptions = new NoteSeparatorBuilder(FootnoteType.Endnote, this);
		endnoteOptions.ApplyProperties(target, value);
	}

	/// <summary>
	/// No extra properties are written for this format.
	/// </summary>
	public void WriteExtraProperties(ExportContext2 context, PropertyBag4 properties)
	{
	}

	public string GetListLabelText()
	{
		return mListLabelText;
	}

	public string GetListLabelFontName()
	{
		return mListLabelFontName;
	}

	void IWarningSink2.Subscribe(PropertyBag4 properties)
	{
		// The default run format is written with a null item store.
		DefaultRunFormatWriter.GetInstance().WriteRunProperties(properties, (IItemStore)null, false, this);
	}

	internal void SetNamespaceRequired(bool value)
	{
		mIsNamespaceRequired = value;
	}

	internal bool IsNamespaceRequired()
	{
		return mIsNamespaceRequired;
	}

	internal ExportContext5 GetExportContext()
	{
		return mIdPreservingWriter;
	}

	IList<string> IResourceResolver.GetResourceNames()
	{
		// The list is created lazily on first request, and the same instance is returned after
		// that.
		if (mResourceNames == null)
			mResourceNames = new List<string>();

		return mResourceNames;
	}

	string IResourceResolver.ResolveImage(byte[] imageBytes)
	{
		// Images are cached by a key computed from their bytes, so identical image data is written
		// once and every later reference reuses the first name. Example: the same PNG used in
		// three shapes yields one binary item and the same name three times.
		CacheKey3 key = DigestHelper.ComputeKey(imageBytes);
		string name = resourceCache[key];
		if (name == null)
		{
			string prefix;
			string extension;
			BlockKind3 imageType = ByteTransform.DetectImageType(imageBytes);
			byte[] data = imageBytes;

			// EMF and WMF data are gzip-compressed, and PICT data is wrapped in a compound file
			// before writing. BMP and WebP share a prefix. Any other detected type throws
			// InvalidOperationException.
			switch (imageType)
			{
				case BlockKind3.Bmp:
					prefix = StringTable.Get(1247378891);
					extension = StringTable.Get(1247037170);
					break;
				case BlockKind3.WebP:
					prefix = StringTable.Get(1247378891);
					extension = StringTable.Get(1247036922);
					break;
				case BlockKind3.Jpeg:
					prefix = StringTable.Get(1247378882);
					extension = StringTable.Get(1247037093);
					break;
				case BlockKind3.Png:
					prefix = StringTable.Get(1247378873);
					extension = StringTable.Get(1247037142);
					break;
				case BlockKind3.Emf:
					prefix = StringTable.Get(1247378864);
					extension = StringTable.Get(1247378863);
					data = ValueFormatter.CompressGzip(imageBytes);
					break;
				case BlockKind3.Wmf:
					prefix = StringTable.Get(1247378853);
					extension = StringTable.Get(1247378844);
					data = ValueFormatter.CompressGzip(imageBytes);
					break;
				case BlockKind3.Pict:
					prefix = StringTable.Get(1247378826);
					extension = StringTable.Get(1247639247);
					data = ValueFormatter.BuildCompoundFile(imageBytes);
					break;
				default:
					throw new InvalidOperationException(StringTable.Get(1247378817));
			}

			// The name is cached only after the item has been written.
			name = WriteBinaryItem(prefix, extension, data);
			resourceCache.Add(key, name);
		}

		return name;
	}

	string IResourceResolver.ResolveUrl(string url)
	{
		return url;
	}

	string IResourceResolver.ResolveColor(ColorValue color)
	{
		// A null result from FormatColor means the colour could not be formatted. The warning text
		// is built from a copy whose alpha is the bitwise complement of the original within 8 bits
		// (0 becomes 255, 200 becomes 55), and null is still returned to the caller.
		string result = NumericConverter.FormatColor(color);
		if (result == null)
		{
			ColorValue opaqueColor = new ColorValue(~color.GetAlpha() & 255, color);
			string colorText = FormatHelper.FormatIntWidthF(opaqueColor.ToArgb());
			string message = string.Format(StringTable.Get(1247639175), StringTable.Get(1247034070), StringTable.Get(1247192155) + colorText);
			Warn(WarningType.MajorFormattingLoss, message);
		}

		return result;
	}

	string IResourceResolver.ResolveShapeName(int hash)
	{
		// The table is built on the first call by scanning every shape in the document, deep, for
		// names starting with a fixed prefix, keyed by ValueFormatter.HashName. Later calls reuse
		// it, and when two names share a hash, the later one in the scan wins.
		if (mShapeNamesByHash == null)
		{
			mShapeNamesByHash = new NodeList2<string>();
			foreach (Node node in GetDocument().GetChildNodes(NodeType.Shape, true))
			{
				string name = ((ShapeBase)node).Name;
				if (name.StartsWith(StringTable.Get(1247639091), StringComparison.Ordinal))
					mShapeNamesByHash[ValueFormatter.HashName(name)] = name;
			}
		}

		return mShapeNamesByHash[hash];
	}

	public SaveContext2 GetSaveContext()
	{
		return mBufferedSaveContext;
	}

	string IResourceResolver.GetNamespacePrefix()
	{
		return StringTable.Get(1247103169);
	}

	string IResourceResolver.GetBinaryDataPrefix()
	{
		return StringTable.Get(1247378753);
	}

	bool IResourceResolver.IsInsideField()
	{
		// Reports whether the field writer currently has any open field.
		return mFieldWriter.HasOpenFields();
	}

	internal bool IsInsideNestedField()
	{
		return mFieldWriter.IsNested();
	}

	internal string WriteBinaryItem(string prefix, string extension, MemoryStream stream)
	{
		// The stream overload copies the contents with ToArray and writes them through the byte
		// array overload.
		return WriteBinaryItem(prefix, extension, stream.ToArray());
	}

	/// <summary>
	/// Writes the data as a named binary item and returns its name.
	/// </summary>
	private string WriteBinaryItem(string prefix, string extension, byte[] data)
	{
		// Names are built from the prefix, a formatted counter value and the extension. The
		// counter starts at 1 and advances once per item. Example: the first item uses the number
		// formatted from 1, and the next item uses 2.
		string number = FormatHelper.FormatIntWidthE(mResourceCounter);
		mResourceCounter++;

		string name = string.Format(StringTable.Get(1247378748), prefix, number, extension);

		mWriter.WriteStartElement(StringTable.Get(1247379443));
		mWriter.WriteOptionalAttribute(StringTable.Get(1247640607), name);
		// The data is written base64-encoded inside its own named element.
		mWriter.WriteBase64(data, 0, data.Length);
		mWriter.EndElement();

		return name;
	}

	internal bool IsTableStyleExpansionEnabled()
	{
		return mExpandTableStyles;
	}

	private void SetTableStyleExpansion(bool value)
	{
		mExpandTableStyles = value;
	}

	/// <summary>
	/// Filled lazily by ResolveShapeName and kept for the rest of the save.
	/// </summary>
	private NodeList2<string> mShapeNamesByHash;
	private IList<string> mResourceNames;
	private FieldHandler mFieldHandler;
	private FieldWriter2 mFieldWriter;
	private ExportContext5 mIdPreservingWriter;
	private WordMlWriter2 mWriter;
	private Paragraph mLastParagraph;
	private Section mCurrentSection;
	/// <summary>
	/// Bookmark name to the id written on its start, read back by VisitBookmarkEnd.
	/// </summary>
	private StringIntDictionary mBookmarkLinkedIds;
	/// <summary>
	/// Holds only column bookmarks, so their ends can repeat the column range.
	/// </summary>
	private StringKeyedDictionary<BookmarkStart> mBookmarkNames;
	private Document mBufferedContext;
	/// <summary>
	/// The shared id counter behind GetWarningCount; it starts at 0.
	/// </summary>
	private int mLinkedIdCounter;
	/// <summary>
	/// Holds a value only while WriteParagraphProperties writes the paragraph format of a list
	/// item.
	/// </summary>
	private string mListLabelText;
	private string mListLabelFontName;
	/// <summary>
	/// Set in each VisitShapeStart and read in the matching VisitShapeEnd to restore the OleControl
	/// type.
	/// </summary>
	private bool mIsOleControlAsImage;
	private IWarningCallback mWarningCallback;
	private bool mIsNamespaceRequired;
	private SaveContext2 mBufferedSaveContext;
	private bool mExpandTableStyles;
	/// <summary>
	/// The resolved default run properties that paragraph-style run properties are compared
	/// against.
	/// </summary>
	private PropertyBag4 mDefaultRunProperties;
	/// <summary>
	/// Image digest to binary item name, so repeated images share one item.
	/// </summary>
	internal ByteArrayDictionary<string> resourceCache = new ByteArrayDictionary<string>();
	/// <summary>
	/// Starts at 1, so the first binary item gets the number formatted from 1.
	/// </summary>
	private int mResourceCounter = 1;
	/// <summary>
	/// Node id to output id, filled on first use by GetMappedId.
	/// </summary>
	private readonly ChangeCounter mIdMap = new ChangeCounter();
}
