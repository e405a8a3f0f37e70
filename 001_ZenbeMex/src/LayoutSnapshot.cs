/// <summary>
/// Holds bounds, width, height, depth and a style. The constructor sets each of them once, and they
/// are exposed as readonly fields.
/// </summary>
internal sealed class LayoutSnapshot
{
	public readonly IStrokeOptions bounds;

	public readonly double width;

	public readonly double height;

	public readonly double depth;

	public readonly FormatKey2 style;

	public LayoutSnapshot(IStrokeOptions bounds, double width, double height, double depth, FormatKey2 style)
	{
		this.bounds = bounds;
		this.width = width;
		this.height = height;
		this.depth = depth;
		this.style = style;
	}
}
