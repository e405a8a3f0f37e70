/// <summary>
/// Tree node with a depth, marked and visible flags, a parent, two TreeNode3 keys and a NodeBase2
/// payload.
/// </summary>
internal sealed class TreeNode5
{
    internal int Depth;

    internal bool IsMarked;

    internal bool IsVisible;

    internal TreeNode5 Parent;

    internal TreeNode3 LeftKey;

    internal TreeNode3 RightKey;

    internal NodeBase2 Payload;
}
