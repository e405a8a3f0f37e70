/*
 * Looks up a PointLabelWriter under a fixed key, or under that key prefixed with '#', and stores
 * it as the context.
 */
using System.Collections;

internal sealed class DictionaryKeyLoader : DictionaryBackedNode
{
    private readonly string resourceName;
    public DictionaryKeyLoader(string pathPrefix)
    {
        this.resourceName = pathPrefix;
    }

    internal override void ApplyOptions(IDictionary dictionary)
    {
        // The plain key wins when both exist; when neither exists, context is left as it was.
        if (dictionary.Contains(this.resourceName))
        {
            this.context = (PointLabelWriter) dictionary[this.resourceName];
        }
        else if (dictionary.Contains($"#{this.resourceName}"))
        {
            this.context = (PointLabelWriter) dictionary[$"#{this.resourceName}"];
        }
    }
}
