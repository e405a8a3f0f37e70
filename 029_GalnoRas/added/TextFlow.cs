/// <summary>
/// The string tests of TextFlow (its Direction enum stands in the declarations file): empty means
/// null or "", blank also counts whitespace-only text.
/// </summary>
internal static partial class TextFlow
{
    internal static bool IsNullOrEmpty(string value)
    {
        return string.IsNullOrEmpty(value);
    }

    internal static bool IsEmpty(string value)
    {
        return string.IsNullOrEmpty(value);
    }

    internal static bool IsNullOrWhiteSpace(string value)
    {
        return string.IsNullOrWhiteSpace(value);
    }

    internal static bool IsEmptyOrWhiteSpace(string value)
    {
        return string.IsNullOrWhiteSpace(value);
    }

    internal static bool IsBlank(string value)
    {
        return string.IsNullOrWhiteSpace(value);
    }

    internal static bool IsNullOrBlank(string value)
    {
        return string.IsNullOrWhiteSpace(value);
    }
}
