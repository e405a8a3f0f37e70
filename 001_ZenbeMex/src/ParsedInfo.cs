/// <summary>
/// Plain holder of parsed text pieces; every field starts null.
/// </summary>
internal sealed class ParsedInfo
{
	internal string FirstText;

	internal string SecondText;

	internal string[] Items;

	internal string LastText;
}
