/// <summary>
/// Keeps a process-wide activation flag that MarkActivated sets and IsActivated reads; nothing
/// shown clears it. GetProductTitle joins the current product's title and license around a
/// looked-up separator.
/// </summary>
internal sealed class AppInfo
{
    private static bool activated;

    public static string GetProductTitle()
    {
        ProductInfo productInfo = ProductInfo.GetCurrent();
        return productInfo?.GetFullTitle() + StringTable.Lookup(678437205) + productInfo?.GetLicense();
    }

    internal static void MarkActivated()
    {
        activated = true;
    }

    internal static bool IsActivated()
    {
        return activated;
    }
}
