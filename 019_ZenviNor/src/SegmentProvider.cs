/// <summary>
/// Abstract base whose subclasses split a PlacedElement by tolerance, sharing a PathCollider.
/// </summary>
internal abstract class SegmentProvider
{
	protected PathCollider collider;

	public abstract PlacedElement[] Subdivide(float tolerance, PlacedElement element);

	protected SegmentProvider(PathCollider collider)
	{
		this.collider = collider;
	}
}
