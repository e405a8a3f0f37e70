/// <summary>
/// ImageRenderer built over a ChannelSource that also keeps the path string it was given.
/// </summary>
internal sealed class LabeledObject : ImageRenderer
{
    private readonly string path;
    internal LabeledObject(ChannelSource source, string path)
        : base(source)
    {
        this.path = path;
    }
}
