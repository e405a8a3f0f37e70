/// <summary>
/// All fields are readonly, so a descriptor never changes after construction.
/// </summary>
internal sealed class TileDescriptor
{
	private readonly AbstractDataBlock block;
	private readonly int left;
	private readonly int top;
	private readonly bool fromCache;

	/// <summary>
	/// Initializes a new instance of the <see cref="TileDescriptor"/> class.
	/// </summary>
	/// <param name="block">The data block.</param>
	/// <param name="left">The left.</param>
	/// <param name="top">The top.</param>
	/// <param name="fromCache">if set to <c>true</c> [from cache].</param>
	public TileDescriptor(AbstractDataBlock block, int left, int top, bool fromCache)
	{
		this.block = block;
		this.left = left;
		this.top = top;
		this.fromCache = fromCache;
	}
}
