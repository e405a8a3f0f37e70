/*
 * Holds a JPEG APP13 segment together with the image resource blocks read from it.
 */
using GalnoRas.Metadata.Formats.Image;
using System.Collections.Generic;

internal sealed class PhotoshopDataSegment : SegmentEntry
{
    private List<ImageResourceBlock> resourceBlocks;

    public PhotoshopDataSegment(long imageDataOffset, List<ImageResourceBlock> blocks, ushort segmentSize) : base(imageDataOffset, JpegMarker.App13, segmentSize)
    {
        // The list is stored as passed, so later changes by the caller show through
        // ResourceBlocks.
        SetResourceBlocks(blocks);
    }

    public List<ImageResourceBlock> ResourceBlocks()
    {
        return this.resourceBlocks;
    }

    private void SetResourceBlocks(List<ImageResourceBlock> value)
    {
        this.resourceBlocks = value;
    }
}
