/// <summary>
/// Chooses between a single smart object and separate layers.
/// </summary>
internal enum LayerMode : int
{
    SingleSmartObject = 0,
    SeparateLayers = 1,
}
