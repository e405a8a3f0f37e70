/// <summary>
/// Exposes the invariant culture for formatting that must not depend on the current culture.
/// </summary>
internal static class Cultures
{
    internal static readonly System.Globalization.CultureInfo InvariantCulture = System.Globalization.CultureInfo.InvariantCulture;
}
