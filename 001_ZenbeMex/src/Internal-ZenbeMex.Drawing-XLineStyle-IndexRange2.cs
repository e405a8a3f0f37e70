/// <summary>
/// Holds a mutable pair of integer positions, Start and End.
/// </summary>
internal sealed class IndexRange2
{
	public int Start;

	public int End;
}
