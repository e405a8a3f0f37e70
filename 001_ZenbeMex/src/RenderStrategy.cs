/// <summary>
/// Abstract source of PropertyAccessor frames with two shared instances, an EmptyPageSource and a
/// DefaultLayoutProvider, each created once. BuildPage ignores its flag and just calls CreateFrame
/// unless a subclass overrides it.
/// </summary>
internal abstract class RenderStrategy
{
    public abstract PropertyAccessor CreateFrame();

    /// <summary>
    /// This is a mutable field, so setting it on an object from GetPrimary or GetSecondary changes
    /// it for every caller that uses that shared instance.
    /// </summary>
    internal ReferenceFlag Level = ReferenceFlag.Default;

    private static readonly RenderStrategy sPrimary = new EmptyPageSource();
    private static readonly RenderStrategy sSecondary = new DefaultLayoutProvider();

    public static RenderStrategy GetPrimary()
    {
        return sPrimary;
    }

    public static RenderStrategy GetSecondary()
    {
        return sSecondary;
    }

    internal virtual PropertyAccessor BuildPage(bool ignoreMarkChar)
    {
        return CreateFrame();
    }
}
