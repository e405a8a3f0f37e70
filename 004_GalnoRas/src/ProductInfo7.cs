/// <summary>
/// Describes this product build through fixed display, platform, product and short name strings.
/// Instance returns the holder's single static object, while Register passes a separate new
/// instance to ProductDescriptor.SetInstance, so the two are different objects.
/// </summary>
internal sealed class ProductInfo7 : ProductDescriptor
{
    public static ProductInfo7 Instance()
    {
        return InstanceHolder.Instance;
    }

    internal static void Register()
    {
        ProductDescriptor.SetInstance(new ProductInfo7());
    }

    public override string GetDisplayName()
    {
        return "2024.10.31";
    }

    public override string GetPlatformName()
    {
        return ".NET";
    }

    public override string GetProductName()
    {
        return "GalnoRas.Signature";
    }

    public override string GetShortName()
    {
        return "24.10";
    }

    private static class InstanceHolder
    {
        internal static readonly ProductInfo7 Instance = new ProductInfo7();
    }
}
