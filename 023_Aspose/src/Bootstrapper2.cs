internal static class Bootstrapper2
{
    /// <summary>
    /// Only calls NotSupportedHelper.Throw and does nothing else.
    /// </summary>
    public static void Initialize()
    {
        NotSupportedHelper.Throw();
    }
}
