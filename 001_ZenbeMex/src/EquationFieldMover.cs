/*
 * Moves the result node of each equation field to the field end when the save format is Html,
 * Mhtml, Epub, Azw3 or Mobi. Each moved node is visited with the save visitor right away. Moved
 * nodes are remembered so RemoveMovedNodes can later remove each of them; other fields and formats
 * are left untouched.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Saving;

internal sealed class EquationFieldMover
{
    private readonly SaveContext saveContext;

    [ZenbeMex.XAttr.LinkAttribute]
    private readonly DocumentSaveVisitor visitor;

    private readonly List<Node> movedNodes = new List<Node>();

    internal EquationFieldMover(DocumentSaveVisitor visitor, SaveContext saveContext)
    {
        this.saveContext = saveContext;
        this.visitor = visitor;
    }

    internal void MoveEquationField(Field field)
    {
        if (field.Start.FieldType != ZenbeMex.Fields.FieldType.FieldEquation)
        {
            return;
        }
        ZenbeMex.SaveFormat saveFormat = saveContext.GetSaveFormat();
        if (saveFormat == ZenbeMex.SaveFormat.Html || saveFormat == ZenbeMex.SaveFormat.Mhtml || saveFormat == ZenbeMex.SaveFormat.Epub || saveFormat == ZenbeMex.SaveFormat.Azw3 || saveFormat == ZenbeMex.SaveFormat.Mobi)
        {
            MoveNode(GetResultNode(field), field.End);
        }
    }

    internal void RemoveMovedNodes()
    {
        foreach (Node item in movedNodes)
        {
            item.Remove();
        }
    }

    private static Node GetResultNode(Field field)
    {
        return field.fevt().azmj().dczu();
    }

    private void MoveNode(Node node, Node target)
    {
        Run run = node as Run;
        // Empty runs are neither moved, recorded nor visited.
        if (run != null && run.Text == string.Empty)
        {
            return;
        }
        // The node is attached through fgzb on the field end before it is recorded and visited.
        target.fgzb(node);
        movedNodes.Add(node);
        node.Accept(visitor);
    }
}
