/*
 * Extension that wraps an StlImage and its renderer in an StlMeshBuilder, typed as DrawingGroup.
 */
using ZenviNor.FileFormats.Stl;

internal static class StlImageExtensions
{
	internal static DrawingGroup WrapStlImage(this StlImage image, StlRenderer renderer, bool flag)
	{
		return new StlMeshBuilder(image, flag, renderer);
	}
}
