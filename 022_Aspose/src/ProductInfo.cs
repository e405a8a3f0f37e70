/// <summary>
/// Holds a product name and two flags, IsFreeType and IsPluginProduct, each a plain get/set
/// property over its own field with no checks.
/// </summary>
internal sealed class ProductInfo
{
  private string productName;

  private bool isFreeType;

  private bool isPluginProduct;

  public ProductInfo()
  {
  }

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
