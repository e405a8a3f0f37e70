/*
 * Holds one shared reference to the invariant culture for culture-independent formatting.
 */
using System.Globalization;

internal static class CultureHelper
{
	internal static readonly CultureInfo invariantCulture = CultureInfo.InvariantCulture;
}
