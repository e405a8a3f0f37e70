using System.Collections.Generic;
using ZenbeMex;

/// <summary>
/// Node filter that keeps only the runs that are not part of a field code.
/// </summary>
internal class FieldCodeFilter : FieldFilterBase
{
    /// <summary>
    /// Counter that is maintained to determine how nested the current field code is.
    /// </summary>
    private int fieldDepth;

    /// <summary>
    /// For each open field, whether its FieldSeparator has been processed already.
    /// </summary>
    private readonly Stack<bool> separatorStates = new Stack<bool>();

    /// <summary>
    /// Returns a flag that indicates if the <paramref name="node"/> node should be included.
    /// </summary>
    internal override bool IsVisibleRun(Node node)
    {
        // Keeps track of whether we are currently inside a field code or not.
        TrackFieldNesting(node);

        // Exclude any nodes that are in a field code.
        if (IsInsideFieldCode())
            return false;

        // Only runs are kept.
        return node.NodeType == NodeType.Run;
    }

    /// <summary>
    /// Called for each node found in the document. Maintains a counter to track whether we are currently in a field code or not.
    /// </summary>
    private void TrackFieldNesting(Node node)
    {
        // Depth rises at a field start and falls at its separator. Text between separator and end
        // is therefore the field result and counts as outside the code.
        switch (node.NodeType)
        {
            case NodeType.FieldStart:
                fieldDepth += 1;
                separatorStates.Push(false);
                break;
            case NodeType.FieldSeparator:
                fieldDepth -= 1;
                if (separatorStates.Count > 0)
                    separatorStates.Pop();
                separatorStates.Push(true);
                break;
            case NodeType.FieldEnd:
                // A field with no separator closes at its end. After a separator the depth has
                // already dropped.
                bool separatorSeen = separatorStates.Count > 0 && separatorStates.Pop();
                if (!separatorSeen)
                {
                    fieldDepth -= 1;
                }
                break;
        }
    }

    /// <summary>
    /// Specifies whether the filter selects or un-selects visited nodes.
    /// </summary>
    internal override bool SkipsNodes
    {
        // False means visited nodes are selected by IsVisibleRun rather than skipped.
        get { return false; }
    }

   /// <summary>
   /// True when the node is within a field code
   /// </summary>
   private bool IsInsideFieldCode()
   {
        return fieldDepth > 0;
   }
}
