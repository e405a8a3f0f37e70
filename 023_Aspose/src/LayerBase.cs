/// <summary>
/// Holds a source image and the part of a requested region that lies inside the source's bounds,
/// clipped once in the constructor. Size, width and priority all come from that clipped region.
/// </summary>
internal abstract class LayerBase : StreamBase, IPriorityHolder
{
	private readonly ImageSource2 source;

	private readonly ImageRegion bounds;

	protected LayerBase(ImageSource2 source, ImageRegion bounds)
	{
		this.source = source;
		this.bounds = ImageRegion.Intersect(((BindingSource)source).Bounds(), bounds);
	}

	public ImageSource2 GetSource()
	{
		return source;
	}

	public GridPoint Size()
	{
		return Bounds().iwa();
	}

	public ImageRegion Bounds()
	{
		return bounds;
	}

	public int Width()
	{
		return Bounds().c();
	}

	public int GetPriority()
	{
		return Bounds().t();
	}
}
