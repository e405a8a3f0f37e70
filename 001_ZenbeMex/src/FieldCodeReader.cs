/*
 * Reads one field-character element into the node tree, keeping open fields on the reader's field
 * stack so that nested fields pair up. ParseFields first scans attributes, pushing a FieldStart or
 * FieldSeparator, noting an end, and setting dirty or locked flags on the top of the stack. It
 * then closes the field and walks the child elements. ReadFieldEnd pops the stack into a
 * FieldRange, may add a separator, and passes the range to ProcessField, which can turn picture
 * fields into plain shapes.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;

abstract class FieldCodeReader
{
    protected FieldCodeReader()
    {
    }

    /// <summary>
    /// The end is only noted during the attribute pass and closed afterwards, so dirty and locked
    /// attributes, in whatever order they come, still reach the FieldStart before ReadFieldEnd pops
    /// it off the stack.
    /// </summary>
    internal void ParseFields(DocumentWriter3 writer, FontProperties font)
    {
        ReaderBase2 reader = writer.GetReader();
        bool hasEnd = false;

        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();

            if (name == StringTable2.Lookup(-2076270659))
            {
                string value = reader.GetValue();

                if (value == StringTable2.Lookup(-2076270627))
                    ReadFieldStart(writer, font);
                else if (value == StringTable2.Lookup(-2076433483))
                    ReadFieldSeparator(writer, font);
                else if (value == StringTable2.Lookup(-2076934422))
                    hasEnd = true;
            }
            else if (name == StringTable2.Lookup(-2076316161))
            {
                if (writer.GetReader().GetFieldStack().Count > 0)
                    writer.GetReader().GetFieldStack().Peek().IsDirty = reader.ValueBool();
            }
            else if (name == StringTable2.Lookup(-2076270685))
            {
                if (writer.GetReader().GetFieldStack().Count > 0)
                    writer.GetReader().GetFieldStack().Peek().IsLocked = reader.ValueBool();
            }
        }

        FieldEnd fieldEnd;
        // Null when no end was noted or the end had no open field to close; the dated-item tags
        // below are then not recorded.
        fieldEnd = hasEnd ? ReadFieldEnd(writer, font) : null;

        while (reader.ReadNextElement(StringTable2.Lookup(-2076406650)))
        {
            string tag = reader.GetLocalName();

            if (tag == StringTable2.Lookup(-2076404218))
            {
                string data = reader.ReadText();
                // When field data can be attached, the decoded bytes go to the innermost open
                // field only if it is a FieldStart; otherwise the raw base64 text is kept on the
                // reader as PendingFieldId.
                if (writer.CanAttachFieldData())
                {
                    FieldChar fieldChar = reader.GetFieldStack().Peek();
                    if (fieldChar.NodeType == NodeType.FieldStart)
                        ((FieldStart)fieldChar).SetFieldData(System.Convert.FromBase64String(data));
                }
                else
                    reader.PendingFieldId = data;
            }
            else if (tag == StringTable2.Lookup(-2076406928) || tag == StringTable2.Lookup(-2076270647))
            {
                if (fieldEnd != null)
                {
                    DocumentProperties2 properties = new DocumentProperties2(reader);
                    fieldEnd.AddDatedItem(new DatedNamedItem(properties.Title(), properties.Timestamp(), properties.Keywords()));
                }
            }
            #region rest of tags
            else
            {
                // Unknown tags are offered to the subclass first, and the element is skipped if it
                // returns false.
                if (!TryHandleToken(reader.GetLocalName(), writer, font))
                    reader.SkipToEnd();
            }
            #endregion
        }
    }

    protected abstract bool TryHandleToken(string name, DocumentWriter3 writer, FontProperties font);

    internal static void DecodeFieldData(DocumentWriter3 writer)
    {
        // Decodes the reader's text as base64 onto the first FieldStart child of the current
        // parent; with no such child the text is not read at all.
        FieldStart start = (FieldStart)writer.GetCurrentParent().GetChild(NodeType.FieldStart, 0, false);
        if (start != null)
            start.SetFieldData(System.Convert.FromBase64String(writer.GetReader().ReadText()));
    }

    private static void ReadFieldStart(DocumentWriter3 writer, FontProperties font)
    {
        FieldStart start = new FieldStart(writer.GetDocument(), font, FieldType.FieldNone);
        writer.AppendNode(start);
        writer.GetReader().GetFieldStack().Push(start);
    }

    private static void ReadFieldSeparator(DocumentWriter3 writer, FontProperties font)
    {
        // A separator arriving while another separator is already on top of the stack is ignored,
        // so a field does not get two in a row.
        if (writer.GetReader().GetFieldStack().Count > 0 && writer.GetReader().GetFieldStack().Peek() as FieldSeparator != null)
            return;
        FieldSeparator separator = new FieldSeparator(writer.GetDocument(), font, FieldType.FieldNone);
        writer.AppendNode(separator);
        writer.GetReader().GetFieldStack().Push(separator);
    }

    private static FieldEnd ReadFieldEnd(DocumentWriter3 writer, FontProperties font)
    {
        ReaderBase2 reader = writer.GetReader();

        FieldEnd end = new FieldEnd(writer.GetDocument(), font, FieldType.FieldNone, false);
        writer.AppendNode(end);

        // The end node is already appended; with no open field it stays in the tree unpaired and
        // null is returned.
        if (reader.GetFieldStack().Count == 0)
            return null;

        FieldRange range = new FieldRange();

        range.SetEnd(end);

        // Trace for a stack of outer start, inner start, inner separator: the separator is popped
        // into the range, then the inner start, leaving the outer start open for its own end.
        if (reader.GetFieldStack().Peek() as FieldSeparator != null)
            range.SetSeparator((FieldSeparator)reader.GetFieldStack().Pop());

        if (reader.GetFieldStack().Count == 0)
        {
            range.RemoveAll();
            return null;
        }

        range.StartChar = (FieldStart)reader.GetFieldStack().Pop();

        range.UpdateFieldType();

        // For field types whose category has a result, a separator is created just before the end
        // when the source had none, and the end records whether a separator exists.
        if (range.GetSeparator() == null && FieldTypes.GetFieldCategory(range.GetFieldTypeValue()) == FieldCategory.HasResult)
        {
            range.SetSeparator(new FieldSeparator(writer.GetDocument(), font, range.GetFieldTypeValue()));
            writer.InsertBefore(writer.GetCurrentParent(), range.GetSeparator(), range.GetEnd());
        }
        range.GetEnd().SetHasSeparator(range.GetSeparator() != null);

        range.RefreshFlags();

        ProcessField(writer, range);

        return end;
    }

    private static void ProcessField(DocumentWriter3 writer, FieldRange field)
    {
        // Import and IncludePicture fields are flattened into shapes unless the load options keep
        // them; form fields go to the ReadFieldStart overload that takes the whole range.
        switch (field.StartChar.FieldType)
        {
            case FieldType.FieldEquation:
                FieldEquationTracker.Track(field);
                break;
            case FieldType.FieldImport:
                if (!writer.GetLoadOptions().PreserveIncludePictureField)
                    ReadImageInField(writer, field);
                break;
            case FieldType.FieldIncludePicture:
                if (!writer.GetLoadOptions().PreserveIncludePictureField)
                    ReadImageInField(writer, field);
                break;
            case FieldType.FieldFormDropDown:
            case FieldType.FieldFormCheckBox:
            case FieldType.FieldFormTextInput:
                ReadFieldStart(writer, field);
                break;
        }
    }

    private static void ReadImageInField(DocumentWriter3 writer, FieldRange field)
    {
        // The node right after the separator decides where the picture is; a missing node counts
        // as reaching the field end, and any other node type leaves the field untouched.
        Node next = field.GetSeparator().NextSibling;
        NodeType nodeType = next != null ? next.NodeType : NodeType.FieldEnd;
        Shape shape;
        switch (nodeType)
        {
            case NodeType.Shape:
                shape = (Shape)next;
                break;
            case NodeType.GroupShape:
                // Inside a group, the shape is taken as the first shape within the group.
                shape = (Shape)((CompositeNode)next).GetChildNodes(NodeType.Shape, true)[0];
                break;
            case NodeType.FieldEnd:
                shape = new Shape(writer.GetDocument(), ShapeType.Image);
                shape.Width = 1;
                shape.Height = 1;
                shape.WrapType = WrapType.Inline;
                writer.InsertAfter(field.GetSeparator().ParentNode, shape, field.GetSeparator());
                break;
            case NodeType.BookmarkStart:
                shape = (Shape)next.FindNextNode(NodeType.Shape);
                BookmarkStart bookmarkStart = (BookmarkStart)next;
                // The bookmark start is moved before the field start so RemoveFieldNodes does not
                // delete it.
                writer.InsertBefore(field.StartChar.ParentNode, bookmarkStart, field.StartChar);
                break;
            default:
                return;
        }

        if (!shape.BehindText)
            shape.WrapType = WrapType.Inline;
        // Only unlinked images take the full source name from the field, so the shape keeps that
        // name after the field code is removed.
        if (shape.ImageData.IsLink == false)
        {
            ImageSource source = ImageSource.FromField(field);
            shape.ImageData.SourceFullName = source.GetFullName();
        }

        RemoveFieldNodes(field);
    }

    private static void RemoveFieldNodes(FieldRange field)
    {
        // Walks siblings from the start through the end inclusive, reading the next sibling before
        // Remove detaches the current node; shapes and group shapes are kept so the image stays in
        // place.
        Node stop = field.GetEnd().NextSibling;
        for (Node node = field.StartChar; node != stop; )
        {
            Node current = node;
            node = node.NextSibling;

            NodeType nodeType = current.NodeType;

            if (nodeType != NodeType.GroupShape && nodeType != NodeType.Shape)
                current.Remove();
        }
    }
}
