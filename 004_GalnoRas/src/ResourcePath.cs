/// <summary>
/// ResourcePath is an immutable path made of a root name and a list of segments. The child
/// constructor copies the parent's segments into a new array one longer and adds the new segment at
/// the end. It then joins the full path with Path.Combine and leaves the parent unchanged. Root
/// paths share one static empty array, and GetSegments returns the internal array itself.
/// </summary>
internal sealed class ResourcePath
{
    private static readonly string[] EmptySegments = new string[0];
    private readonly string rootName;
    private readonly string[] segments;
    private readonly string fullPath;
    public ResourcePath(string rootName)
    {
        this.rootName = rootName;
        this.segments = ResourcePath.EmptySegments;
        this.fullPath = rootName;
    }
    public ResourcePath(ResourcePath parent, string segment)
    {
        this.rootName = parent.rootName;
        var newSegments = new string[parent.segments.Length + 1];
        for (int i = 0; i < parent.segments.Length; i++)
        {
            newSegments[i] = parent.segments[i];
        }
        newSegments[parent.segments.Length] = segment;
        this.segments = newSegments;
        this.fullPath = System.IO.Path.Combine(parent.fullPath, segment);
    }
    public string GetRootName()
    {
        return this.rootName;
    }
    public string[] GetSegments()
    {
        return this.segments;
    }
    public string GetFullPath()
    {
        return this.fullPath;
    }
}
