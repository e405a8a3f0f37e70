/// <summary>
/// Tests whether a character differs from U+00B5, the micro sign.
/// </summary>
internal static class CharFilter
{
    internal static bool IsNotMicroSign(char c)
    {
        return c != '\u00B5';
    }
}
