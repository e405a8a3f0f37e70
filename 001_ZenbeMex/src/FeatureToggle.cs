/// <summary>
/// A switch whose state is decided by the implementation.
/// </summary>
internal abstract class FeatureToggle
{
    /// <summary>
    /// For internal use only.
    /// </summary>
    internal abstract bool IsActive();
}
