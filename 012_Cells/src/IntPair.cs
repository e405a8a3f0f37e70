/// <summary>
/// Holds two integers fixed at construction and returns them through First and Second.
/// </summary>
internal class IntPair
{
	private int first;

	private int second;

	internal IntPair(int first, int second)
	{
		this.first = first;
		this.second = second;
	}

	public int First()
	{
		return first;
	}

	public int Second()
	{
		return second;
	}
}
