/*
 * Exposes a gzip stream as a container with a single entry. The constructor rewinds the stream and
 * opens the archive. LoadItems reports one item at index 0, OpenItemStream returns the
 * decompressed stream whatever path is asked for, and Release disposes the archive once.
 */
using Aspose.Zip;
using Aspose.Zip.Gzip;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using System.Collections.Generic;
using System.IO;

internal sealed class GzipContainer : ContainerReader
{
    private GzipArchive archive;

    public GzipContainer(Stream stream, LoadOptions loadOptions, ByteCounter exceptionManager)
        : base(exceptionManager)
    {
        stream.Position = 0;
        archive = new GzipArchive(StreamHelpers.NormalizeStream(stream), false);
        Singleton<Utf8Encoder>
            .GetInstance()
            .CompareEncoded<GzipArchive>(archive, true, string.Empty);
    }

    protected override void Release(bool isDisposing)
    {
        if (isDisposing && archive != null)
        {
            archive.Dispose();
            archive = null;
        }
    }

    protected override IList<ContainerItem> LoadItems()
    {
        return new[] { new ContainerItem(this, ResourceStrings.EntryItem, 0) };
    }

    protected override Stream OpenItemStream(string path)
    {
        return archive.Open();
    }
}
