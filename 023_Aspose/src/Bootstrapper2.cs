internal static class Bootstrapper2
{
    /// <summary>
    /// Only calls NotSupportedHelper.d and does nothing else.
    /// </summary>
    public static void Initialize()
    {
        NotSupportedHelper.d();
    }
}
