/// <summary>
/// Pairs a DrawingState6 reference with an integer index, both unvalidated.
/// </summary>
internal sealed class LayerReference2 : Element5
{
	private DrawingState6 state;

	private int index;

	public DrawingState6 GetState()
	{
		return this.state;
	}

	public void SetState(DrawingState6 value)
	{
		state = value;
	}

	public int GetIndex()
	{
		return this.index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}
}
