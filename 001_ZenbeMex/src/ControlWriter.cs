/*
 * Turns a content-control element from the token stream into document nodes while a document is
 * read. WriteNode reads the element's attributes into a record found through an identifier
 * attribute, may wrap the control in a new text-box shape, and skips the element's children. It
 * then dispatches on the record's note to build an inline content control or a plain-text,
 * drop-down or date structured document tag. Each branch casts the record to the type its builder
 * expects, so the record's concrete type must match its note. Unsupported attributes and certain
 * children produce warnings through DocumentContext3 rather than stopping the read.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Markup;

/// <summary>
/// Creates content controls while reading a document.
/// </summary>
internal static class ControlWriter
{
    /// <summary>
    /// Creates a content control.
    /// </summary>
    internal static void WriteNode(DocumentContext3 helper, CompositeNode currentParent, PropertyBag4 properties, Style inlineStyle)
    {
        // Starts with no pending text, so GetStringFormat, which keys its style lookup on the
        // pending text, does not reuse a value set before this call.
        helper.SetPendingText(null);

        RecordInfo record = ReadControlRecord(helper);

        // Runs even when no record was found, so a control read with no parent still gets a text
        // box. It also means currentParent is never null in the builders below, because a null
        // parent is replaced by the paragraph inside the new shape.
        currentParent = CreateGroupShape(helper, currentParent, record);
        // Children are consumed before the null check, so the reader ends past this element
        // whatever the record lookup returned.
        SkipChildElements(helper);

        if (record == null)
            return;

        string controlType = record.GetNote();
        // A note matching none of the five entries throws ArgumentOutOfRangeException, by which
        // point any wrapping shape has already been inserted.
        if (controlType == StringTable.GetString(1247103045))
            InlineContentControlImporter.ProcessContentControl(helper, currentParent, (NamedStringPair) record, properties, inlineStyle);
        else if (controlType == StringTable.GetString(1247207609))
            ProcessSdtPlainText(helper, currentParent, (TextValueHolder) record, false);
        else if (controlType == StringTable.GetString(1247739312))
            ProcessSdtPlainText(helper, currentParent, (TextValueHolder) record, true);
        else if (controlType == StringTable.GetString(1247748272))
            ProcessSdtDropDownList(helper, currentParent, (PathList) record);
        else if (controlType == StringTable.GetString(1246925201))
            ProcessSdtFormula(helper, currentParent, (DateStamp) record);
        else
            throw new ArgumentOutOfRangeException();
    }

    /// <summary>
    /// Creates a text box shape if a content control is wrapped into it.
    /// </summary>
    private static CompositeNode CreateGroupShape(DocumentContext3 helper, CompositeNode currentParent, RecordInfo record)
    {
        // A control that stays inline in an existing parent is written straight into that parent
        // without a shape.
        if (IsGroupShapeWrap(currentParent, record) == false)
            return currentParent;

        Shape groupShape = new Shape(helper.GetDocument(), ShapeType.TextBox);
        // Two internal shape attributes are set by numeric id first; the record's stored
        // attributes and the border style are applied after them.
        groupShape.GetShapeAttrs().SetAttrInternal(508, false);
        groupShape.GetShapeAttrs().SetAttrInternal(135, TextBoxAnchor.Middle);

        if (record != null)
            record.GetStore().SetAttrs(groupShape.GetShapeAttrs());
        ShapeImporter.ApplyBorderStyle(helper, groupShape.GetShapeAttrs());

        // A null record leaves the wrap type null, so neither branch below changes the shape's
        // default wrapping or position.
        string groupShapeWrapType = record != null ? record.GetCaption() : null;
        // This caption entry is the one IsGroupShapeWrap tests for, and here it makes the shape
        // inline. The other recognised caption positions the shape horizontally and vertically
        // relative to the page.
        if (groupShapeWrapType == StringTable.GetString(1247748258))
            groupShape.WrapType = WrapType.Inline;
        else if (groupShapeWrapType == StringTable.GetString(1247259847))
        {
            groupShape.GetShapeAttrs().SetAttrInternal(912, RelativeHorizontalPosition.Page);
            groupShape.GetShapeAttrs().SetAttrInternal(914, RelativeVerticalPosition.Page);
        }

        // Without a parent, the shape is handed to the context to insert; otherwise it is appended
        // to the parent.
        if (currentParent == null)
            helper.InsertNode(null, groupShape);
        else
            currentParent.AppendChild(groupShape);

        // Returns a new empty paragraph inside the shape, which becomes the parent the control is
        // built into.
        return groupShape.AppendChild(new Paragraph(helper.GetDocument()));
    }

    /// <summary>
    /// Returns true if the given content control is wrapped into a text box shape.
    /// </summary>
    private static bool IsGroupShapeWrap(CompositeNode currentParent, RecordInfo record)
    {
        // No parent always wraps and a parent with no record never wraps. Otherwise a control
        // stays unwrapped only when its note is the inline-control entry and its caption is the
        // inline caption entry; any other note or caption wraps.
        if (currentParent == null)
            return true;

        if (record == null)
            return false;

        if (record.GetNote() != StringTable.GetString(1247103045))
            return true;

        if (record.GetCaption() != StringTable.GetString(1247748258))
            return true;

        return false;
    }

    /// <summary>
    /// Reads the attributes of a content control.
    /// </summary>
    private static RecordInfo ReadControlRecord(DocumentContext3 helper)
    {
        TokenReader4 reader = helper.GetCurrentToken();
        // The record is found by the value of the identifier attribute, or by an empty string when
        // that attribute is absent. When nothing matches, the method returns null before any
        // attribute is read.
        RecordInfo record = helper.GetFields().GetRecord(reader.GetAttribute(StringTable.GetString(1247010215), string.Empty));
        if (record == null)
            return null;

        // Rewinds the attribute cursor so the loop visits every attribute, which is why the
        // identifier attribute itself is skipped below.
        reader.ResetAttributes();
        while (reader.MoveToNextAttribute())
        {
            // Attributes that DocumentContext3 handles in common are consumed here and never reach
            // the name checks.
            if (helper.ReadCommonAttribute(reader))
                continue;

            // Runs for every attribute that was not a common one, before its name is checked, with
            // the record's store as the target.
            helper.ReadStyleAttributes(helper, record.GetStore(), StringTable.GetString(1247010215));

            string name = reader.GetLocalName();
            if (name == StringTable.GetString(1247010215))
                continue;

            // Width and height are parsed as doubles by NumberConverter.ParseDouble.
            if (name == StringTable.GetString(1247139337))
                record.SetWidth(NumberConverter.ParseDouble(reader.GetValue()));
            else if (name == StringTable.GetString(1247139313))
                record.SetHeight(NumberConverter.ParseDouble(reader.GetValue()));
            else if (name == StringTable.GetString(1247750848))
            {
                // The caption is still stored after the warning, so it can drive the wrapping
                // decision in CreateGroupShape.
                helper.Warn(WarningType.MajorFormattingLoss, false, StringTable.GetString(1247010215));
                record.SetCaption(reader.GetValue());
            }
            else if (name == StringTable.GetString(1247750905))
                record.SetFooter(reader.GetValue());
            else if (IsUnsupportedAttribute(name))
                helper.Warn(WarningType.MajorFormattingLoss, false, StringTable.GetString(1247010215));
            else
                helper.ReportUnexpectedAttribute(StringTable.GetString(1247010215), reader.GetLocalName());
        }

        return record;
    }

    /// <summary>
    /// Returns true if the attribute is known but not supported.
    /// </summary>
    private static bool IsUnsupportedAttribute(string name)
    {
        // Apart from the literal names x and y, the names are string-table entries; a true result
        // only causes a warning in ReadControlRecord.
        return name == "x" ||
               name == "y" ||
               name == StringTable.GetString(1247103008) ||
               name == StringTable.GetString(1247750810) ||
               name == StringTable.GetString(1247750806) ||
               name == StringTable.GetString(1247750786) ||
               name == StringTable.GetString(1247750866) ||
               name == StringTable.GetString(1247753090) ||
               name == StringTable.GetString(1247750883) ||
               name == StringTable.GetString(1247750782) ||
               name == StringTable.GetString(1247750759) ||
               name == StringTable.GetString(1247139446) ||
               name == StringTable.GetString(1247144043) ||
               name == StringTable.GetString(1247080756) ||
               name == StringTable.GetString(1247750728);
    }

    /// <summary>
    /// Skips the child elements of a content control.
    /// </summary>
    private static void SkipChildElements(DocumentContext3 helper)
    {
        TokenReader4 reader = helper.GetCurrentToken();
        // Loops over the control element's children until ReadNextChild returns false.
        while (reader.ReadNextChild(StringTable.GetString(1247010215)))
        {
            string name = reader.GetLocalName();
            // These three child names raise a DataLoss warning and are not passed to reader.Skip;
            // every other child is skipped unread.
            if (name == StringTable.GetString(1247748252) || name == StringTable.GetString(1247600209) || name == StringTable.GetString(1247037779))
                helper.Warn(WarningType.DataLoss, true, StringTable.GetString(1247010215));
            else
                reader.Skip();
        }
    }

    /// <summary>
    /// Creates a date structured document tag.
    /// </summary>
    private static void ProcessSdtFormula(DocumentContext3 helper, CompositeNode currentParent, DateStamp record)
    {
        StructuredDocumentTag sdtDate = new StructuredDocumentTag(helper.GetDocument(), SdtType.Date, MarkupLevel.Inline);

        // The display format is null when the style lookup in GetStringFormat finds nothing.
        sdtDate.FullDate = record.GetDate();
        sdtDate.DateDisplayFormat = GetStringFormat(helper);

        currentParent.AppendChild(sdtDate);
    }

    /// <summary>
    /// Creates a drop down list structured document tag.
    /// </summary>
    private static void ProcessSdtDropDownList(DocumentContext3 helper, CompositeNode currentParent, PathList record)
    {
        StructuredDocumentTag sdtList = new StructuredDocumentTag(helper.GetDocument(), SdtType.DropDownList, MarkupLevel.Inline);

        foreach (ParagraphMergeList dropDownItem in record.GetPaths())
        {
            // Items whose display text is null or empty are dropped, and an item without a value
            // is created from its display text alone.
            if (!string.IsNullOrEmpty(dropDownItem.GetDisplayText()))
            {
                SdtListItem slItem = string.IsNullOrEmpty(dropDownItem.GetValue()) ? new SdtListItem(dropDownItem.GetDisplayText()) : new SdtListItem(dropDownItem.GetDisplayText(), dropDownItem.GetValue());
                sdtList.ListItems.Add(slItem);
                // If several items are marked selected, the last one processed stays selected.
                if (dropDownItem.IsSelected())
                    sdtList.ListItems.SelectedValue = slItem;
            }
        }

        currentParent.AppendChild(sdtList);
    }

    /// <summary>
    /// Creates a plain text structured document tag.
    /// </summary>
    private static void ProcessSdtPlainText(DocumentContext3 helper, CompositeNode currentParent, TextValueHolder record, bool isMultiline)
    {
        StructuredDocumentTag sdtText = new StructuredDocumentTag(helper.GetDocument(), SdtType.PlainText, MarkupLevel.Inline);
        sdtText.Multiline = isMultiline;

        // Null or empty text leaves the tag's default children untouched.
        if (!string.IsNullOrEmpty(record.GetText()))
        {
            sdtText.RemoveAllChildren();
            // The default children are removed first so the new run is the only content. Line
            // feeds become vertical tabs, so "a\nb" is stored as "a\vb".
            sdtText.AppendChild(new Run(helper.GetDocument(), record.GetText().Replace('\n', '\v')));
        }

        currentParent.AppendChild(sdtText);
    }

    /// <summary>
    /// Returns the date display format of a structured document tag.
    /// </summary>
    private static string GetStringFormat(DocumentContext3 helper)
    {
        CacheContext styles = helper.GetStyles();
        // Looks up an entry keyed by the pending text, a fixed name and the field-code index. A
        // null entry, or a null node for its key, makes the method return null instead of a
        // format.
        DrawingImage image = (DrawingImage) styles[helper.GetPendingText(), StringTable.GetString(1247600415), helper.GetFieldCodeIndex(), true];
        if (image == null)
            return null;

        LabeledNode format = (LabeledNode) styles.GetNode(image.GetKey(), null);
        if (format == null)
            return null;

        return format.GetLabelForContext(styles);
    }
}
