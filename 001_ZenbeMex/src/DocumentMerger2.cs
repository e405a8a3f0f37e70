/*
 * Appends whole source documents to a destination one at a time, importing each source's sections
 * with source formatting through a NodeImporter whose options are fixed once in the static
 * constructor. Before each import, MergeDocuments pads the destination's end with a paragraph in
 * two cases and, when the destination counts as empty, copies a compatibility value from the
 * source. AppendSections then imports the sections, relinks or trims headers and footers, and
 * brings over the footnote separator and a form-field setting only when the imported content needs
 * them. Last, it handles structured tags collected during import.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Markup;
using ZenbeMex.Notes;

internal sealed class DocumentMerger2
{
	private sealed class FieldTypeFilter : IFieldCharCheck
	{
		private readonly FieldType[] fieldTypes;

		public FieldTypeFilter(params FieldType[] fieldTypes)
		{
			ArgumentGuard.Require(fieldTypes, StringTable2.Lookup(-2076772869));
			this.fieldTypes = fieldTypes;
		}
	}

	/// <summary>
	/// Bound to one source/destination pair, and SourceDocument and DestinationDocument read both
	/// documents back from it, so each source needs its own merger.
	/// </summary>
	private readonly NodeImporter importer;

	private static readonly ImportFormatOptions ImportOptions;

	/// <summary>
	/// Passed to every section import, it records footnotes, form fields and structured tags in the
	/// imported content for the checks after the loop.
	/// </summary>
	private readonly NodeTagVisitor tagVisitor = new NodeTagVisitor();

	private DocumentMerger2(DocumentBase destination, DocumentBase source)
	{
		importer = new NodeImporter(source, destination, ImportFormatMode.KeepSourceFormatting, ImportOptions);
	}

	static DocumentMerger2()
	{
		ImportFormatOptions importFormatOptions = new ImportFormatOptions();
		importFormatOptions.ffyc(true);
		importFormatOptions.IgnoreHeaderFooter = false;
		importFormatOptions.IgnoreTextBoxes = false;
		importFormatOptions.KeepSourceNumbering = true;
		ImportOptions = importFormatOptions;
	}

	internal static void MergeDocuments(Document destination, Document[] sources)
	{
		foreach (Document document in sources)
		{
			DocumentMerger2 merger = new DocumentMerger2(destination, document);
			EnsureTrailingParagraph(destination);
			if (IsEmpty(destination))
			{
				destination.fcyf().bydq = document.CompatibilityOptions.figo();
			}
			EnsureParagraphAfterShape(destination);
			merger.AppendSections();
		}
	}

	private void AppendSections()
	{
		// Stays empty until a section that unlinks; a linked section before that removes nothing.
		UniqueSet<HeaderFooterType> unlinkedTypes = new UniqueSet<HeaderFooterType>();
		// The same FieldNumPages filter runs over the destination's existing headers and footers
		// here and over each imported section after it is appended.
		FieldTypeFilter filter = new FieldTypeFilter(new FieldType[1] { FieldType.FieldNumPages });
		ProcessHeadersFooters(DestinationDocument(), filter);
		Section lastSection = DestinationDocument().LastSection;
		foreach (Section item in SourceDocument().Sections)
		{
			// A deep import; tagVisitor sees each imported node, which is what HasFootnote,
			// HasFormField and GetStructuredTags later report on.
			Section section = (Section)importer.fhbg(item, true, tagVisitor);
			DestinationDocument().AppendChild(section);
			if (item.figc())
			{
				// The section is already appended, so the types gathered from the whole
				// destination include its own. The section also starts on a new page with page
				// numbering restarted.
				unlinkedTypes = UnlinkHeadersFooters(section.HeadersFooters);
				section.PageSetup.SectionStart = SectionStart.NewPage;
				section.PageSetup.RestartPageNumbering = true;
			}
			else
			{
				// Walks backwards because RemoveAt shifts later items; a linked header/footer is
				// removed only when ehts reports its type in unlinkedTypes, and that type is then
				// passed to ehtt.
				for (int index = section.HeadersFooters.Count - 1; index >= 0; index--)
				{
					HeaderFooter headerFooter = section.HeadersFooters[index];
					if (headerFooter.IsLinkedToPrevious && unlinkedTypes.ehts(headerFooter.HeaderFooterType))
					{
						unlinkedTypes.ehtt(headerFooter.HeaderFooterType);
						section.HeadersFooters.RemoveAt(index);
					}
				}
				// The distance is zeroed only when neither this section nor the earlier sections
				// it inherits from have header content (see HasInheritedContent).
				if (!HasHeaderContent(section))
				{
					section.PageSetup.HeaderDistance = 0.0;
				}
				if (!HasFooterContent(section))
				{
					section.PageSetup.FooterDistance = 0.0;
				}
			}
			ProcessHeadersFooters(section, filter);
		}
		FootnoteSeparator footnoteSeparator = DestinationDocument().FootnoteSeparators[FootnoteSeparatorType.FootnoteSeparator];
		FootnoteSeparator sourceSeparator = SourceDocument().FootnoteSeparators[FootnoteSeparatorType.FootnoteSeparator];
		// The separator is imported only when the source has one, the imported content has a
		// footnote and the two separators differ; the form-field value only when a form field was
		// imported and the two byci values differ.
		bool importSeparator = sourceSeparator != null && tagVisitor.HasFootnote() && !SeparatorsMatch(footnoteSeparator, sourceSeparator);
		bool copyFormFieldSetting = tagVisitor.HasFormField() && DestinationDocument().fcyf().byci != SourceDocument().fcyf().byci;
		if (importSeparator | copyFormFieldSetting)
		{
			SectionScopeVisitor scopeVisitor = new SectionScopeVisitor(lastSection);
			DestinationDocument().Accept(scopeVisitor);
			if (importSeparator && !scopeVisitor.IsFootnoteSeen())
			{
				FootnoteSeparator importedSeparator = (FootnoteSeparator)importer.ImportNode(sourceSeparator, true);
				importedSeparator.fgyy(DestinationDocument());
				DestinationDocument().FootnoteSeparators.fhcs(importedSeparator);
			}
			if (copyFormFieldSetting && !scopeVisitor.IsFormFieldSeen())
			{
				DestinationDocument().fcyf().byci = SourceDocument().fcyf().byci;
			}
		}
		ProcessStructuredTags();
		importer.fhbj();
	}

	private static void ProcessHeadersFooters(Document document, FieldTypeFilter filter)
	{
		foreach (Node node in document.Sections)
		{
			ProcessHeadersFooters((Section)node, filter);
		}
	}

	private static void ProcessHeadersFooters(Section section, FieldTypeFilter filter)
	{
		foreach (HeaderFooter item in section.HeadersFooters)
		{
			ExportHelper.bqlo(new NodeRange(item, item), filter);
		}
	}

	/// <summary>
	/// With no destination separator they match only if the source has none; AppendSections never
	/// passes a null source, so a missing destination separator leads to an import.
	/// </summary>
	private static bool SeparatorsMatch(FootnoteSeparator destination, FootnoteSeparator source)
	{
		if (destination != null)
		{
			return destination.fhcq(source);
		}
		return source == null;
	}

	private static bool HasHeader(UniqueSet<HeaderFooterType> types)
	{
		foreach (HeaderFooterType item in types)
		{
			switch (item)
			{
			case HeaderFooterType.HeaderEven:
			case HeaderFooterType.HeaderFirst:
			case HeaderFooterType.HeaderPrimary:
				return true;
			}
		}
		return false;
	}

	private static bool HasFooter(UniqueSet<HeaderFooterType> types)
	{
		foreach (HeaderFooterType item in types)
		{
			switch (item)
			{
			case HeaderFooterType.FooterFirst:
			case HeaderFooterType.FooterEven:
			case HeaderFooterType.FooterPrimary:
				return true;
			}
		}
		return false;
	}

	private static UniqueSet<HeaderFooterType> CollectHeaderFooterTypes(Document document)
	{
		UniqueSet<HeaderFooterType> types = new UniqueSet<HeaderFooterType>();
		foreach (Node node in document.Sections)
		{
			foreach (HeaderFooterType type in CollectHeaderFooterTypes((Section)node))
			{
				types.Add(type);
			}
		}
		return types;
	}

	private static UniqueSet<HeaderFooterType> CollectHeaderFooterTypes(Section section)
	{
		UniqueSet<HeaderFooterType> types = new UniqueSet<HeaderFooterType>();
		foreach (HeaderFooter item in section.HeadersFooters)
		{
			types.Add(item.HeaderFooterType);
		}
		return types;
	}

	/// <summary>
	/// Types come from the whole destination, so a type used in any section gets an unlinked copy
	/// here. For example, if an earlier section has HeaderEven and this one does not, HeaderEven is
	/// unlinked and returned to AppendSections.
	/// </summary>
	private UniqueSet<HeaderFooterType> UnlinkHeadersFooters(HeaderFooterCollection headersFooters)
	{
		HeaderFooter headerFooter = null;
		UniqueSet<HeaderFooterType> unlinkedTypes = new UniqueSet<HeaderFooterType>();
		UniqueSet<HeaderFooterType> headerFooterTypes = CollectHeaderFooterTypes(DestinationDocument());
		if (!headersFooters.ffxd() && HasHeader(headerFooterTypes))
		{
			headersFooters.ffxf().PageSetup.HeaderDistance = 0.0;
		}
		if (!headersFooters.ffxe() && HasFooter(headerFooterTypes))
		{
			headersFooters.ffxf().PageSetup.FooterDistance = 0.0;
		}
		foreach (HeaderFooterType item in headerFooterTypes)
		{
			headerFooter = headersFooters[item];
			if (headerFooter == null || headerFooter.IsLinkedToPrevious)
			{
				headersFooters.LinkToPrevious(item, false);
				unlinkedTypes.Add(item);
				// Read again after unlinking, because the value read before may have been null;
				// the two fhfb() writes then act on this section's own copy.
				headerFooter = headersFooters[item];
				headerFooter.FirstParagraph.fhfb()[190] = 0;
				headerFooter.FirstParagraph.fhfb()[130] = BoolValueWrapper.dhmb;
			}
		}
		return unlinkedTypes;
	}

	/// <summary>
	/// Searches back through previous sibling sections for the first one with a non-empty
	/// header/footer of this type, and that one alone decides. Example: section 3 has none, section
	/// 2 has one holding only an empty paragraph, and section 1 has text; the result is false
	/// because the search stops at section 2. A single child with FirstParagraph null also gives
	/// false.
	/// </summary>
	private static bool HasInheritedContent(Section section, HeaderFooterType type)
	{
		while (section != null)
		{
			HeaderFooter headerFooter = section.HeadersFooters[type];
			section = (Section)section.PreviousSibling;
			if (headerFooter == null || !headerFooter.HasChildNodes)
			{
				continue;
			}
			if (headerFooter.Count > 1)
			{
				return true;
			}
			if (headerFooter.FirstParagraph != null)
			{
				return headerFooter.FirstParagraph.HasChildNodes;
			}
			return false;
		}
		return false;
	}

	private static bool HasHeaderContent(Section section)
	{
		if (!HasInheritedContent(section, HeaderFooterType.HeaderFirst) && !HasInheritedContent(section, HeaderFooterType.HeaderPrimary))
		{
			return HasInheritedContent(section, HeaderFooterType.HeaderEven);
		}
		return true;
	}

	private static bool HasFooterContent(Section section)
	{
		if (!HasInheritedContent(section, HeaderFooterType.FooterFirst) && !HasInheritedContent(section, HeaderFooterType.FooterPrimary))
		{
			return HasInheritedContent(section, HeaderFooterType.FooterEven);
		}
		return true;
	}

	private static void EnsureTrailingParagraph(Document document)
	{
		if (document.LastSection == null || document.LastSection.Body == null)
		{
			return;
		}
		Paragraph lastParagraph = document.LastSection.Body.LastParagraph;
		if (lastParagraph != null && !lastParagraph.fhgd() && lastParagraph.fhfa().emkn() == ParagraphAlignment.Justify)
		{
			Paragraph node = new Paragraph(document);
			node.fhfa().emld(0);
			node.fhfa().emlb(0);
			node.fhfb().afhd(0);
			node.fhfb().afgo(0);
			document.LastSection.Body.AppendChild(node);
		}
	}

	private void ProcessStructuredTags()
	{
		foreach (StructuredDocumentTag item in tagVisitor.GetStructuredTags())
		{
			ProcessTitleMapping(item);
		}
	}

	/// <summary>
	/// The destination title is swapped for the source's only around fgxd() and Delete(), then
	/// restored. The swap has to come before fgxd().
	/// </summary>
	private void ProcessTitleMapping(StructuredDocumentTag tag)
	{
		if (tag.XmlMapping.fgxf() == StringTable2.Lookup(-2076958678))
		{
			string title = DestinationDocument().BuiltInDocumentProperties.Title;
			DestinationDocument().BuiltInDocumentProperties.Title = SourceDocument().BuiltInDocumentProperties.Title;
			tag.XmlMapping.fgxd();
			tag.XmlMapping.Delete();
			DestinationDocument().BuiltInDocumentProperties.Title = title;
		}
	}

	private static void EnsureParagraphAfterShape(Document document)
	{
		if (document.LastSection != null)
		{
			Paragraph lastParagraph = document.LastSection.Body.LastParagraph;
			if (lastParagraph != null && lastParagraph.GetChild(NodeType.Shape, 0, true) is Shape shape && shape.feoh() && shape.RelativeVerticalPosition == RelativeVerticalPosition.Paragraph)
			{
				lastParagraph.ParentNode.AppendChild(new Paragraph(document));
			}
		}
	}

	/// <summary>
	/// Empty means no sections, or a single section with neither ffxd() nor ffxe() true whose body
	/// is missing or holds only fhgd() paragraphs and bookmark marks. A second section, a table or
	/// any other paragraph makes it non-empty.
	/// </summary>
	private static bool IsEmpty(Document document)
	{
		if (document.FirstSection == null)
		{
			return true;
		}
		if (document.Count > 1)
		{
			return false;
		}
		if (document.FirstSection.HeadersFooters.ffxd() || document.FirstSection.HeadersFooters.ffxe())
		{
			return false;
		}
		if (document.FirstSection.Body == null)
		{
			return true;
		}
		foreach (Node current in document.FirstSection.Body)
		{
			switch (current.NodeType)
			{
			default:
				return false;
			case NodeType.Paragraph:
				if (((Paragraph)current).fhgd())
				{
					continue;
				}
				return false;
			case NodeType.BookmarkStart:
			case NodeType.BookmarkEnd:
				// break leaves only the switch, so bookmark marks are skipped and the loop
				// continues.
				break;
			}
		}
		return true;
	}

	private Document SourceDocument()
	{
		return (Document)importer.fhbm().dcss();
	}

	private Document DestinationDocument()
	{
		return (Document)importer.fhbm().dcst();
	}
}
