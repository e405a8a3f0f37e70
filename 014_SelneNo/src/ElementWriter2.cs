using System.Collections.Generic;

/// <summary>
/// Base class that writes and reads scene elements.
/// </summary>
internal abstract class ElementWriter2
{
    public abstract bool IsApplicable(SceneNode node);

    protected abstract void WriteElement(SceneNode node, LazyPackageReader package);

    protected abstract SceneNode CreateElement(ConfigReader reader);

    protected abstract string GetElementName();

    /// <summary>
    /// Writes the element with its id and attributes.
    /// </summary>
    public void WriteTo(SceneNode node, LazyPackageReader package)
    {
        RecordWriter writer = package.GetLazyReader();
        // The order is element name, then id, then element-specific content, then attributes.
        // ReadElement reads the id and attributes back by key.
        writer.BeginRecord(GetElementName());
        // A null or empty id is not written. ReadElement skips empty ids too, so both read back as
        // no id.
        if (!string.IsNullOrEmpty(node.GetId()))
        {
            package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312649519), node.GetId());
        }
        WriteElement(node, package);
        package.GetLazyReader().WriteItems(node.GetAttributes());
    }

    /// <summary>
    /// Checks whether the element has the given name.
    /// </summary>
    public bool IsNamed(string name)
    {
        // string.Equals is ordinal and case-sensitive. A null name throws.
        return name.Equals(GetElementName());
    }

    /// <summary>
    /// Reads the element with its id and attributes.
    /// </summary>
    public SceneNode ReadElement(ConfigReader reader)
    {
        // When CreateElement returns null, the id and attributes are skipped and null is returned.
        SceneNode node = CreateElement(reader);
        if (node != null)
        {
            string id;
            if (reader.TryGetString(StringDecoder.DecodeString(312649519), out id) && !string.IsNullOrEmpty(id))
            {
                node.SetId(id);
            }
            Dictionary<string, string> attributes;
            if (reader.TryGetDictionary(StringDecoder.DecodeString(312513250), out attributes))
            {
                foreach (KeyValuePair<string, string> pair in attributes)
                {
                    node.GetAttributes().Add(pair.Key, pair.Value);
                }
            }
        }
        return node;
    }
}
