/// <summary>
/// Immutable pair of a column count and a scale, both set once by the constructor.
/// </summary>
internal sealed class ColumnSpec2
{
	internal ColumnSpec2(int count, double scale)
	{
		this.count = count;
		this.scale = scale;
	}
	internal double GetScale()
	{
		return this.scale;
	}
	internal int GetCount()
	{
		return this.count;
	}
	private readonly double scale;
	private readonly int count;
}
