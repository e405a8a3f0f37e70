/// <summary>
/// Forwards its header holder to the channel transform base constructor and adds nothing else.
/// </summary>
internal sealed class ArgumentWrapper : ChannelTransformBase
{
    public ArgumentWrapper(HeaderHolder header)
        : base(header)
    {
    }
}
