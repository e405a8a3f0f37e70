/*
 * A tree node with a settable name, a list of child nodes and a string-to-string attribute map.
 */
using System.Collections.Generic;

internal sealed class ElementNode
{
    private string name;
    /// <summary>
    /// Both collections are created with the node and never replaced, so they are never null.
    /// </summary>
    private List<ElementNode> children = new List<ElementNode>();
    private Dictionary<string, string> attributes = new Dictionary<string, string>();

    internal List<ElementNode> GetChildren()
    {
        return this.children;
    }

    internal string GetName()
    {
        return this.name;
    }

    internal void SetName(string value)
    {
        this.name = value;
    }

    internal Dictionary<string, string> GetAttributes()
    {
        return this.attributes;
    }
}
