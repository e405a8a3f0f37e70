/// <summary>
/// Gives four fixed strings. Each one is looked up by numeric key in ResourceCache on every call,
/// and nothing is kept in a field.
/// </summary>
internal sealed class LookupTable
{
    internal LookupTable() {}
    public static string GetFirstText()
    {
        return ResourceCache.Lookup(596711873);
    }
    public static string GetSecondText()
    {
        return ResourceCache.Lookup(596711735);
    }
    public static string GetThirdText()
    {
        return ResourceCache.Lookup(596711741);
    }
    public static string GetFourthText()
    {
        return ResourceCache.Lookup(596711715);
    }
}
