/// <summary>
/// Keeps a string's characters and length with start and end offsets, which are not checked.
/// </summary>
internal sealed class TextSpan2
{
	public readonly int Length;

	public readonly char[] Chars;

	public readonly int Start;

	public readonly int End;

	public TextSpan2(string s, int start, int end)
	{
		Length = s.Length;
		Chars = s.ToCharArray();
		Start = start;
		End = end;
	}
}
