/// <summary>
/// Decodes image strips into a caller's pixel array and creates the decoder lazily on the first
/// call from the directory, width, height, rows per strip and data. A call with null pixels only
/// makes sure the decoder exists. Decoded output goes through a nested sink that forwards refresh,
/// resize and byte-buffer calls to the given view, while the sink's own Refresh does nothing.
/// ReleaseResources disposes and clears the decoder so that a later call builds a new one, then
/// releases the base resources.
/// </summary>
internal sealed class FrameRenderer2 : PaletteRowEncoder
{
    private PaletteRowEncoder.TiffDecoderBase decoder;
    private ForwardingSink sink;

    public override void __nbf22d352ad9ca62eb44abbf9(int[] pixels, ZenviNor.Rectangle bounds, IPanelView view)
    {
        if (decoder == null)
        {
            decoder = CreateDecoder(GetDirectory(), GetImageWidth(), GetImageHeight(), this.GetRowsPerStrip(), GetData());
        }

        if (pixels != null)
        {
            sink = new ForwardingSink(view);
            decoder.Decode(pixels, (IPanelView)sink);
        }
    }

    protected override void ReleaseResources()
    {
        if (decoder != null)
        {
            decoder.Dispose();
            decoder = null;
        }

        base.ReleaseResources();
    }

    private sealed class ForwardingSink : IPanelView, IByteWriter, IRefreshable
    {
        private readonly IPanelView target;

        public ForwardingSink(IPanelView target)
        {
            this.target = target;
            Refresh();
        }

        public void Refresh2()
        {
            target.Refresh2();
        }

        public void Resize(int size)
        {
            target.Resize(size);
        }

        public void __nc5aafe32e78245ac1f569a17(byte[] buffer, int count)
        {
            target.__nc5aafe32e78245ac1f569a17(buffer, count);
        }

        public void Refresh()
        {
        }
    }
}
