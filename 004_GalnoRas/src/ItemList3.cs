using System.Collections.Generic;

internal sealed class ItemList3 : NodeBase2
{
    /// <summary>
    /// stores handled node instances
    /// </summary>
    internal List<NodeBase2> Items = new List<NodeBase2>();

    /// <summary>
    /// initializes a new instance of the <see cref="ItemList3" /> class.
    /// </summary>
    public ItemList3()
    {
    }

    /// <summary>
    /// clears handled node instances
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < this.Items.Count; i++)
        {
            this.Items[i] = null;
        }

        this.Items.Clear();
        this.Children.Clear();
    }

    /// <summary>
    /// gets the first child node
    /// </summary>
    /// <returns>
    /// node instance or null if there are no children
    /// </returns>
    public NodeBase2 GetFirst()
    {
        if (this.Children.Count > 0)
        {
            return this.Children[0];
        }

        return null;
    }

    /// <summary>
    /// counts handled node instances
    /// </summary>
    /// <returns>
    /// items count
    /// </returns>
    public int CountItems()
    {
        int count = this.Items.Count;

        if (count > 0)
        {
            if ((object)this.Children[0] != (object)this.Items[0])
            {
                count--;
            }
        }

        return count;
    }
}
