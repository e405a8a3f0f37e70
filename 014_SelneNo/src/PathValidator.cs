/*
 * Predicates on drawable paths. HasAnyFill is true when a provider has a non-identity style or a
 * path with at least one segment. HasPathData is true when a path has a fill or a stroke set.
 */
using Aspose.Rendering;

internal sealed class PathValidator
{
	public PathValidator()
	{
	}

	public static bool HasAnyFill(IPathProvider provider)
	{
		return PathValidator.HasLineStyle(provider) || PathValidator.HasFillStyle(provider);
	}

	public static bool HasLineStyle(IPathProvider provider)
	{
		return provider.GetStyle() != null && !provider.GetStyle().IsIdentity();
	}

	public static bool HasFillStyle(IPathProvider provider)
	{
		return provider.GetPath() != null && provider.GetPath().GetSegmentCount() != 0;
	}

	public static bool HasPathData(GarmenixPath path)
	{
		return path.GetFill() != null || path.GetStroke() != null;
	}
}
