internal sealed class ExcludedValueRule : ImageDetectorBase
{
    /// <summary>
    /// Checks whether the given kind is allowed.
    /// </summary>
    /// <param name="kind">The kind to check.</param> 
    /// <returns>True if the kind is allowed.</returns>
    internal override bool IsAllowed(ImageKind kind)
    {
        // Only DistributionUsingRegistry is allowed.
        return kind != ImageKind.Product && kind == ImageKind.DistributionUsingRegistry;
    }
}
