/// <summary>
/// Bitmap data created from a random source with 256 passed to the base, which also holds a binding
/// that GetBinding returns.
/// </summary>
internal sealed class WrappedSource2 : BitmapData2
{
	private readonly SourceBinding binding;

	public WrappedSource2(RandomSource random, SourceBinding binding) : base(random, 256)
	{
		this.binding = binding;
	}

	public SourceBinding GetBinding()
	{
		return binding;
	}
}
