/// <summary>
/// Holds a two-element int buffer and a two-by-two int table, both allocated in the constructor and
/// replaceable through the setters.
/// </summary>
internal sealed class HistogramBuffers
{
	private int[] buffer;

	private int[][] table;

	public HistogramBuffers()
	{
		SetBuffer(new int[2]);
		SetTable(new int[2][]);
		for (int i = 0; i < 2; i++)
		{
			GetTable()[i] = new int[2];
		}
	}

	public int[] GetBuffer()
	{
		return buffer;
	}

	public void SetBuffer(int[] value)
	{
		buffer = value;
	}

	public int[][] GetTable()
	{
		return table;
	}

	public void SetTable(int[][] value)
	{
		table = value;
	}
}
