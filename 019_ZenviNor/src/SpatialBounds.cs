/// <summary>
/// Holds coordinates, a node, an index and a maximum starting at double.MaxValue.
/// </summary>
internal sealed class SpatialBounds
{
	internal Vector3D2 Coordinates;

	internal SpatialNode UnitScale;

	internal int Index;

	internal double MaxValue = double.MaxValue;

	public SpatialBounds()
	{
	}
}
