/*
 * Fills a PageInfo from the state's reader and registers it with the context. Encode reads the
 * common fields and then the transform. EncodeWithQuality reads only the part selected by its part
 * number, and EncodeWithTag adds the page to the context. All reads are sequential, so calls must
 * follow the record's field order.
 */
using System;
using System.IO;

/// <summary>
/// Reads the header fields of a page record.
/// </summary>
internal sealed class ImageHeaderSerializer : CmxRecordReader, IEncoder<PageInfo>
{
    public ImageHeaderSerializer()
    {
    }

    public void Encode(StreamFilterState state, PageInfo page)
    {
        ReadCommonFields(state, page);
        page.SetTransform(state.GetReader().ReadTransform());
    }

    public void EncodeWithQuality(StreamFilterState state, PageInfo page, byte part, int quality)
    {
        // Part 1 reads the common fields, 2 the transform and 4 only the size; 3 reads nothing,
        // and any other value throws NotSupportedException with the number as its message.
        switch (part)
        {
            case 1:
                ReadCommonFields(state, page);
                return;
            case 2:
                page.SetTransform(state.GetReader().ReadTransform());
                return;
            case 3:
                return;
            case 4:
                ReadSize(state, page);
                return;
            default:
                throw new NotSupportedException(part.ToString());
        }
    }

    public void EncodeWithTag(StreamFilterState state, PageInfo page, ushort tag)
    {
        state.GetContext().AddPage(page);
    }

    private void ReadCommonFields(StreamFilterState state, PageInfo page)
    {
        page.SetVersion(state.GetReader().ReadUInt16());
        page.SetPageFlags(state.GetReader().ReadUInt32());
        // Compact records skip 8 bytes and take the size from the cached page size instead of
        // reading a rectangle.
        if (state.GetReader().IsCompactFormat())
        {
            state.GetStream().Seek(8L, SeekOrigin.Current);
            page.SetWidth(state.GetCache().GetPageSize().Width);
            page.SetHeight(state.GetCache().GetPageSize().Height);
        }
        else
        {
            page.SetBounds(state.GetReader().ReadRectangle());
            // The rectangle can have negative extents, so width and height are stored as absolute
            // values.
            page.SetWidth(Math.Abs(page.GetBounds().Width));
            page.SetHeight(Math.Abs(page.GetBounds().Height));
            page.SetHasBounds(true);
        }

        // Skips 4 bytes between the bounds and the units field.
        state.GetStream().Seek(4L, SeekOrigin.Current);
        page.SetUnits(state.GetReader().ReadUInt16());
        page.SetScale(state.GetReader().ReadUInt32());
    }

    private void ReadSize(StreamFilterState state, PageInfo page)
    {
        page.SetWidth(state.GetReader().ReadCoordinate());
        page.SetHeight(state.GetReader().ReadCoordinate());
        // A size read on its own sets HasBounds to false, so no bounds rectangle is assumed.
        page.SetHasBounds(false);
    }
}
