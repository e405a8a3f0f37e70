/// <summary>
/// ChannelTransformBase subclass that only forwards its header holder to the base.
/// </summary>
internal sealed class AzjWrapper : ChannelTransformBase
{
    public AzjWrapper(HeaderHolder header) : base(header)
    {
    }
}
