/*
 * Tracks the stack of enclosing field markers as layout nodes are fed in order through SetNode,
 * together with a state that places the current node relative to the innermost field. The state is
 * 0 when there is no field, 1 when the node is not past that field's separator and 2 when it is.
 * The first call, or any call after the state is reset, reinitializes the tracker either by
 * searching ancestors or by replaying the story up to the node. CheckValidity and
 * CheckValidityStrict then walk the stack from the top down.
 */
using System.Collections.Generic;
using ZenbeMex.Fields;

internal sealed class NodeStateTracker
{
    /// <summary>
    /// The node from the previous SetNode call, used to detect marker transitions.
    /// </summary>
    private LayoutEntity currentNode;
    /// <summary>
    /// Null until the first initialization; the last entry is treated as the innermost field and
    /// cast to FieldMarker.
    /// </summary>
    private List<LayoutEntity> fieldStack;
    private bool useAncestors;

    /// <summary>
    /// int.MinValue means the tracker must be reinitialized on the next SetNode.
    /// </summary>
    private int state = int.MinValue;

    internal NodeStateTracker(bool useAncestors = false)
    {
        this.useAncestors = useAncestors;
    }

    internal void SetNode(LayoutEntity node)
    {
        if (GetState() != int.MinValue)
        {
            bool previousIsField = currentNode is FieldMarker;
            bool nodeIsField = node is FieldMarker;
            // A separator seen on the previous call is pushed before the new node is examined.
            if (previousIsField && currentNode.GetDirection() == FieldState.FieldSeparator)
            {
                PushField();
            }
            if (nodeIsField && node.GetDirection() == FieldState.FieldEnd)
            {
                PopField();
                if (!previousIsField || node.GetLinkedEntity() != currentNode)
                {
                    // An end marker not linked to the immediately preceding marker forces
                    // reinitialization from this node.
                    state = int.MinValue;
                }
            }
            else if (nodeIsField && node.GetDirection() == FieldState.FieldStart)
            {
                state = 1;
            }
            else if (previousIsField && currentNode.GetDirection() == FieldState.FieldStart)
            {
                state = 2;
            }
            else if (previousIsField && currentNode.GetDirection() == FieldState.FieldSeparator)
            {
                state = 1;
            }
        }
        if (GetState() == int.MinValue)
        {
            Initialize(node);
        }
        currentNode = node;
    }

    [ZenbeMex.XAttr.DisplayName]
    internal bool CheckValidity()
    {
        // Requires a prior SetNode so that the stack exists; returns true when any stacked field
        // is flagged.
        return CheckStack(currentNode, fieldStack.Count, false);
    }

    internal bool CheckValidityStrict()
    {
        return CheckStack(currentNode, fieldStack.Count, true);
    }

    internal static bool IsDisabled()
    {
        return false;
    }

    private int GetState()
    {
        return state;
    }

    /// <summary>
    /// Returns 0 for no field, 1 when the field has no separator or its separator does not precede
    /// the node, and 2 otherwise.
    /// </summary>
    private static int ClassifyField(FieldMarker field, LayoutEntity node)
    {
        if (field == null)
        {
            return 0;
        }
        FieldMarker separator = field.GetSeparatorMarker();
        if (separator == null)
        {
            return 1;
        }
        if (!StoryState.Precedes(separator, node))
        {
            return 1;
        }
        return 2;
    }

    private void Initialize(LayoutEntity node)
    {
        if (useAncestors)
        {
            InitializeFromAncestors(node);
            return;
        }
        InitializeByScanning(node);
    }

    private void InitializeFromAncestors(LayoutEntity node)
    {
        if (fieldStack == null)
        {
            fieldStack = new List<LayoutEntity>();
            LayoutEntity entity = node;
            while (entity != null)
            {
                // Each found entity becomes the start of the next search until none is found.
                entity = entity.FindFieldOfType(true);
                if (entity != null)
                {
                    fieldStack.Add(entity);
                }
            }
            // Reversed so the first entity found ends up last, on top of the stack.
            fieldStack.Reverse();
        }
        state = ClassifyField(GetCurrentField(), node);
    }

    private void InitializeByScanning(LayoutEntity node)
    {
        if (fieldStack == null)
        {
            fieldStack = new List<LayoutEntity>();
            // Setting state 0 makes the nested SetNode calls take the transition path instead of
            // re-entering Initialize.
            state = 0;
            currentNode = null;
            // Replays from the start of the story on a cloned enumerator until the target node is
            // reached.
            TreeEnumerator enumerator = node.GetStory().GetNodeEnumerator().Clone();
            enumerator.Reset();
            while (enumerator.MoveNext())
            {
                SetNode((LayoutEntity)enumerator.Current());
                if (enumerator.Current() == node)
                {
                    break;
                }
            }
            return;
        }
        state = ClassifyField(GetCurrentField(), node);
    }

    private FieldMarker GetCurrentField()
    {
        if (0 < fieldStack.Count)
        {
            return (FieldMarker)fieldStack[fieldStack.Count - 1];
        }
        return null;
    }

    private void PopField()
    {
        fieldStack.RemoveAt(fieldStack.Count - 1);
    }

    private void PushField()
    {
        fieldStack.Add(currentNode);
    }

    /// <summary>
    /// Strictness applies only to the innermost field; each outer field is classified against the
    /// inner field's marker.
    /// </summary>
    private bool CheckStack(LayoutEntity node, int count, bool strict)
    {
        for (int i = count - 1; i >= 0; --i)
        {
            FieldMarker field = (FieldMarker)fieldStack[i];
            if (IsInvalid(field, ClassifyField(field, node), strict))
            {
                return true;
            }
            strict = false;
            node = field;
        }
        return false;
    }

    /// <summary>
    /// Since IsDisabled returns false, kind 1 is flagged only when not strict, kind 2 when the
    /// field needs recalculation or has the Default category, and kind 0 never.
    /// </summary>
    private static bool IsInvalid(FieldMarker field, int kind, bool strict)
    {
        switch (kind)
        {
            case 1:
                return !strict && !IsDisabled();
            case 2:
                return IsDisabled() || field.ShouldRecalculate() || FieldTypes.GetFieldCategory(field.GetFieldType()) == FieldCategory.Default;
            default:
                return false;
        }
    }
}
