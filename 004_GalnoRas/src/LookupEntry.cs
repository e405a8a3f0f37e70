/// <summary>
/// Holds a fixed name, label and weight, plus a tag list that only grows. ToString returns the
/// label, so the entry displays as its label.
/// </summary>
internal sealed class LookupEntry
{
    private static string[] emptyTags = new string[0];

    private string name;

    private string label;

    private int weight;

    private string[] tags = emptyTags;

    public LookupEntry(string name, string label, int weight)
    {
        this.name = name;
        this.label = label;
        this.weight = weight;
    }

    public string GetName()
    {
        return name;
    }

    public string GetLabel()
    {
        return label;
    }

    public int GetWeight()
    {
        return weight;
    }

    public string[] GetTags()
    {
        return tags;
    }

    public void AddTag(string tag)
    {
        // Copies into an array one slot longer and writes the tag last. The shared empty array is
        // replaced, never written to, and null or duplicate tags are kept as given.
        string[] newTags = new string[tags.Length + 1];
        for (int i = 0; i < tags.Length; i++)
        {
            newTags[i] = tags[i];
        }

        newTags[tags.Length] = tag;
        tags = newTags;
    }

    public override string ToString()
    {
        return label;
    }
}
