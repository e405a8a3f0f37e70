/// <summary>
/// Image source that starts with an empty name list and an image registry built over the same
/// channel source.
/// </summary>
internal sealed class RenderContext : ImageSourceBase5 {
    private readonly ImageRegistry registry;
    private readonly StringList names;
    internal RenderContext(ChannelSource source) : base(source) {
        names = new StringList();
        registry = new ImageRegistry(source);
    }
}
