/// <summary>
/// Block visitor whose constructor only passes ErrorCode4.NotSupported to settings.daxj.
/// </summary>
internal sealed class PlaceholderNode : BlockVisitorBase
{
    public PlaceholderNode(ChunkSettings settings)
    {
        settings.daxj(ErrorCode4.NotSupported);
    }
}
