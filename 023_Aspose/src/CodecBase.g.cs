internal abstract class CodecBase : ImageWriterInfo
{
    protected CodecBase()
    {
    }

    protected override void SerializeEntry(ImageWriterInfo.FrameCursor cursor, BindingSource source, System.IO.Stream stream, DirectoryBase directory, ImageRegion region, ImageRegion bounds)
    {
        ImageSource2 image;
        if (source is DecodeContext)
        {
            if (directory.c == null || directory.c.GetType() == typeof(StyleBase))
            {
                directory = directory.tGiFd();
                var objects = new object[]
                {
                    Color2.wK(),
                    source.jFiFd(),
                    source.jFiFv()
                };
                StyleBase renderer = this.d().sFiFd(objects)?.c;
                if (renderer == null)
                    renderer = source.sFiFd(objects)?.c ?? new StyleBase();
                if (directory.c != null)
                    directory.c.BGiFd(renderer);
                directory.c = renderer;
            }
            DecodeContext metafileSource = (DecodeContext) source;

            this.BeginFrame(cursor, metafileSource);
            image = this.ResolveEntry(directory, bounds, metafileSource);
            this.EndFrame(cursor, metafileSource);
        }
        else if (directory.B && source is IImageSize)
            image = ((IImageSize) source).dxiFd();
        else
            image = (ImageSource2) source;

        try
        {
            this.BeginFrame(cursor, image);
            if (region == kmy())
                region = ((BindingSource) image).jFiFd();
            this.FSiFd(cursor, image, stream, directory, region);
            this.EndFrame(cursor, image);
        }
        finally
        {
            if ((object) image != (object) source)
                image.Dispose();
        }
    }

    protected virtual ImageSource2 ResolveEntry(DirectoryBase directory, ImageRegion bounds, DecodeContext context)
    {
        return StubFactory.CreateStub(context, directory, bounds);
    }

    private void BeginFrame(ImageWriterInfo.FrameCursor cursor, BindingSource source)
    {
        this.kmz().d(cursor.c(), source);
    }

    private void EndFrame(ImageWriterInfo.FrameCursor cursor, BindingSource source)
    {
        this.kmz().d();
    }
}
