/// <summary>
/// Single shared source of product metadata. Author, name and license come from StringTable keys on
/// every call. The version is fetched once through ResourceHost.InvokeMember when the type
/// initializes, and is then held in a static field.
/// </summary>
internal sealed class ContentTypeInfo : ProductInfo
{
    private ContentTypeInfo()
    {
    }

    private static string version = ReadVersion();

    public static ContentTypeInfo GetInstance() => InstanceHolder.Instance;

    public override string GetAuthor() => StringTable.Lookup(678721287);

    public override string GetVersion() => version;

    public override string GetProductName() => StringTable.Lookup(678721488);

    public override string GetLicense() => StringTable.Lookup(678721302);

    private static string ReadVersion() => (string)ResourceHost.GetHost().InvokeMember(ResourceHost.GetResourceStream(), "i_`TP<)ls\"", null);

    private static class InstanceHolder
    {
        internal static readonly ContentTypeInfo Instance;

        /// <summary>
        /// This static constructor runs on first access to Instance, so the one ContentTypeInfo is
        /// created when GetInstance is first called.
        /// </summary>
        static InstanceHolder() => Instance = new ContentTypeInfo();
    }
}
