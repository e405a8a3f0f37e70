/// <summary>
/// Shares a single reference to the invariant culture for culture-independent formatting and
/// parsing.
/// </summary>
internal static class InvariantCultureHolder
{
	internal static readonly System.Globalization.CultureInfo Culture = System.Globalization.CultureInfo.InvariantCulture;
}
