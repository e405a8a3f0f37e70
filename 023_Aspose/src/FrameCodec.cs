/*
 * Bridges a frame cursor to TIFF decoding and encoding. ReadFrame wraps the stream in a ByteSource
 * and builds an initialized reader. EncodeFrame hands that reader to TiffImage, and Release
 * disposes the source. Both fields are set only in ReadFrame, so ReadFrame must run before
 * EncodeFrame or Release.
 */
using System;
using System.IO;

sealed class FrameCodec : CodecBase
{
    private ByteSource source;
    private BaseReader2 reader;

    public FrameCodec()
    {
    }

    protected override string FormatName()
    {
        return ResourceStrings.GetString(-1405867641);
    }

    protected override bool CanRead(BindingSource options, DirectoryBase directory)
    {
        return false;
    }

    protected override bool SupportsSaving()
    {
        return false;
    }

    protected override void EncodeFrame(ImageWriterInfo.FrameCursor cursor, ImageSource2 image, Stream stream, DirectoryBase directory, ImageRegion region)
    {
        // The last-frame flag is true only when CurrentIndex equals FrameCount minus one, e.g.
        // index 2 of 3 frames.
        TiffImage.EncodeFrame(image, reader, cursor.CurrentIndex() == cursor.FrameCount() - 1, (TiffDirectory)directory, region);
    }

    protected override void ReadFrame(BindingSource options, Stream stream, DirectoryBase directory, ImageWriterInfo.FrameCursor cursor, ImageRegion region, bool flag)
    {
        TiffDirectory jg = directory as TiffDirectory;
        if (jg == null)
            throw new ArgumentException(ResourceStrings.GetString(-1405867638), ResourceStrings.GetString(-1405867602));
        jg.SetMaxMemory(options.MaxMemory());
        source = new ByteSource(stream);
        // Any subclass of TiffDirectory selects the LZW-flagged reader; the exact base type does
        // not.
        bool lzwEncoding = jg.GetType() != typeof(TiffDirectory);
        reader = Codecs.CreateReader(source, jg.GetByteOrder(), lzwEncoding);
        reader.Initialize();
    }

    protected override void Release(bool disposing, ImageWriterInfo.FrameCursor cursor)
    {
        source.Dispose();
    }
}
