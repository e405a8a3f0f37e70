/// <summary>
/// A ShapeBase3 subclass that carries a single integer index.
/// </summary>
internal sealed class IndexHolder5 : ShapeBase3
{
	public int GetIndex()
	{
		return this.index;
	}

	public void SetIndex(int value)
	{
		this.index = value;
	}

	private int index;
}
