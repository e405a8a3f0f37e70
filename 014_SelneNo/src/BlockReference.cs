internal sealed partial class BlockReference : IBufferFilter
{
	private readonly NibbleRecord source;
	private readonly int index;

	/// <summary>
	/// Stores the record reference and index as given; both stay fixed afterward.
	/// </summary>
	public BlockReference(NibbleRecord source, int index)
	{
		this.source = source;
		this.index = index;
	}
}
