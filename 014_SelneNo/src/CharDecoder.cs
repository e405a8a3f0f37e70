/// <summary>
/// Abstract decoder in which each subclass turns a char array and two integers into a string.
/// </summary>
internal abstract class CharDecoder
{
	public abstract string Decode(char[] A_0, int A_1, int A_2);
}
