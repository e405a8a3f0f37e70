/// <summary>
/// A ShapeRecord5 carrying two short values, lower and upper, set independently.
/// </summary>
internal sealed class ShortRange : ShapeRecord5
{
	private short lower;

	private short upper;

	internal short GetLower()
	{
		return lower;
	}

	internal void SetLower(short value)
	{
		lower = value;
	}

	internal short GetUpper()
	{
		return upper;
	}

	internal void SetUpper(short value)
	{
		upper = value;
	}
}
