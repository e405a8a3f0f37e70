/*
 * Adds inline StructuredDocumentTag controls of date, checkbox, plain text and drop-down type at
 * the builder's current position. InsertControl creates each tag, locks it when it is not
 * editable, copies a non-empty title into Title and Tag, and inserts it. CreateControl also sets
 * the type's default placeholder name when the tag shows placeholder text. The plain text path
 * uses InsertControl directly and replaces the tag's initial content with its own run.
 */
using ZenbeMex;

using ZenbeMex.Markup;
internal sealed class ContentControlWriter : ControlBuilderBase
{
	internal ContentControlWriter(ZenbeMex.DocumentBuilder builder, DocumentContext2 context)
		: base(builder, context)
	{
	}

	protected override void AddDateControl(string title, bool editable, string dateText, int size)
	{
		StructuredDocumentTag structuredDocumentTag = CreateControl(title, SdtType.Date, editable);
		structuredDocumentTag.DateDisplayFormat = DateFormatter2.dwnz();
		structuredDocumentTag.FullDate = DateFormatter2.dwoc(dateText);
	}

	protected override void AddCheckBoxControl(string title, bool defaultValue, bool editable, bool isChecked)
	{
		CreateControl(title, SdtType.Checkbox, editable).Checked = isChecked;
	}

	protected override void AddPlainTextControl(string title, string text, bool editable, int maxLength, string placeholder)
	{
		bool hasText = TextUtilities.HasContent(text);
		bool hasPlaceholder = TextUtilities.HasContent(placeholder);
		StructuredDocumentTag structuredDocumentTag = InsertControl(title, SdtType.PlainText, editable);
		structuredDocumentTag.PlaceholderName = (hasPlaceholder ? dokl().Document.fdfe().dtpd(placeholder) : GetDefaultPlaceholderName(SdtType.PlainText));
		// The size is read from the tag's initial Run before the next line clears the children;
		// the cast relies on that first child being a Run.
		int sizeInHalfPoints = ((Run)structuredDocumentTag.FirstChild).fgfg().dhce();
		structuredDocumentTag.GetChildNodes(NodeType.Any, isDeep: false).Clear();
		// With no text the placeholder becomes the run's text, even when the placeholder is empty
		// as well.
		Run run = new Run(dokl().Document, (!hasText) ? placeholder : text);
		dokm().adja(run.Font, dokl().CurrentParagraph.fhls());
		// Only a run showing the placeholder gets the size read above back through dhcf.
		if (!hasText && hasPlaceholder)
		{
			run.fgfg().dhcf(sizeInHalfPoints);
		}
		structuredDocumentTag.AppendChild(run);
		// A control with text presents it as real content, and one without presents the run as
		// placeholder.
		structuredDocumentTag.IsShowingPlaceholderText = !hasText;
	}

	protected override void AddDropDownControl(string title, bool editable, System.Collections.Generic.IEnumerable<ListEntry> items)
	{
		StructuredDocumentTag structuredDocumentTag = CreateControl(title, SdtType.DropDownList, editable);
		foreach (ListEntry item in items)
		{
			AddListItem(structuredDocumentTag, item.aufp(), item.aufr(), item.aufq());
		}
	}

	private StructuredDocumentTag CreateControl(string title, SdtType type, bool editable)
	{
		StructuredDocumentTag structuredDocumentTag = InsertControl(title, type, editable);
		if (structuredDocumentTag.IsShowingPlaceholderText)
		{
			structuredDocumentTag.PlaceholderName = GetDefaultPlaceholderName(type);
		}
		return structuredDocumentTag;
	}

	private StructuredDocumentTag InsertControl(string title, SdtType type, bool editable)
	{
		StructuredDocumentTag structuredDocumentTag = new StructuredDocumentTag(dokl().Document, type, MarkupLevel.Inline);
		// LockContents is the inverse of editable; an empty title leaves Title and Tag unset.
		structuredDocumentTag.LockContents = !editable;
		if (TextUtilities.HasContent(title))
		{
			structuredDocumentTag.Title = title;
			structuredDocumentTag.Tag = title;
		}
		dokm().adja(structuredDocumentTag.ContentsFont, dokl().CurrentParagraph.fhls());
		dokl().InsertNode(structuredDocumentTag);
		return structuredDocumentTag;
	}

	private string GetDefaultPlaceholderName(SdtType type)
	{
		return dokl().Document.fdfe().dtpb(type).Name;
	}

	private static void AddListItem(StructuredDocumentTag tag, string displayText, string value, bool selected)
	{
		// An item with neither value nor display text is dropped, and a missing value falls back
		// to the display text.
		if (!TextUtilities.HasContent(value) && !TextUtilities.HasContent(displayText))
		{
			return;
		}
		if (!TextUtilities.HasContent(value))
		{
			value = displayText;
		}
		SdtListItem sdtListItem = (TextUtilities.HasContent(displayText) ? new SdtListItem(displayText, value) : new SdtListItem(value));
		tag.ListItems.Add(sdtListItem);
		// The first item added is always selected, and each later item flagged selected takes
		// over, so for A, B (selected), C (selected) the last one, C, ends selected.
		if (selected || tag.ListItems.Count == 1)
		{
			tag.ListItems.SelectedValue = sdtListItem;
		}
	}
}
