/// <summary>
/// Product information.
/// </summary>
internal sealed class ProductInfo
{
    /// <summary>
    /// Product Name
    /// </summary>
    private string productName;
    /// <summary>
    /// IsFreeType
    /// </summary>
    private bool isFreeType;
    /// <summary>
    /// IsPluginProduct
    /// </summary>
    private bool isPluginProduct;
    public ProductInfo() { }
    /// <summary>
    /// Gets or sets the name of the product.
    /// </summary>
    /// <value>The name of the product.</value>
    public string ProductName
    {
        get
        {
            return productName;
        }
        set
        {
            productName = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is free type.
    /// </summary>
    /// <value><c>true</c> if this instance is free type; otherwise, <c>false</c>.</value>
    public bool IsFreeType
    {
        get
        {
            return isFreeType;
        }
        set
        {
            isFreeType = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is plugin product.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is plugin product; otherwise, <c>false</c>.
    /// </value>
    public bool IsPluginProduct
    {
        get
        {
            return isPluginProduct;
        }
        set
        {
            isPluginProduct = value;
        }
    }
}
