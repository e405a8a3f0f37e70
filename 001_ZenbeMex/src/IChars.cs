/// <summary>
/// Single parameterless accessor that returns a char array.
/// </summary>
internal interface IChars
{
	char[] GetChars();
}
