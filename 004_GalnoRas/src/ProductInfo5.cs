/// <summary>
/// Exposes a single shared instance through GetInstance4, created by the nested holder's static
/// constructor on first access, and overrides the descriptor members to return fixed strings for
/// display name, platform, short name and the remaining identifier.
/// </summary>
internal sealed class ProductInfo5 : ProductDescriptor
{
    public static ProductInfo5 GetInstance4()
    {
        return ProductInfo5.InstanceHolder.Instance;
    }

    public override string GetDisplayName()
    {
        return "2024.10.31";
    }

    public override string GetPlatformName()
    {
        return ".NET";
    }

    public override string __n9d67caba75dc0c2e84ae53cc()
    {
        return "GalnoRas.Viewer";
    }

    public override string GetShortName()
    {
        return "24.10";
    }

    private static class InstanceHolder
    {
        internal static readonly ProductInfo5 Instance;

        static InstanceHolder()
        {
            Instance = new ProductInfo5();
        }
    }
}
