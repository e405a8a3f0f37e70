/// <summary>
/// Holds a HeaderSource and ContextOptions; Initialize passes atfx() and then each element of
/// acsj(), in order, to options.ttj.
/// </summary>
internal sealed class ItemWriter : IInitializable
{
	private HeaderSource source;
	private ContextOptions options;
	public ItemWriter(HeaderSource source, ContextOptions options)
	{
		this.source = source;
		this.options = options;
	}
	public void Initialize()
	{
		options.ttj(source.atfx());
		for (int i = 0; i < source.acsj().Length; i++)
		{
			options.ttj(source.acsj()[i]);
		}
	}
}
