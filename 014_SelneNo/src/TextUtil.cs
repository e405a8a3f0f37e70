/// <summary>
/// ContainsText searches ordinally, upper-casing both strings with the current culture when
/// ignoring case. HasText is true for non-null, non-empty strings.
/// </summary>
internal sealed class TextUtil {
    internal static bool ContainsText(string text, string value, bool ignoreCase) {
        if (ignoreCase) {
            return text.ToUpper().Contains(value.ToUpper());
        }
        return text.Contains(value);
    }

    internal static bool HasText(string text) {
        return string.IsNullOrEmpty(text) == false;
    }
}
