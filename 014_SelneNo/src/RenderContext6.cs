/// <summary>
/// Stores a ComponentInfo, x and y values, and an optional-argument count. All of them are set once
/// by the constructor and are readonly afterwards.
/// </summary>
internal sealed class RenderContext6 : IByteFilter
{
	private readonly ComponentInfo componentInfo;

	private readonly int x;

	private readonly int y;

	private readonly int optionalArgsCount;

	public RenderContext6(ComponentInfo magick, int x, int y, int optionalArgsCount)
	{
		componentInfo = magick;
		this.x = x;
		this.y = y;
		this.optionalArgsCount = optionalArgsCount;
	}
}
