/// <summary>
/// Pairs a double weight with a Bounds2 color, both public fields.
/// </summary>
sealed class WeightedColor
{
	public double Weight;

	public Bounds2 Color;

    public WeightedColor()
    {
    }
}
