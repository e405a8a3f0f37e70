using System.Collections.Generic;
using System.Text;

#nullable enable

/// <summary>
/// Base for items that keep their node in the inherited dpve map under a resource-string key, while
/// label and value live in plain fields. The constructor passes two resource strings to the base,
/// stores the node, and then registers the label and value through dpvh. ToString lists every dpve
/// entry, one formatted entry each.
/// </summary>
internal abstract class KeyedItem : NodeBase4
{

    private string label;

    private Option value;

    protected internal KeyedItem(Node6 node)
        : base(ResourceStrings2.GetString(-923402499), ResourceStrings2.GetString(-923402558))
    {
        SetNode(node);
        // label and value have not been set yet, so dpvh receives null for both here.
        dpvh(ResourceStrings2.GetString(-923402579), GetLabel());
        dpvh(ResourceStrings2.GetString(-923402617), GetValue());
    }

    
    public Node6 GetNode()
    {
        // The entry is cast back to Node6, so a value of another type stored under this key makes
        // the cast throw.
        return (Node6)dpve[ResourceStrings2.GetString(-923402601)];
    }

    private void SetNode(Node6 node)
    {
        dpve[ResourceStrings2.GetString(-923402601)] = node;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string label)
    {
        this.label = label;
    }

    public Option GetValue()
    {
        return value;
    }

    public void SetValue(Option value)
    {
        this.value = value;
    }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        KeyValuePair<string, object> current = default(KeyValuePair<string, object>);
        foreach (KeyValuePair<string, object> item in dpve)
        {
            current = item;
            // The key, the value and a newline character are passed as format arguments, so the
            // resource format string decides the layout of each entry.
            stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), current.Key, current.Value, '\n');
        }

        return stringBuilder.ToString();
    }
}
