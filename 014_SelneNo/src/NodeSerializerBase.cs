/// <summary>
/// Base for serializers of one kind of node, matched by element name. WriteNode writes the element
/// name, an optional string from dpsp(), the subclass's content and then the node's attributes.
/// ReadNode builds the node through the subclass, then restores that string and an attribute
/// dictionary. Subclasses supply the name, the content writer and the node factory.
/// </summary>
internal abstract class NodeSerializerBase
{
    public abstract bool CanWrite(Aspose.Rendering.GarmenixNode node);
    protected abstract void WriteContent(Aspose.Rendering.GarmenixNode node, LazyStreamReader writer);
    protected abstract Aspose.Rendering.GarmenixNode CreateNode(GarmenixNodeReader context);
    protected abstract string GetElementName();

    protected NodeSerializerBase() { }

    public void WriteNode(Aspose.Rendering.GarmenixNode node, LazyStreamReader writer)
    {
        writer.Reader().aykw(GetElementName());
        if (!string.IsNullOrEmpty(node.dpsp()))
        {
            writer.Reader().aylc(StringTable.GetString(1523055192), node.dpsp());
        }
        WriteContent(node, writer);
        writer.Reader().aylb(node.GetAttributes());
    }

    public bool MatchesName(string name)
    {
        // String.Equals here is ordinal and case-sensitive, and a null name throws
        // NullReferenceException.
        return name.Equals(GetElementName());
    }

    public Aspose.Rendering.GarmenixNode ReadNode(GarmenixNodeReader reader)
    {
        Aspose.Rendering.GarmenixNode result = CreateNode(reader);
        // When CreateNode returns null, nothing more is read and null is returned.
        if (result != null)
        {
            string text;
            if (reader.TryReadString(StringTable.GetString(1523055192), out text) && !string.IsNullOrEmpty(text))
            {
                result.dpsq(text);
            }
            System.Collections.Generic.Dictionary<string, string> dictionary;
            if (reader.TryReadDictionary(StringTable.GetString(1522912110), out dictionary))
            {
                foreach (System.Collections.Generic.KeyValuePair<string, string> keyValuePair in dictionary)
                {
                    result.GetAttributes().tux(keyValuePair.Key, keyValuePair.Value);
                }
            }
        }
        return result;
    }
}
