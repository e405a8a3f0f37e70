/// <summary>
/// Supplies constant product description strings through the ProductDescriptor overrides and shares
/// one instance. The nested holder's static constructor creates that instance when Instance first
/// reads its field.
/// </summary>
internal sealed class ProductInfo9 : ProductDescriptor
{
    private const string _releaseDate = "2024.10.30";
    private const string _version = "24.10";
    private const string _platform = ".NET";
    private const string _family = "GalnoRas.Conversion";

    /// <summary>
    /// ProductInfo9 class singleton instance
    /// </summary>
    public static ProductInfo9 Instance()
    {
        return InstanceHolder._instance;
    }

    public override string GetDisplayName()
    {
        // The display name is the release-date constant, while the short name returns the version
        // constant.
        return _releaseDate;
    }

    public override string GetPlatformName()
    {
        return _platform;
    }

    public override string GetFamilyName()
    {
        return _family; 
    }

    public override string GetShortName()
    {
        return _version; 
    }

    /// <summary>
    /// Singleton class
    /// </summary>
    private static class InstanceHolder
    {
        internal static readonly ProductInfo9 _instance;

        static InstanceHolder()
        {
            _instance = new ProductInfo9();
        }
    }
}
