/*
 * Abstract base for per-tag GarmenixNode serializers. A subclass supplies its tag name, an Accepts
 * test, the content writer and a node factory, and WriteNode and ReadNode wrap those with the
 * shared name and attribute handling.
 */
using Aspose.Rendering;

internal abstract class NodeSerializer
{
    public abstract bool Accepts(GarmenixNode node);
    protected abstract void WriteContent(GarmenixNode node, StreamBackedSource2 target);
    protected abstract GarmenixNode CreateNode(NodeValueParser parser);
    protected abstract string GetTagName();


    protected NodeSerializer()
    {
    }


    public void WriteNode(GarmenixNode node, StreamBackedSource2 target)
    {
        target.GetCache().ajwy(GetTagName());
        // The name attribute is written only when avpu() is non-empty; ReadNode reads it back
        // under the same decoded key.
        if (!string.IsNullOrEmpty(node.avpu()))
        {
            target.GetCache().ajwz(StringTable.DecodeString(2109489005), node.avpu());
        }

        WriteContent(node, target);
        target.GetCache().ajwy(node.jpx());
    }


    public bool MatchesTag(string tagName)
    {
        // A case-sensitive ordinal match; a null tagName throws NullReferenceException.
        return tagName.Equals(GetTagName());
    }


    public GarmenixNode ReadNode(NodeValueParser parser)
    {
        // A null node from CreateNode is returned as is, without reading the name or attributes.
        GarmenixNode node = CreateNode(parser);
        if (node != null)
        {
            string name;
            if (parser.TryGetString(StringTable.DecodeString(2109489005), out name) && !string.IsNullOrEmpty(name))
            {
                node.aoqs(name);
            }

            System.Collections.Generic.Dictionary<string, string> attributes;
            if (parser.TryGetStringDictionary(StringTable.DecodeString(2109623967), out attributes))
            {
                foreach (System.Collections.Generic.KeyValuePair<string, string> pair in attributes)
                {
                    node.jpx().ooj(pair.Key, pair.Value);
                }
            }
        }

        return node;
    }
}
