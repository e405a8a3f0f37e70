/// <summary>
/// Block transform that declares no members beyond those of BlockTransformBase.
/// </summary>
internal sealed class EmptyCodec2 : BlockTransformBase
{
}
