/// <summary>
/// Supplies the three parts ComponentBase asks for: the source from DefaultFactory.aofj(), a new
/// DefaultHandler2, and, for each request and point, a Channel built with false and
/// DefaultRandom.cnsc().
/// </summary>
internal sealed class ChannelFactory : ComponentBase
{
    internal ChannelFactory(LayoutDecoration decoration, ConfigurationSource configuration)
        : base(decoration, configuration)
    { }

    protected override Scope CreateSource() => DefaultFactory.aofj();

    protected override Handler CreateHandler() => new DefaultHandler2();

    protected override Channel CreateChannel(RequestInfo request, Point3D point) => new Channel(false, request, point, DefaultRandom.cnsc());
}
