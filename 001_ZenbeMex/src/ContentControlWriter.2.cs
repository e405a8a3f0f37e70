/*
 * Turns one structured-content element read from the document stream into a content control node.
 * WriteContent runs three steps in a fixed order. ReadAndRemoveSdtProperties creates a record
 * whose type follows one attribute and fills it from the remaining attributes.
 * AtLeastAddGroupShape may wrap the output in a new text-box shape that copies the record's
 * configuration. ReadAndRemoveShadingElement consumes child elements. The record's tag then
 * selects a group, text, drop-down or date control, which is appended to the parent or to the
 * paragraph inside the new shape.
 */
using System;
using System.Linq;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;
using ZenbeMex.Markup;

internal static class ContentControlWriter
{
    /// <summary>
    /// The shape step runs before the null check, so a null parent still gets a shape when no
    /// record was created. An unmatched tag throws ArgumentOutOfRangeException. The two text
    /// branches differ only in the flag they pass.
    /// </summary>
    internal static void WriteContent(DocumentContext9 context, CompositeNode parent, FontProperties fontProperties, Style documentPartStyle)
    {
        context.WriteCommentRangeBegin(null);

        ItemRecord record = ReadAndRemoveSdtProperties(context);
        parent = AtLeastAddGroupShape(context, parent, record);
        ReadAndRemoveShadingElement(context);

        if (record == null)
            return;

        string tag = record.GetTag();
        if (tag == StringTable2.Lookup(-2076940116))
            GroupContentWriter.WriteGroup(context, parent, (GroupSdtProperties)record, fontProperties, documentPartStyle);
        else if (tag == StringTable2.Lookup(-2076721033))
            CreateSdtParagraphOrPlain(context, parent, (TextSdtProperties)record, false);
        else if (tag == StringTable2.Lookup(-2076432664))
            CreateSdtParagraphOrPlain(context, parent, (TextSdtProperties)record, true);
        else if (tag == StringTable2.Lookup(-2076308030))
            CreateSdtDropDownList(context, parent, (DropDownSdtProperties)record);
        else if (tag == StringTable2.Lookup(-2076983762))
            CreateSdtDate(context, parent, (DateSdtProperties)record);
        else
            throw new ArgumentOutOfRangeException();
    }

    /// <summary>
    /// Returns the parent unchanged when no shape is needed. Otherwise it builds a text box, sets
    /// two fixed properties, copies the record's configuration over them, reads position data, and
    /// for two particular codes makes the box inline or page-relative. The shape goes to the
    /// context when parent is null, and under parent otherwise. The paragraph returned from inside
    /// it becomes the new parent.
    /// </summary>
    private static CompositeNode AtLeastAddGroupShape(DocumentContext9 context, CompositeNode parent, ItemRecord record)
    {
        if (!CanHaveGroupShape(parent, record))
            return parent;

        Shape newShape = new Shape(context.GetDocument(), ShapeType.TextBox);
        newShape.GetPropertyMap().SetValue(508, false);
        newShape.GetPropertyMap().SetValue(135, TextBoxAnchor.Middle);
        if (record != null)
            record.GetConfig().CopyAllTo(newShape.GetPropertyMap());
        ShapeUtils.ReadRelativeAndOrigin(context, newShape.GetPropertyMap());

        // With no record the code is null and matches neither branch.
        string code = record != null ? record.GetCode() : null;
        if (code == StringTable2.Lookup(-2076307972))
        {
            newShape.WrapType = WrapType.Inline;
        }
        else if (code == StringTable2.Lookup(-2076800281))
        {
            newShape.GetPropertyMap().SetValue(912, RelativeHorizontalPosition.Page);
            newShape.GetPropertyMap().SetValue(914, RelativeVerticalPosition.Page);
        }

        if (parent == null)
            context.AddShape(null, newShape);
        else
            parent.AppendChild(newShape);

        return newShape.AppendChild(new Paragraph(context.GetDocument()));
    }

    // Checks whether new group shape should be created.
    private static bool CanHaveGroupShape(CompositeNode parent, ItemRecord record)
    {
        // Checked in this order: a null parent always gets a shape and a null record never does. A
        // record with the group tag skips the shape only when it also has one specific code.
        if (parent == null)
            return true;

        if (record == null)
            return false;

        if (record.GetTag() != StringTable2.Lookup(-2076940116))
            return true;

        if (record.GetCode() != StringTable2.Lookup(-2076307972))
            return true;
        
        return false;
    }

