/// <summary>
/// Builds URLs from path segments.
/// </summary>
internal abstract class UrlBuilderBase : SerializerBase3<PathSegment>
{
    public string BuildUrl(string path, TextLayoutOptions options)
    {
        return this.Render(new PathSegment(path), options);
    }

    /// <summary>
    /// A null or empty array gives an empty string. A null first segment becomes empty, and later
    /// null or empty segments are skipped, so {"a", null, "b"} appends only "b" to "a" before
    /// rendering from the root.
    /// </summary>
    public string BuildUrlFromSegments(string[] segments)
    {
        if (segments == null || segments.Length == 0)
        {
            return string.Empty;
        }

        var root = new PathSegment(segments[0] ?? string.Empty);
        var current = root;
        for (int i = 1; i < segments.Length; i++)
        {
            if (!string.IsNullOrEmpty(segments[i]))
            {
                current = current.Append(segments[i]);
            }
        }

        return this.Render(root, TextLayoutOptions.Default);
    }
}
