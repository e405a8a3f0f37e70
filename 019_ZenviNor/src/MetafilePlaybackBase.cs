/// <summary>
/// Plays the records of a metafile document back onto a device context.
/// </summary>
internal abstract class MetafilePlaybackBase : ElementRenderer
{
    /// <summary>
    /// One context is shared by all records played, so state set by one record carries into the
    /// next.
    /// </summary>
    private DeviceContext deviceContext;

    protected MetafilePlaybackBase(EmfDocument document, RenderSettings10 settings)
        : base(document, settings)
    {
        RenderState5 state = new RenderState5();
        this.deviceContext = new DeviceContext(state);
        // The handle table is sized from the header's handle count, and slot 0 holds the document
        // itself.
        this.deviceContext.SetObjectTable(new HandleTable2((int)document.GetMetafile().GetHeader().GetHandleCount()));
        this.deviceContext.GetObjectTable().Set(0u, document);
    }

    protected abstract void PrepareCanvas(AffineMatrix8 transform, DeviceContext context);

    public override void ApplyBounds(RasterImage3 image)
    {
        // Binds the context to the target image and sets its host bounds to the whole image,
        // starting at the origin.
        this.deviceContext.SetDocument(image);
        this.deviceContext.SetHostBounds(new StoreHandle(new IntRectangle(0, 0, image.GetWidth(), image.GetHeight())));
    }

    public override void PlayRecords(object surface, AffineMatrix8 transform)
    {
        // The surface and settings are set, and the subclass prepares the canvas, before any
        // record plays.
        this.deviceContext.SetHostSurface(this.GetRenderSettings());
        this.deviceContext.SetSurface(surface);
        this.PrepareCanvas(transform, this.deviceContext);

        foreach (FileCacheKey record in this.GetSource().GetState())
        {
            RecordPlayer player = EmfHandlerRegistry.GetHandler(record.GetBounds());
            // A record type with no registered player stops playback with a corrupt-data error
            // naming that type.
            if (player == null)
            {
                throw new CorruptDataException(string.Concat(ResourceStrings2.GetString(-922805812), record.GetBounds().ToString(), ResourceStrings2.GetString(-922805798)));
            }

            player.Play(record, this.deviceContext);
            // Playback stops at the end-of-file record even if more records follow it.
            if (record.GetBounds() == EmfRecordType.EmfEof)
            {
                return;
            }
        }
    }
}
