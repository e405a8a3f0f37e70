using ZenbeMex;
using ZenbeMex.Fields;

internal static class FieldInserter
{
    // Creates a single field.
    internal static ZenbeMex.Fields.Field InsertField(FieldType type, bool update, jbb runFormat, ZenbeMex.CompositeNode parent, ZenbeMex.Node refNode, bool insertAfter)
    {
        string fieldName = fha.x(type);
        // The run format is copied so later changes to it do not alter the caller's object.
        runFormat = sY.a<jbb>(runFormat);
        cbb.ca(runFormat);
        ZenbeMex.Fields.Field field = FieldInserter.InsertRawField(string.Format(iEb.i(-613069550), fieldName), null, runFormat, parent, refNode, insertAfter);
        if (update)
            field.Update();
        return field;
    }

    // Creates a field with the specified field code and updates it.
    internal static Field InsertFieldCode(string fieldCode, jbb runFormat, CompositeNode parent, Node refNode, bool insertAfter)
    {
        Field field = FieldInserter.InsertRawField(fieldCode, null, runFormat, parent, refNode, insertAfter);
        field.Update();
        return field;
    }

    // Creates a field from the specified field code and optional result.
    internal static Field InsertRawField(string fieldCode, string fieldResult, jbb runFormat, ZenbeMex.CompositeNode parent, ZenbeMex.Node refNode, bool insertAfter)
    {
        Node currentNode = refNode;

        // 1. start
        FieldType type = fha.u(fieldCode);
        // The field type comes from the code text itself, so the code must begin with a
        // recognisable field name.
        FieldStart fieldStart = FieldInserter.InsertFieldStart(type, runFormat, parent, currentNode, insertAfter);
        currentNode = fieldStart;

        // 2. code
        Run codeRun = FieldInserter.InsertFieldCodeRun(fieldCode, runFormat, parent, currentNode, true);
        currentNode = codeRun;

        FieldSeparator fieldSeparator;
        FieldEnd fieldEnd;
        // Only field types whose layout includes a separator get one; otherwise a given result is
        // ignored.
        if (fha.A(type) == rga.Separator)
        {
            //create separator
            fieldSeparator = InsertFieldSeparator(type, runFormat, parent, currentNode, true);
            currentNode = fieldSeparator;

            // 3. result
            if (fieldResult != null)
            {
                Run resultRun = FieldInserter.InsertRun(fieldResult, runFormat, parent, currentNode, true);
                currentNode = resultRun;
            }
            // 4. end
            fieldEnd = InsertFieldEnd(type, true, runFormat, parent, currentNode, true);
        }
        else
        {
            //no separator
            fieldSeparator = null;
            // 3. end
            fieldEnd = InsertFieldEnd(type, false, runFormat, parent, currentNode, true);
        }

        // The field is assembled from the marker nodes just inserted, so they must already sit in
        // the document.
        return Kfa.a(fieldStart, fieldSeparator, fieldEnd);
    }

    // Creates Field Start node and inserts it.
    internal static FieldStart InsertFieldStart(FieldType type, jbb runFormat, ZenbeMex.CompositeNode parent, ZenbeMex.Node refNode, bool insertAfter)
    {
        // Each node gets its own copy of the run format rather than sharing one instance.
        FieldStart fieldStart = new FieldStart(parent.Document, sY.a<jbb>(runFormat), type);
        FieldInserter.InsertNode(fieldStart, parent, refNode, insertAfter);
        return fieldStart;
    }

    // Creates Run node and inserts it.
    internal static ZenbeMex.Run InsertFieldCodeRun(string text, jbb runFormat, ZenbeMex.CompositeNode parent, ZenbeMex.Node refNode, bool insertAfter)
    {
        ZenbeMex.Run run = FieldInserter.InsertRun(text, runFormat, parent, refNode, insertAfter);
        return run;
    }

    // Creates Field Separator node and inserts it.
    internal static ZenbeMex.Fields.FieldSeparator InsertFieldSeparator(FieldType type, jbb runFormat, ZenbeMex.CompositeNode parent, ZenbeMex.Node refNode, bool insertAfter)
    {
        ZenbeMex.Fields.FieldSeparator fieldSeparator = new ZenbeMex.Fields.FieldSeparator(parent.Document, sY.a<jbb>(runFormat), type);
        FieldInserter.InsertNode(fieldSeparator, parent, refNode, insertAfter);
        return fieldSeparator;
    }

    // Creates Field End node and inserts it.
    internal static FieldEnd InsertFieldEnd(FieldType type, bool hasSeparator, jbb runFormat, CompositeNode parent, Node refNode, bool insertAfter)
    {
        // The end marker records whether a separator precedes it, which must match the nodes
        // actually inserted.
        FieldEnd fieldEnd = new FieldEnd(parent.Document, sY.a<jbb>(runFormat), type, hasSeparator);
        FieldInserter.InsertNode(fieldEnd, parent, refNode, insertAfter);
        return fieldEnd;
    }

    // Creates Run node and inserts it.
    private static ZenbeMex.Run InsertRun(string text, jbb runFormat, ZenbeMex.CompositeNode parent, ZenbeMex.Node refNode, bool insertAfter)
    {
        ZenbeMex.Run run = new ZenbeMex.Run(parent.Document, text, sY.a<jbb>(runFormat));
        FieldInserter.InsertNode(run, parent, refNode, insertAfter);
        return run;
    }

    // Inserts node after refNode if insertAfter is true, otherwise node is inserted before refNode.
    // If refNode is not set node is appended to the parent or inserted before its last child.
    private static void InsertNode(Node node, CompositeNode parent, Node refNode, bool insertAfter)
    {
        if (insertAfter)
        {
            // A null reference node means append at the end of the parent.
            if (refNode == null)
            {
                parent.AppendChild(node);
            }
            else
            {
                parent.InsertAfter(node, refNode);
            }
        }
        else
        {
            // With no reference node the new node goes before the parent's last child, so a
            // trailing node such as a paragraph mark stays last; this throws if the parent has no
            // children.
            parent.InsertBefore(node, refNode ?? parent.LastChild);
        }
    }
}
