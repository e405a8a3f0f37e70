/// <summary>
/// Build information of the product.
/// </summary>
internal sealed class BuildInfo : global::ProductDescriptor
{
    /// <summary>
    /// Each member returns a fixed literal. Nothing is read from the assembly or configuration, so
    /// the reported values change only by editing these strings.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    public override System.String GetDisplayName()
    {
        return "2024.10.01";
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override System.String GetPlatformName()
    {
        return ".NET";
    }

    /// <summary>
    /// Gets the product name.
    /// </summary>
    ///
    /// <returns>
    /// The product name.
    /// </returns>
    [global::System.Runtime.CompilerServices.SpecialName]
    public override System.String __n9d67caba75dc0c2e84ae53cc()
    {
        return "GalnoRas.Metadata";
    }

    /// <summary>
    /// Gets the product version.
    /// </summary>
    ///
    /// <returns>
    /// The product version.
    /// </returns>
    [global::System.Runtime.CompilerServices.SpecialName]
    public override System.String GetShortName()
    {
        return "24.10";
    }
}
