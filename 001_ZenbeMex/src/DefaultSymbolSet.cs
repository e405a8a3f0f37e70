/// <summary>
/// Sets up the base name style with the character 'o' and the flag true.
/// </summary>
internal sealed class DefaultSymbolSet : SeparatorNameStyle
{
	internal DefaultSymbolSet() : base('o', true)
	{
	}
}