    /// <summary>
    /// The record type comes from one attribute, read with an empty default, and a null record
    /// stops all further reading. Each remaining attribute is first offered to the common and
    /// shared readers and then dispatched by its local name.
    /// </summary>
    private static ItemRecord ReadAndRemoveSdtProperties(DocumentContext9 context)
    {
        PathDataStream reader = context.GetReader();
        ItemRecord record = context.GetRecordFactory().Create(reader.GetAttribute(StringTable2.Lookup(-2077033537), string.Empty));
        if (record == null)
            return null;

        reader.MoveToElement();
        while (reader.HasAttributes())
        {
            if (context.IsCommonAttribute(reader))
                continue;

            context.ReadSharedAttribute(context, record.GetConfig(), StringTable2.Lookup(-2077033537));
            string name = reader.GetLocalName();

            if (name == StringTable2.Lookup(-2077033537))
                continue;

            // Two names are parsed as lengths into SetWeight and SetHeight. One name sets the code
            // and also warns of major formatting loss. One name sets the label.
            if (name == StringTable2.Lookup(-2076904362))
            {
                record.SetWeight(MathUtils.ParseLength(reader.GetValue()));
            }
            else if (name == StringTable2.Lookup(-2076904322))
            {
                record.SetHeight(MathUtils.ParseLength(reader.GetValue()));
            }
            else if (name == StringTable2.Lookup(-2076306478))
            {
                context.Warn(WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2077033537));
                record.SetCode(reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2076306549))
            {
                record.SetLabel(reader.GetValue());
            }
            else if (name == "x"
                || name == "y"
                || name == StringTable2.Lookup(-2076940081)
                || name == StringTable2.Lookup(-2076306444)
                || name == StringTable2.Lookup(-2076306464)
                || name == StringTable2.Lookup(-2076306916)
                || name == StringTable2.Lookup(-2076306516)
                || name == StringTable2.Lookup(-2076304612)
                || name == StringTable2.Lookup(-2076306499)
                || name == StringTable2.Lookup(-2076306936)
                || name == StringTable2.Lookup(-2076306895)
                || name == StringTable2.Lookup(-2076903949)
                || name == StringTable2.Lookup(-2076914704)
                || name == StringTable2.Lookup(-2076847148)
                || name == StringTable2.Lookup(-2076306854))
            {
                context.Warn(WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2077033537));
            }
            else
            {
                context.WarnUnknownAttribute(StringTable2.Lookup(-2077033537), name);
            }
        }

        return record;
    }

    /// <summary>
    /// Reads child elements until the enclosing element ends. Three names raise a data-loss
    /// warning, and every other child is skipped whole.
    /// </summary>
    private static void ReadAndRemoveShadingElement(DocumentContext9 context)
    {
        PathDataStream reader = context.GetReader();

        while (reader.ReadUntilElement(StringTable2.Lookup(-2077033537)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076307986) || name == StringTable2.Lookup(-2076313531) || name == StringTable2.Lookup(-2076873805))
                context.Warn(WarningType.DataLoss, true, StringTable2.Lookup(-2077033537));
            else
                reader.SkipToEnd();
        }
    }

    /// <summary>
    /// The display format comes from a style lookup and may be null.
    /// </summary>
    private static void CreateSdtDate(DocumentContext9 context, CompositeNode parent, DateSdtProperties dateProps)
    {
        StructuredDocumentTag sdt = new StructuredDocumentTag(context.GetDocument(), SdtType.Date, MarkupLevel.Inline);
        sdt.FullDate = dateProps.GetFullDate();
        sdt.DateDisplayFormat = ReadDateDisplayFormat(context);
        parent.AppendChild(sdt);        
    }

    private static void CreateSdtDropDownList(DocumentContext9 context, CompositeNode parent, DropDownSdtProperties ddlProps)
    {
        StructuredDocumentTag sdt = new StructuredDocumentTag(context.GetDocument(), SdtType.DropDownList, MarkupLevel.Inline);
        // Items whose value is null or empty are dropped, and display text is used only when
        // present. Each selected item assigns SelectedValue, so when several are selected the last
        // one wins.
        foreach (DropDownItem item in ddlProps.GetItems())
        {
            if (!String.IsNullOrEmpty(item.GetValue()))
            {
                SdtListItem listItem = String.IsNullOrEmpty(item.GetDisplayText())
                    ? new SdtListItem(item.GetValue())
                    : new SdtListItem(item.GetValue(), item.GetDisplayText());

                sdt.ListItems.Add(listItem);

                if (item.IsSelected())
                    sdt.ListItems.SelectedValue = listItem;
            }
        }

        parent.AppendChild(sdt);
    }

    private static void CreateSdtParagraphOrPlain(DocumentContext9 context, CompositeNode parent, TextSdtProperties textProps, bool isPlainText)
    {
        // The isPlainText flag sets Multiline.
        StructuredDocumentTag sdt = new StructuredDocumentTag(context.GetDocument(), SdtType.PlainText, MarkupLevel.Inline);

        sdt.Multiline = isPlainText;

        // Existing children are replaced only when there is text. Each '\n' becomes U+000B inside
        // a single run.
        if (!String.IsNullOrEmpty(textProps.GetText()))
        {
            sdt.RemoveAllChildren();
            sdt.AppendChild(new Run(context.GetDocument(), textProps.GetText().Replace('\n', '\u000B')));
        }

        parent.AppendChild(sdt);
    }

    /// <summary>
    /// Resolves a style property at the current depth and then the named date style. A miss at
    /// either step returns null.
    /// </summary>
    private static string ReadDateDisplayFormat(DocumentContext9 context)
    {
        StyleIndex styles = context.GetStyleIndex();
        
        ElementWrapper formatValue =
            (ElementWrapper) styles[context.GetDepth(), StringTable2.Lookup(-2076313213), context.GetOwnerDocument(), true];
        
        if (formatValue == null)
            return null;

        DateFormatStyle format = (DateFormatStyle) styles.LookupStyle(formatValue.GetStyleName(), null);
        if (format == null)
            return null;

        return format.GetFormat(styles);
    }
}
