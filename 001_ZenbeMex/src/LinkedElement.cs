/// <summary>
/// A BitmapData2 built from a random source with byte.MaxValue, carrying the ContextOptions
/// returned by GetOwner.
/// </summary>
internal sealed class LinkedElement : BitmapData2
{
	public LinkedElement(RandomSource source, ContextOptions options) : base(source, byte.MaxValue)
	{
		this.options = options;
	}

	public ContextOptions GetOwner()
	{
		return this.options;
	}

	private ContextOptions options;
}
