/// <summary>
/// Passes each block of int pixels to a ChunkRowWriter that is built lazily on the first RenderInts
/// call and reused until ReleaseResources disposes it and clears the field.
/// </summary>
[Codec(MarkerKind.Fields)]
internal sealed class ChunkRenderer : ImageDecoder
{
    [Exposed]
    private int width;
    [Exposed]
    private int height;
    [Exposed]
    private ChunkRowWriter renderer;

    public ChunkRenderer(ImageSource source, int width, int height) : base(source, width, height)
    {
        this.width = width;
        this.height = height;
    }

    [Constructor]
    protected ChunkRenderer()
    {
    }

    public override void RenderInts(int[] data, BlockRegion region, IPageSource pageSource)
    {
        if (renderer == null)
        {
            // Built from the first call's pageSource; later calls reuse this writer and ignore
            // their own pageSource.
            renderer = new ChunkRowWriter(width, height, pageSource, ((StreamFilter)this).Stream, this, base.Settings);
        }
        renderer.Write(data, region);
    }

    protected override void ReleaseResources()
    {
        if (renderer != null)
        {
            renderer.Dispose();
            renderer = null;
        }
        base.ReleaseResources();
    }
}
