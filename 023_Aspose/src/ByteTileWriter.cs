/// <summary>
/// Tile stage for byte data. Each Process call writes the data through a ValueWriter, using a
/// reader from CreateReader and the context stored at construction (context.jts(), after it has
/// been passed to TileBase.d), then forwards the same arguments to the next processor. The options
/// overload ignores its options.
/// </summary>
internal sealed class ByteTileWriter : TileProcessor, IProcessor
{
	private readonly IProcessor next;
	private readonly CallContext context;

	public ByteTileWriter(ImageSource2 source, ImageRegion bounds, IProcessor next, CallContext context) : base(source, bounds, null, false)
	{
		this.next = next;
		context = context.jts();
		TileBase.d(context);
		this.context = context;
	}
	public void Process(ImageRegion region, byte[] data, Extent origin, Extent size)
	{
		IPriorityHolder holder = CreateReader();
		ValueWriter.Create(this).Write(holder, region, data, context, null);
		next.Process(region, data, origin, size);
	}
	public void Process(ImageRegion region, byte[] data, Extent origin, Extent size, DecodeOptions options)
	{
		Process(region, data, origin, size);
	}
}
