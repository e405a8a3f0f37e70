/// <summary>
/// Plain settable holder of a product name and two flags.
/// </summary>
internal sealed class ProductInfo
{
    public string ProductName { get; set; }

    public bool IsFreeType { get; set; }

    public bool IsPluginProduct { get; set; }
}
