/// <summary>
/// KeyWrapEngine whose constructor always passes a new dzi as its IHashSource.
/// </summary>
internal sealed class DefaultEncodingStrategy : KeyWrapEngine
{
    public DefaultEncodingStrategy() : base((IHashSource)new dzi())
    {
    }
}
