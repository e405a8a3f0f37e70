/// <summary>
/// Five separate index slots, each -1 until assigned.
/// </summary>
internal sealed class IndexSet
{
	public int FirstIndex = -1;

	public int SecondIndex = -1;

	public int ThirdIndex = -1;

	public int FourthIndex = -1;

	public int FifthIndex = -1;
}
