/*
 * Reads, writes and removes the IPTC block inside a stream's image resource section, building on
 * ImageResourceReader. HasIptcEntry, ReadIptc and RemoveIptcEntry locate the block through
 * ReadImageResourceBlocks. WriteIptc removes any existing block first, then writes the new one
 * after the resources segment's payload and patches the section's stored 16-bit length by the size
 * change.
 */
using System.Collections.Generic;
using System.IO;

using GalnoRas.Metadata.Formats.Image;
using GalnoRas.Metadata.Standards.Iptc;

internal sealed class IptcResourceStream : ImageResourceReader, IIptcSource, IAtomContainer
{
    private readonly IIptcCodec _iptcCodec;

    public IptcResourceStream(Stream stream) : base(stream)
    {
        _iptcCodec = new IptcCodec(JpegSegmentWriter.Utf8);
    }

    public bool HasIptcEntry()
    {
        return GetIptcResource() != null;
    }

    /// <summary>
    /// Returns null, not an empty array, when there is no IPTC block; otherwise decodes the block's
    /// bytes starting at offset 0.
    /// </summary>
    public IptcDataSet[] ReadIptc()
    {
        IptcDataSet[] res = default;
        var iptcResource = GetIptcResource();
        if (iptcResource == null)
            return null;

        using (var ms = new MemoryStream(iptcResource.Data))
        {
            res = _iptcCodec.ReadFromStream(ms, 0L);
        }

        return res;
    }

    public void WriteIptc(IEnumerable<IptcDataSet> dataSets)
    {
        // Removing first keeps at most one IPTC block after the write.
        RemoveIptcEntry();

        byte[] iptcData = _iptcCodec.WriteToByteArray(dataSets);
        var iptcResource = new ImageResourceBlock("8BIM", ImageResourceID.Iptc, null, iptcData, 0L, 12);

        var resourcesSegment = GetPhotoshopSegment();
        // Throws before the stream is changed when the payload plus 14 plus the new block's size
        // exceeds 65531; for example, 60000 + 14 + 6000 = 66014 throws.
        if (resourcesSegment.GetPayloadLength() + 14 + iptcResource.GetTotalSize() > 65531)
            throw CreateTooLongException();

        var section = new ImageResourceSection(ActiveStream);
        section.WriteBlock(iptcResource, resourcesSegment.GetPayloadEnd() + 14L);

        // Adds the block's total size to the stored length, so that readers see the appended
        // block.
        UpdateResourcesSectionLength(resourcesSegment, iptcResource.GetTotalSize());
    }

    public void RemoveIptcEntry()
    {
        var iptcResourceSection = ReadImageResourceBlocks();
        if (iptcResourceSection != null)
        {
            var iptcResource = ImageResourceSection.FindBlockInList(iptcResourceSection.ResourceBlocks, ImageResourceID.Iptc);
            if (iptcResource != null)
            {
                // When IPTC is the only block, the method calls Reload instead of clearing the
                // block and shrinking the length.
                if (iptcResourceSection.ResourceBlocks.Count == 1)
                {
                    Reload();
                    return;
                }

                var section = new ImageResourceSection(ActiveStream);
                section.ClearBlock(iptcResource);

                // Passes the cleared block's size negated, so the shared helper shrinks the stored
                // length.
                UpdateResourcesSectionLength(iptcResourceSection, -iptcResource.GetTotalSize());
            }
        }
    }

    private void UpdateResourcesSectionLength(SegmentEntry resourcesSection, int extraLength)
    {
        UpdateResourcesSectionLength(resourcesSection.GetDataOffset(), extraLength);
    }

    private void UpdateResourcesSectionLength(long resourcesOffset, int extraLength)
    {
        // Seeks back to resourcesOffset before writing, because the read moves the stream position
        // past the field; the write then replaces the same bytes.
        ActiveStream.Seek(resourcesOffset, SeekOrigin.Begin);
        var resourcesLength = GetConverter().ReadUInt16(ActiveStream, 2);

        // The cast back to ushort keeps the value two bytes wide, to match the field it was read
        // from.
        resourcesLength = (ushort)(resourcesLength + extraLength);

        ActiveStream.Seek(resourcesOffset, SeekOrigin.Begin);
        var resourcesLengthBytes = GetConverter().GetBytes(resourcesLength);
        ActiveStream.Write(resourcesLengthBytes, 0, resourcesLengthBytes.Length);
    }

    private ImageResourceBlock GetIptcResource()
    {
        var iptcResourceSection = ReadImageResourceBlocks();
        return iptcResourceSection != null
            ? ImageResourceSection.FindBlockInList(iptcResourceSection.ResourceBlocks, ImageResourceID.Iptc)
            : null;
    }
}
