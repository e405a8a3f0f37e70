/// <summary>
/// Maps uint ids to Element4 values. Add overwrites any entry with the same id and rejects null
/// elements, and Find returns null for an unknown id. Clone builds a new map that shares the same
/// element objects, and ContentEquals compares two maps key by key using each element's
/// IsEquivalentTo.
/// </summary>
internal sealed class PadMap
{
    private System.Collections.Generic.Dictionary<uint, Element4> elements;

    public PadMap()
    {
        elements = new System.Collections.Generic.Dictionary<uint, Element4>();
    }

    public int GetCount()
    {
        return elements.Count;
    }

    public void Add(uint id, Element4 element)
    {
        if (element == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-922953227));
        }
        elements[id] = element;
    }

    public Element4 Find(uint id)
    {
        Element4 element = null;
        elements.TryGetValue(id, out element);
        return element;
    }

    public PadMap Clone()
    {
        PadMap copy = new PadMap();
        foreach (System.Collections.Generic.KeyValuePair<uint, Element4> entry in elements)
        {
            copy.elements.Add(entry.Key, entry.Value);
        }
        return copy;
    }

    public bool ContentEquals(PadMap other)
    {
        if (other == null || elements.Count != other.elements.Count)
        {
            return false;
        }
        foreach (System.Collections.Generic.KeyValuePair<uint, Element4> entry in elements)
        {
            if (!other.elements.ContainsKey(entry.Key))
            {
                return false;
            }
            // Counts already match and each key here exists there, so passing every entry means
            // the key sets are identical.
            if (!entry.Value.IsEquivalentTo(other.elements[entry.Key]))
            {
                return false;
            }
        }
        return true;
    }
}
