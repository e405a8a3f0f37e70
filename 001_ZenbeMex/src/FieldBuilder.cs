/*
 * Inserts a field into a composite node as a chain of sibling nodes: a start marker, a run with
 * the field code, a separator and optional result run when the field type's result kind calls for
 * one, and an end marker. The field type is derived once from the code and passed to every marker.
 * Each new node becomes the reference for the next, which is inserted after it, so the pieces stay
 * in order. The shorter overload builds the field without result text and then updates it.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using System;

/// <internal/>
/// <summary>
/// Provides functionality to insert fields into a document.
/// </summary>
///<internalOnly/>
internal static partial class FieldBuilder
{
    //----------------------------------------------------------------------

    /// <internal/>
    internal static Field InsertField(String fieldCode, RunFormat font, CompositeNode current, Node refNode, bool insertAfter)
    {
        // No result text is inserted here; Update is called on the finished field before it is
        // returned.
        Field retObj = InsertField(fieldCode, null, font, current, refNode, insertAfter);
        retObj.Update();
        return retObj;
    }

    //----------------------------------------------------------------------

    /// <internal/>
    /// <param name="fieldResult"> The result of the field. Can be 'null'. </param>
    internal static Field InsertField(String fieldCode, String fieldResult, RunFormat font, CompositeNode current, Node refNode, bool insertAfter)
    {
        Node refFieldNode = refNode;

        FieldType fieldType = FieldTypeHelper.GetFieldType(fieldCode);

        // Only this first insertion follows the caller's insertAfter flag; every later node passes
        // true relative to the node just inserted.
        FieldStart fieldStart = InsertFieldStart(fieldType, font, current, refFieldNode, insertAfter);
        refFieldNode = fieldStart;
        refFieldNode = InsertRun(fieldCode, font, current, refFieldNode, true);

        FieldSeparator fieldSep;
        FieldEnd fieldEnd;
        if (FieldTypeHelper.GetResultKind(fieldType) == FieldResultKind.HasSeparator)
        {
            fieldSep = InsertFieldSeparator(fieldType, font, current, refFieldNode, true);
            refFieldNode = fieldSep;

            // A null result skips the result run, so the end marker follows the separator
            // directly.
            if (fieldResult != null)
            {
                refFieldNode = InsertTextRun(fieldResult, font, current, refFieldNode, true);
            }

            fieldEnd = InsertFieldEnd(fieldType, true, font, current, refFieldNode, true);
        }
        else
        {
            fieldSep = null;
            // Without a separator, fieldSep stays null and the end marker is told false for its
            // separator flag.
            fieldEnd = InsertFieldEnd(fieldType, false, font, current, refFieldNode, true);
        }

        return FieldFactory.Create(fieldStart, fieldSep, fieldEnd);
    }

    //----------------------------------------------------------------------

    /// <summary>
    /// Inserts a simple (not field) run of text with the specified font attributes.
    /// </summary>
    /// <param name="fieldCode"> A string specifying the run's text. </param>
    /// <returns>The newly created node.</returns>
    internal static Run InsertRun(String fieldCode, RunFormat font, CompositeNode current, Node refNode, bool insertAfter)
    {
        return InsertTextRun(fieldCode, font, current, refNode, insertAfter);
    }

    //----------------------------------------------------------------------

    private static void InsertNode(Node newNode, CompositeNode current, Node refNode, bool insertAfter)
    {
        if (insertAfter)
        {
            if (refNode == null)
            {
                current.AppendChild(newNode);
            }
            else
            {
                current.InsertAfter(newNode, refNode);
            }
        }
        else
        {
            // With no reference node, inserting before places the new node ahead of the current
            // last child, not at the end.
            current.InsertBefore(newNode, refNode ?? current.LastChild);
        }
    }
}
