/// <summary>
/// Static helpers with no effect: each text method returns null whatever its arguments, and Release
/// and Configure return at once.
/// </summary>
internal sealed class NullStubs
{
    internal static System.String NullText()
    {
      return null;
    }
    internal static System.String ResolveText(System.String text, System.String fallback)
    {
      return null;
    }
    internal static System.String ResolveText(System.String text)
    {
      return null;
    }
    internal static void Release(StyleElement element)
    {
    }
    internal static void Configure(bool enabled)
    {
    }
}
