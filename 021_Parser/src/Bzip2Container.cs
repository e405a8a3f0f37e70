/*
 * Exposes a bzip2 stream as a container that always holds exactly one item. The constructor
 * rewinds the stream, wraps it in a Bzip2Archive and passes the archive to the encoder singleton.
 * LoadItems reports a single entry with a fixed resource name and size 0. OpenItemStream returns
 * the archive's decompressed stream for whatever entry id it is given, and Release disposes the
 * archive once.
 */
using System.Collections.Generic;
using System.IO;
using Aspose.Zip.Bzip2;
using GalnoRas.Parser.Options;
using GalnoRas.Parser.Data;

internal sealed class Bzip2Container : ContainerReader
{
    private Bzip2Archive archive;

    public Bzip2Container(Stream stream, LoadOptions options, ByteCounter manager)
        : base(manager)
    {
        // Rewinds so the archive reads from byte 0, whatever earlier reads left the position at.
        stream.Position = 0;
        archive = new Bzip2Archive(StreamHelpers.NormalizeStream(stream), null);
        Singleton<Utf8Encoder>.GetInstance().CompareEncoded<Bzip2Archive>(archive, true, string.Empty);
    }

    protected override void Release(bool disposing)
    {
        if (disposing && archive != null)
        {
            archive.Dispose();
            // Nulling the field makes a second Release call skip the dispose.
            archive = null;
        }
    }

    protected override IList<ContainerItem> LoadItems()
    {
        return new ContainerItem[] { new ContainerItem(this, ResourceStrings.GetString(844097896), 0, null) };
    }

    protected override Stream OpenItemStream(string entryId)
    {
        // The entry id is ignored, because there is only the one stream to open.
        return archive.Open();
    }
}
