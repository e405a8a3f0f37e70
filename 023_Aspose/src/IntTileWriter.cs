/// <summary>
/// Int counterpart of the byte tile stage. The constructor passes directory.tGiFd() to TileBase.d
/// and keeps context.jtn() as the format; MapRegion writes the values through ValueWriter with that
/// format, then forwards all arguments to the next mapper.
/// </summary>
internal class IntTileWriter : TileProcessor, IRegionMapper
{
	private readonly IRegionMapper next;
	private readonly w0 format;

	public IntTileWriter(ImageSource2 source, ImageRegion bounds, IRegionMapper next, DirectoryBase directory) : base(source, bounds, directory, true)
	{
		this.next = next;
		CallContext context = directory.tGiFd();
		TileBase.d(context);
		format = context.jtn();
	}

	public void MapRegion(ImageRegion region, int[] values, Extent origin, Extent size)
	{
		IPriorityHolder holder = CreateReader();
		ValueWriter.Create(this).Write(holder, region, values, format, null);
		next.MapRegion(region, values, origin, size);
	}
}
