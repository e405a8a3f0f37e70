/// <summary>
/// Mutable holder for parse progress: an enabled flag, a nesting depth and two FloatList
/// references, one for the left side and one for the right. The constructor routes every value
/// through its setter, and callers read and replace the fields through the getter and setter pairs.
/// </summary>
internal sealed class ParseState
{
    bool enabled;

    int depth;

    FloatList leftNode;

    FloatList rightNode;

    internal ParseState(bool enabled, int depth, FloatList leftNode, FloatList rightNode)
    {
        SetEnabled(enabled);
        SetDepth(depth);
        SetLeftNode(leftNode);
        SetRightNode(rightNode);
    }

    /// <summary>
    /// Starting state: disabled, depth 0 and both lists null.
    /// </summary>
    internal static ParseState Create()
    {
        return new ParseState(false, 0, null, null);
    }

    internal bool IsEnabled()
    {
        return enabled;
    }

    internal void SetEnabled(bool value)
    {
        enabled = value;
    }

    internal int GetDepth()
    {
        return depth;
    }

    internal void SetDepth(int value)
    {
        depth = value;
    }

    internal FloatList GetLeftNode()
    {
        return leftNode;
    }

    internal void SetLeftNode(FloatList value)
    {
        leftNode = value;
    }

    internal FloatList GetRightNode()
    {
        return rightNode;
    }

    internal void SetRightNode(FloatList value)
    {
        rightNode = value;
    }
}
