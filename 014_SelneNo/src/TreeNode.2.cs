/*
 * Stores an integer range from start to end that is fixed at construction, a settable state and
 * level, and an ordered list of child nodes. The range constructor starts the state at -1, and the
 * parameterless one starts it at -3.
 */
using System.Collections.Generic;

internal sealed class TreeNode
{
    private readonly List<TreeNode>
        children;

    private int start;
    private int end;
    private int state;
    private int level;

    public TreeNode()
    {
        SetState(-3);
    }

    public TreeNode(int start, int end)
    {
        SetStart(start);
        SetEnd(end);
        SetState(-1);
        // A capacity of 8 only presizes the list, so more children still fit.
        children = new List<TreeNode>(8);
    }

    public int GetStart()
    {
        return start;
    }

    private void SetStart(int value)
    {
        start = value;
    }

    public int GetEnd()
    {
        return end;
    }

    private void SetEnd(int value)
    {
        end = value;
    }

    public int GetState()
    {
        return state;
    }

    public void SetState(int value)
    {
        state = value;
    }

    public int GetLevel()
    {
        return level;
    }

    public void SetLevel(int value)
    {
        level = value;
    }

    public IEnumerable<TreeNode>
        GetChildren()
    {
        // Returns the live list, so children added later show up in later enumerations.
        return children;
    }

    public void AddChild(TreeNode child)
    {
        children.Add(child);
    }
}
