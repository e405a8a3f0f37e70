/// <summary>
/// Sealed LayerContext subclass that adds nothing to its base.
/// </summary>
sealed class ResourceBase2 : LayerContext
{
}
