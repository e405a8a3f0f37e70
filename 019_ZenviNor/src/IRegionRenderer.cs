/*
 * Renders a region into a rectangle with the given options, and reports whether the region is
 * empty.
 */
using ZenviNor;

internal interface IRegionRenderer
{
	bool GetIsEmpty();

	RenderOptions6 GetRegion();

	void Render(Rectangle box, RenderOptions6 anchor, IRenderOptions2 associativity);
}
