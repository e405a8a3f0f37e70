/*
 * Encodes pages to a stream through a writer built from the options. BeginEncode must run first:
 * it rejects options that are not ImageSource, applies the image's color map, wraps the stream in
 * a DataSource and creates the writer with EncoderFactory.d. WritePage reuses that writer for each
 * page. ReleaseStream disposes the DataSource.
 */
using System;
using System.IO;

internal sealed class ImageStreamWriter : NodeProcessorBase
{
    private DataSource dataSource;
    private FieldWriterBase writer;

    public ImageStreamWriter()
    {
    }

    protected override string FileExtension()
    {
        return StringTable.d(2013304985);
    }

    protected override bool CanHandle(RasterImage2 image, ImageBase options)
    {
        return false;
    }

    protected override bool SupportsMultiFrame()
    {
        return false;
    }

    protected override void WritePage(NodeProcessor.ItemKey key, RasterImageBase page, Stream stream, ImageBase options, BlockRegion region)
    {
        // The flag is true only for the final key position; for example, with v()=3 it is true
        // when t() is 2.
        DocumentProvider.d(page, writer, key.t() == key.v() - 1, (ImageSource)options, region);
    }

    protected override void BeginEncode(RasterImage2 image, Stream stream, ImageBase options, NodeProcessor.ItemKey key, BlockRegion region, bool flag)
    {
        ImageSource source = options as ImageSource;
        if (source == null)
        {
            throw new ArgumentException(StringTable.d(2013453677), StringTable.d(2013453633));
        }
        source.d(image.GetColorMapValue());
        dataSource = new DataSource(stream);
        // True only when options is a subclass of ImageSource, not ImageSource itself.
        bool isDerived = source.GetType() != typeof(ImageSource);
        writer = EncoderFactory.d(dataSource, source.mkc(), isDerived);
        writer.QpiFv();
    }

    protected override void ReleaseStream(bool disposing, NodeProcessor.ItemKey key)
    {
        dataSource.Dispose();
    }
}
