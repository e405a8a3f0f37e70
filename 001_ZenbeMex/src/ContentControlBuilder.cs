/*
 * Inserts inline structured document tags (date, checkbox, plain text, drop-down list) at the
 * document builder's current position. Every setter starts from CreateTag, which creates the tag,
 * locks its contents when the field is not editable, copies a valid title into both Title and Tag,
 * applies the current paragraph's formatting to the tag's font and inserts the tag.
 * CreateTagWithPlaceholder adds a type-based placeholder name when the new tag is showing
 * placeholder text. The plain-text setter instead replaces the tag's children with a single run.
 */
using System.Collections.Generic;

internal sealed class ContentControlBuilder : xfl
{
    internal ContentControlBuilder(ZenbeMex.DocumentBuilder builder, BitStream stream) : base(builder, stream)
    {
    }

    protected override void SetDate(string title, bool editable, string date, int option)
    {
        // The display format comes from NumberFormatter3.dxgo and the date string is converted by
        // dxgr.
        ZenbeMex.Markup.StructuredDocumentTag tag = this.CreateTagWithPlaceholder(title, ZenbeMex.Markup.SdtType.Date, editable);
        tag.DateDisplayFormat = NumberFormatter3.dxgo();
        tag.FullDate = NumberFormatter3.dxgr(date);
    }

    protected override void SetCheckbox(string title, bool flag, bool editable, bool isChecked)
    {
        this.CreateTagWithPlaceholder(title, ZenbeMex.Markup.SdtType.Checkbox, editable).Checked = isChecked;
    }

    protected override void SetPlainText(string title, string text, bool editable, int option, string placeholder)
    {
        bool hasText = StringHelper.IsValid(text);
        bool hasPlaceholder = StringHelper.IsValid(placeholder);
        // Uses plain CreateTag because the placeholder name below depends on whether a custom
        // placeholder string was passed.
        ZenbeMex.Markup.StructuredDocumentTag tag = this.CreateTag(title, ZenbeMex.Markup.SdtType.PlainText, editable);
        tag.PlaceholderName = hasPlaceholder ?
            this.ezjv().Document.fcyi().bzbb(placeholder) :
            this.GetPlaceholderName(ZenbeMex.Markup.SdtType.PlainText);
        // Read from the tag's initial first run before the Clear below removes it, so the value
        // can be reapplied when only a placeholder is shown; that first child must be a Run for
        // the cast to succeed.
        int styleValue = ((ZenbeMex.Run)tag.FirstChild).ffyk().afgr();
        tag.GetChildNodes(ZenbeMex.NodeType.Any,
            false).Clear();
        ZenbeMex.Run run = new ZenbeMex.Run((ZenbeMex.DocumentBase)this.ezjv().Document,
            hasText ? text : placeholder);
        this.ezjw().edyp(run.Font, this.ezjv().CurrentParagraph.fhey());
        // Only when text is missing and a placeholder was given does the new run get the saved
        // value; with text present it keeps the formatting applied above.
        if (!hasText & hasPlaceholder)
        {
            run.ffyk().afgs(styleValue);
        }
        tag.AppendChild(run);
        // True whenever text is not valid, including when the run holds the custom placeholder
        // string.
        tag.IsShowingPlaceholderText = !hasText;
    }

    protected override void SetDropDown(string title, bool editable, System.Collections.Generic.IEnumerable<jkv> items)
    {
        ZenbeMex.Markup.StructuredDocumentTag tag = this.CreateTagWithPlaceholder(title, ZenbeMex.Markup.SdtType.DropDownList, editable);
        foreach (jkv item in items)
        {
            AddListItem(tag, item.cgvd(), item.cgvf(), item.cgve());
        }
    }

    private ZenbeMex.Markup.StructuredDocumentTag CreateTagWithPlaceholder(string title, ZenbeMex.Markup.SdtType type, bool editable)
    {
        ZenbeMex.Markup.StructuredDocumentTag tag = this.CreateTag(title, type, editable);
        // A tag that is not showing placeholder text keeps its default placeholder name.
        if (tag.IsShowingPlaceholderText)
        {
            tag.PlaceholderName = this.GetPlaceholderName(type);
        }
        return tag;
    }

    private ZenbeMex.Markup.StructuredDocumentTag CreateTag(string title, ZenbeMex.Markup.SdtType type, bool editable)
    {
        ZenbeMex.Markup.StructuredDocumentTag tag = new ZenbeMex.Markup.StructuredDocumentTag(
            (ZenbeMex.DocumentBase)this.ezjv().Document, type, ZenbeMex.Markup.MarkupLevel.Inline);
        tag.LockContents = !editable;
        if (StringHelper.IsValid(title))
        {
            tag.Title = title;
            tag.Tag = title;
        }
        this.ezjw().edyp(tag.ContentsFont, this.ezjv().CurrentParagraph.fhey());
        this.ezjv().InsertNode(tag);
        return tag;
    }

    private string GetPlaceholderName(ZenbeMex.Markup.SdtType type)
    {
        return this.ezjv().Document.fcyi().bzaz(type).Name;
    }

    private static void AddListItem(ZenbeMex.Markup.StructuredDocumentTag tag, string displayText, string value,
        bool selected)
    {
        // Items with neither a value nor display text are skipped entirely.
        if (!StringHelper.IsValid(value) && !StringHelper.IsValid(displayText))
        {
            return;
        }
        // Value falls back to display text, so display "Red" with an empty value becomes an item
        // with text and value "Red".
        if (!StringHelper.IsValid(value))
        {
            value = displayText;
        }
        ZenbeMex.Markup.SdtListItem item = StringHelper.IsValid(displayText) ?
            new ZenbeMex.Markup.SdtListItem(displayText, value) :
            new ZenbeMex.Markup.SdtListItem(value);
        tag.ListItems.Add(item);
        // The first item added is always selected, and any later item flagged selected replaces
        // it, so the last flagged item wins.
        if (selected || tag.ListItems.Count == 1)
        {
            tag.ListItems.SelectedValue = item;
        }
    }
}
