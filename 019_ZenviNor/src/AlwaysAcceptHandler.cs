/// <summary>
/// Codec that creates CommaDelimitedFormat entities and reports every read as successful without
/// looking at the render state.
/// </summary>
internal sealed class AlwaysAcceptHandler : CodecBase4
{
    internal override StyledElement CreateEntity()
    {
        return new CommaDelimitedFormat();
    }

    internal override bool ReadEntity(IRenderState2 cadStyleObject, StyledElement preamble)
    {
        return true;
    }
}
