/// <summary>
/// Fixed rectangle from minX, minY to maxX, maxY, tagged as a Destination result. ToString prints
/// the four bounds in the form "/D [minX minY /PELVILIA maxX maxY null]", using
/// WeightedOwner.Culture.
/// </summary>
internal sealed class RectBounds2 : ResultBase
{
	private readonly float maxY;

	private readonly float minX;

	private readonly float minY;

	private readonly float maxX;

	public RectBounds2(float minX, float minY, float maxX, float maxY)
		: base(ValueKind5.Destination)
	{
		this.minX = minX;
		this.minY = minY;
		this.maxX = maxX;
		this.maxY = maxY;
	}

	public float GetMaxY()
	{
		return maxY;
	}

	public float GetMinX()
	{
		return minX;
	}

	public float GetMinY()
	{
		return minY;
	}

	public float GetMaxX()
	{
		return maxX;
	}

	public override string ToString()
	{
		return string.Format(WeightedOwner.Culture, "/D [{0} {1} /PELVILIA {2} {3} null]", GetMinX(), GetMinY(), GetMaxX(), GetMaxY());
	}
}
