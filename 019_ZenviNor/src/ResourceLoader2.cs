/// <summary>
/// Asks the registry singleton for a node matching the pattern and version; when one is found,
/// initializes it with the returned text and the indices, numbers and strings parsed from that
/// text, otherwise returns null.
/// </summary>
internal sealed class ResourceLoader2 : TextStyleParser
{
    public static ValueNode LoadResource(string pattern, VersionParser version)
    {
        string text;
        ValueNode node = EditorProviderRegistry.GetInstance().CreateByPattern(pattern, version, out text);
        if (node != null)
        {
            node.Initialize(text, TextStyleParser.ParseIndices(text), TextStyleParser.ParseNumbers(text), TextStyleParser.ParseStrings(text));
        }
        return node;
    }
}
