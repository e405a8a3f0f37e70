/// <summary>
/// Static bounds pair, Minimum 0 and Maximum 49, both writable.
/// </summary>
internal sealed class Limits2
{
	internal static int Minimum = 0;

	internal static int Maximum = 49;
}
