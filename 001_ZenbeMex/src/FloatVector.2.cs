/// <summary>
/// Holds a fixed-length float array behind an indexer and reports its length as the processing
/// step's priority.
/// </summary>
internal sealed class FloatVector : ProcessingStep
{
	private readonly float[] values;

	public FloatVector(int size)
	{
		values = new float[size];
	}

	public float this[int index]
	{
		get { return values[index]; }
		set { values[index] = value; }
	}

	public override int GetPriority()
	{
		return values.Length;
	}
}
