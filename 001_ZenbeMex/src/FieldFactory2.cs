/*
 * Builds a field inside a composite node as a chain of sibling nodes. The chain is a start node, a
 * run with the field code, a separator and optional result run for complex fields, and an end
 * node. Only the start node is placed by the caller's refNode and insertAfter. Every later node is
 * inserted right after the one before it, so the chain stays in order. FieldFactory.BuildField
 * then joins start, separator and end into a Field.
 */
using ZenbeMex;
using ZenbeMex.Fields;

internal static partial class FieldFactory2
{
    /// <summary>Adds a field given its code.</summary>
    internal static Field CreateField(string fieldCode, FontProperties builderOptions, CompositeNode parent, Node refNode, bool insertAfter)
    {
        // A null value means no result run is inserted; Update is called only after every node is
        // in place.
        Field field = CreateFieldWithArgument(fieldCode, null, builderOptions, parent, refNode, insertAfter);
        field.Update();
        return field;
    }

    /// <summary>Adds a field with the given code and optional result.</summary>
    internal static Field CreateFieldWithArgument(string fieldCode, string fieldValue, FontProperties builderOptions, CompositeNode parent, Node refNode, bool insertAfter)
    {
        Node lastNode = refNode;

        FieldType fieldType = FieldTypes.ParseFieldType(fieldCode);
        // The start node is the only one placed by the caller's refNode and insertAfter.
        FieldStart fieldStart = bykm(fieldType, builderOptions, parent, lastNode, insertAfter);
        lastNode = fieldStart;
        // From here on lastNode is the node just inserted, and each new node goes after it.
        lastNode = CreateFieldRun(fieldCode, builderOptions, parent, lastNode, true);

        FieldSeparator fieldSeparator;
        FieldEnd fieldEnd;
        // Only complex fields get a separator; other fields pass null to BuildField and end right
        // after the code run.
        if (FieldTypes.GetFieldCategory(fieldType) == FieldCategory.ComplexField)
        {
            fieldSeparator = bykn(fieldType, builderOptions, parent, lastNode, true);
            lastNode = fieldSeparator;

            if (fieldValue != null)
                lastNode = byko(fieldValue, builderOptions, parent, lastNode, true);

            fieldEnd = bykn(fieldType, true, builderOptions, parent, lastNode, true);
        }
        else
        {
            fieldSeparator = null;
            fieldEnd = bykn(fieldType, false, builderOptions, parent, lastNode, true);
        }

        return FieldFactory.BuildField(fieldStart, fieldSeparator, fieldEnd);
    }

    /// <summary>Creates a new Run with optional formatting and inserts it.</summary>
    internal static Run CreateFieldRun(string s, FontProperties builderOptions, CompositeNode parent, Node refNode, bool insertAfter)
    {
        return byko(s, builderOptions, parent, refNode, insertAfter);
    }

    /// <summary>
    /// With insertAfter, a null refNode appends at the end. Without it, the node goes before
    /// refNode, or before the current last child when refNode is null. For example, children A, B
    /// with insertAfter false and a null refNode give A, node, B.
    /// </summary>
    private static void InsertNode(Node node, CompositeNode parent, Node refNode, bool insertAfter)
    {
        if (insertAfter)
        {
            if (refNode == null)
            {
                parent.AppendChild<Node>(node);
            }
            else
            {
                parent.InsertAfter<Node>(node, refNode);
            }
        }
        else
        {
            parent.InsertBefore<Node>(node, refNode ?? parent.LastChild);
        }
    }
}
