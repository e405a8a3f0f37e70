/// <summary>
/// Holds a start and an end Color3 with plain getters and setters, stored independently.
/// </summary>
internal sealed class RangeBounds
{
	private Color3 start;

	private Color3 end;

	public Color3 GetStart()
	{
		return start;
	}

	public void SetStart(Color3 value)
	{
		start = value;
	}

	public Color3 GetEnd()
	{
		return end;
	}

	public void SetEnd(Color3 value)
	{
		end = value;
	}
}
