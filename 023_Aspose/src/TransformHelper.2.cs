/// <summary>
/// Computes regions for BindingSource objects. GetBounds takes the source's region and, when the
/// source implements IImageSize, replaces its size with the reported one. GetFullBounds unions that
/// with each child's bounds from an IVisitor source. ToLocal intersects region with container, then
/// shifts it by the container's origin: a container at (10,20) moves a region at (15,25) to (5,5).
/// </summary>
[MarkerAttribute2]
internal static class TransformHelper
{
	[MarkerAttribute2]
	public static ImageRegion GetFullBounds(BindingSource source)
	{
		ImageRegion region = GetBounds(source);
		if (source is IVisitor)
		{
			BindingSource[] children = ((IVisitor)source).GetSources();
			if (children != null)
			{
				BindingSource[] list = children;
				foreach (BindingSource child in list)
				{
					region = ImageRegion.Union(region, GetBounds(child));
				}
			}
		}
		return region;
	}

	[MarkerAttribute2]
	public static ImageRegion ToLocal(ImageRegion container, ImageRegion region)
	{
		ImageRegion result = region;
		result.Intersect(container);
		result.Offset(-container.GetX(), -container.GetY());
		return result;
	}

	[MarkerAttribute2]
	public static ImageRegion ToLocal(BindingSource source, ImageRegion region)
	{
		return ToLocal(GetBounds(source), region);
	}

	[MarkerAttribute2]
	public static ImageRegion GetBounds(BindingSource source)
	{
		ImageRegion region = source.GetRegion();
		IImageSize size = source as IImageSize;
		if (size != null)
		{
			region.SetSize(new Extent(size.ReadHeight(), size.ReadWidth()));
		}
		return region;
	}
}
