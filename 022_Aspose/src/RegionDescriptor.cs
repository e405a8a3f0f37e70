/// <summary>
/// IPixelRegion holding a SizedBitmapBase, a djj value and an x, y position, all fixed by the
/// constructor.
/// </summary>
internal sealed class RegionDescriptor : IPixelRegion
{
	public RegionDescriptor(SizedBitmapBase semantics, djj name, int x, int y)
	{
		this.semantics = semantics;
		this.name = name;
		this.x = x;
		this.y = y;
	}

	private readonly SizedBitmapBase semantics;

	private readonly djj name;

	private readonly int x;

	private readonly int y;
}
