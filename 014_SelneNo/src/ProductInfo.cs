/// <summary>
/// Product Information for a product of this licensing API.
/// </summary>
internal sealed class ProductInfo
{
    /// <summary>
    /// Gets or sets the name of the product.
    /// </summary>
    /// <value>
    /// The name of the product.
    /// </value>
    public string ProductName { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is free type.
    /// </summary>
    /// <value>
    /// true if this instance is free type; otherwise, false.
    /// </value>
    public bool IsFreeType { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is a plugin product.
    /// </summary>
    /// <value>
    /// true if this instance is plugin product; otherwise, false.
    /// </value>
    public bool IsPluginProduct { get; set; }
}
