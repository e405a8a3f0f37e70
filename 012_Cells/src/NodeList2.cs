/*
 * Keeps its own ArrayList of child blocks next to the base class's child list, and AppendNode and
 * InsertNode update both. The start and end indexes are plain values that stay -1 until they are
 * set.
 */
using System.Collections;

internal sealed class NodeList2 : ElementBlock
{
    private System.Collections.ArrayList items;

    private int startIndex = -1;

    private int endIndex = -1;

    public NodeList2(ElementContext2 context)
        : base(context, StringPool.Lookup(-187833798))
    {
        items = new System.Collections.ArrayList();
    }

    public int GetStartIndex()
    {
        return startIndex;
    }

    public void SetStartIndex(int index)
    {
        startIndex = index;
    }

    public int GetEndIndex()
    {
        return endIndex;
    }

    public void SetEndIndex(int index)
    {
        endIndex = index;
    }

    public int AppendNode(ElementBlock node)
    {
        items.Add(node);
        return AddChild(node);
    }

    public void InsertNode(int index, ElementBlock node)
    {
        items.Insert(index, (object)node);
        InsertChild(index, node);
    }

    /// <summary>
    /// Returns the live list, so changes made through it do not reach the base child list.
    /// </summary>
    public System.Collections.ArrayList GetItems2()
    {
        return items;
    }
}
