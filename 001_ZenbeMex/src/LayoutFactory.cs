/// <summary>
/// Each GetBounds call builds a new CipherBuffer over the same stored CipherSettings, so no two
/// calls return the same buffer.
/// </summary>
internal sealed class LayoutFactory : IBoundsProvider
{
	protected readonly CipherSettings layoutContext;

	public LayoutFactory(CipherSettings layoutContext)
	{
		this.layoutContext = layoutContext;
	}

	public IByteBuffer3 GetBounds()
	{
		return new CipherBuffer(layoutContext);
	}
}
