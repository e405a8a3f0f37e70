/*
 * Serves an archive document as a set of containers: the reader reports support for the container
 * and image features, lists archive items as containers, and derives image areas by filtering
 * those same items. The archive reader is created on first use and kept until disposal.
 */
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Exceptions;
using GalnoRas.Parser.Options;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ArchiveContainerReader : DocumentParserBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ArchiveReader _archiveReader;

    public override bool SupportsFeature(string containerItemType)
    {
        if (!(containerItemType == "Container"))
        {
            return containerItemType == "Images";
        }
        return true;
    }

    public override IEnumerable<ContainerItem> GetContainers()
    {
        return GetArchiveReader().GetItems();
    }

    public override IEnumerable<PageImageArea> GetImageAreas(int? pageNumber, PageAreaOptions options)
    {
        // pageNumber and options are ignored; the areas come from every container the archive
        // lists, passed through AreaFilter.bmuq.
        return AreaFilter.bmuq(GetContainers());
    }

    protected override void DisposeResources(bool disposing)
    {
        if (disposing && _archiveReader != null)
        {
            _archiveReader.Dispose();
            // Clearing the field lets a later GetArchiveReader call build a new reader instead of
            // returning the disposed one.
            _archiveReader = null;
        }
        base.DisposeResources(disposing);
    }

    private ArchiveReader GetArchiveReader()
    {
        if (_archiveReader == null)
        {
            try
            {
                // Any InvalidDataException raised while opening is reported as an
                // unsupported-format error with the encrypted-archive message.
                _archiveReader = new SevenZipContainer(GetDocument().bkje(), GetLoadOptions(), __n21d72a0e6cb6ceca3930f233());
            }
            catch (System.IO.InvalidDataException)
            {
                throw new UnsupportedDocumentFormatException("Encrypted 7-Zip archives are not supported.");
            }
        }
        return _archiveReader;
    }
}
