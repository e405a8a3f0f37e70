internal sealed partial class LayeredPipeline : ReaderBase2
{
    private bool isStarted;
    private bool isFinished;
    private byte[] data;
    private CallbackHost callbackHost;
    public LayeredPipeline(KeyedNodeBase node, NamedResourceGroup group, PathSource pathSource, DataSource dataSource, ProfileHint[] hints) : base(dataSource)
    {
        // The op built from node, group and path source turns the hints into a registry. mmy then
        // receives, in this order, a callback host over that registry, the result of soo().adak(),
        // and the path source.
        op builder = new op(node, group, pathSource);
        ResourceRegistry registry = builder.glg(hints);
        mmy(new CallbackHost(registry));
        mmy(soo().adak());
        mmy(pathSource);
    }
}
