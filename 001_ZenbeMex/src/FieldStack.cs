/// <summary>
/// Labels each document node with a FieldNodeKind by tracking field nesting on a list used as a
/// stack. BuildFieldMap walks the document twice with fresh FieldFormat2 walkers, the second time
/// with a third flag set. GetNodeKind updates the stack as field starts, separators and ends arrive
/// in order. The stack begins with one default(FieldNodeKind) entry and is never reset, so its
/// state carries across both passes and across calls.
/// </summary>
internal sealed class FieldStack
{
    //Gets FieldCode Stack
    private System.Collections.Generic.List<FieldNodeKind> states = new System.Collections.Generic.List<FieldNodeKind>(new FieldNodeKind[1]);

    public FieldStack()
    {
    }

    internal System.Collections.Generic.Dictionary<ZenbeMex.Node, FieldNodeKind> BuildFieldMap(ZenbeMex.Document doc)
    {
        //first pass
        FieldFormat2 ffb = new FieldFormat2(doc);

        System.Collections.Generic.Dictionary<ZenbeMex.Node, FieldNodeKind> collectionOfNodes = new
            System.Collections.Generic.Dictionary<ZenbeMex.Node, FieldNodeKind>();
        // Dictionary.Add throws ArgumentException if this walk yields the same node twice.
        while (ffb.MoveNext(doc, true, true, false, false, false))
        {
            collectionOfNodes.Add(ffb.GetCurrentNode(), GetNodeKind(ffb.GetCurrentNode()));
        }

        //second pass
        ffb = new FieldFormat2(doc);
        while (ffb.MoveNext(doc, true, true, true, false, false))
        {
            // GetNodeKind runs only for nodes the first pass missed, so nodes already mapped do
            // not move the stack in this pass.
            if (!collectionOfNodes.ContainsKey(ffb.GetCurrentNode()))
            {
                collectionOfNodes.Add(ffb.GetCurrentNode(), GetNodeKind(ffb.GetCurrentNode()));
            }
        }

        return collectionOfNodes;
    }

    private FieldNodeKind GetNodeKind(ZenbeMex.Node currentNode)
    {
        ZenbeMex.NodeType tp = currentNode.NodeType;

        FieldNodeKind d;
        switch (tp)
        {
            // Each start returns the kind in force before it. For example, with field on top it
            // returns field and pushes fieldCode, so the nodes that follow get fieldCode until the
            // separator.
            case ZenbeMex.NodeType.FieldStart:
                d = Peek();
                Push(d == FieldNodeKind.field ? FieldNodeKind.fieldCode : FieldNodeKind.fieldResult);
                break;

            case ZenbeMex.NodeType.FieldSeparator:
                // Needs at least two entries. With only the initial entry, index -1 throws
                // ArgumentOutOfRangeException.
                d = PeekParent();
                if (Peek() == FieldNodeKind.fieldCode)
                {
                    ReplaceTop(FieldNodeKind.field);
                }
                break;

            case ZenbeMex.NodeType.FieldEnd:
                // The initial entry is never popped, and an end with no open field returns field.
                d = states.Count > 1 ? Pop() : FieldNodeKind.field;
                break;

            default:
                d = Peek();
                break;
        }

        return d;
    }

    private FieldNodeKind Peek()
    {
        return states[states.Count - 1];
    }

    private FieldNodeKind PeekParent()
    {
        return states[states.Count - 2];
    }

    private void ReplaceTop(FieldNodeKind eh)
    {
        states[states.Count - 1] = eh;
    }

    private void Push(FieldNodeKind eh)
    {
        states.Add(eh);
    }

    private FieldNodeKind Pop()
    {
        FieldNodeKind eh = Peek();
        states.RemoveAt(states.Count - 1);
        return eh;
    }
}
