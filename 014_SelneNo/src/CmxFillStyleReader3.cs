/*
 * Reads image-fill parameters for a CMX fill style from the context's active reader and stores
 * them in the style's ImageFill. Write reads a bitmap-fill record; WriteWithHeader reads a
 * pattern-fill record only when its header byte is 1; WriteWithTag stamps the configured fill type
 * on the style and registers the style with the context options. Both readers consume fixed fields
 * in order, finish the record, then look up the image source by index in the context buffer.
 */
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using System.IO;

internal sealed class CmxFillStyleReader3 : IRecordWriter<SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle>
{
    /// <summary>
    /// Copied onto the style in WriteWithTag, and in ReadPatternFill it chooses between a bitmap
    /// lookup and a procedure lookup.
    /// </summary>
    private readonly FillTypes fillType;

    public CmxFillStyleReader3(FillTypes fillType)
    {
        this.fillType = fillType;
    }

    public void Write(NestedStreamContext context, SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle data0)
    {
        this.ReadBitmapFill(context, data0);
    }

    public void WriteWithHeader(NestedStreamContext context, SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle data0, byte data1, int data2)
    {
        // Any other header value reads nothing and leaves the style unchanged.
        if (data1 == 1)
            this.ReadPatternFill(context, data0);
    }

    public void WriteWithTag(NestedStreamContext context, SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle data0, ushort data1)
    {
        data0.FillType = this.fillType;
        context.GetOptions().RegisterFillStyle(data0);
    }

    private void ReadBitmapFill(NestedStreamContext context, SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle data0)
    {
        ushort bitmapIndex = context.GetActiveWriter().ReadUInt16();
        int width = context.GetActiveWriter().ReadInt32();
        int height = context.GetActiveWriter().ReadInt32();
        // Offsets and the RCP value are stored in hundredths, so a raw 2500 becomes 25.0.
        float offsetX = context.GetActiveWriter().ReadUInt16() * 0.01f;
        float offsetY = context.GetActiveWriter().ReadUInt16() * 0.01f;
        float rcp = context.GetActiveWriter().ReadUInt16() * 0.01f;
        ushort flags = context.GetActiveWriter().ReadUInt16();
        // Flag bits: 0x04 marks relative tile sizes, 0x01 selects RcpIsHeight over RcpIsWidth, and
        // 0x02 sets Rotate180.
        bool isRelative = (flags & 0x04) > 0;
        float tileWidth;
        float tileHeight;
        // Relative sizes are only scaled by 0.01 (raw 5000 gives 50.0); absolute sizes go through
        // ConvertLength with little-endian order.
        if (isRelative)
        {
            tileWidth = width * 0.01f;
            tileHeight = height * 0.01f;
        }
        else
        {
            tileWidth = context.GetActiveWriter().ConvertLength(width, ByteOrderKind.LittleEndian);
            tileHeight = context.GetActiveWriter().ConvertLength(height, ByteOrderKind.LittleEndian);
        }

        // The record is finished once all its fields are read and before the buffer lookups.
        context.GetActiveWriter().FinishRecord();

        var imageFill = this.GetImageFill(data0);
        // If the bitmap list or the entry is null, Images keeps whatever value it already had.
        if ((context.GetBuffer().GetBitmaps() != null) && (context.GetBuffer().GetBitmaps()[bitmapIndex] != null))
            imageFill.Images = context.GetBuffer().GetBitmaps()[bitmapIndex].ToArray();
        imageFill.TileOffsetX = offsetX;
        imageFill.TileOffsetY = offsetY;
        imageFill.RcpOffset = rcp;
        imageFill.PatternWidth = tileWidth;
        imageFill.PatternHeight = tileHeight;
        imageFill.IsRelative = isRelative;
        imageFill.OffsetType = ((flags & 0x01) > 0) ? TileOffsetTypes.RcpIsHeight : TileOffsetTypes.RcpIsWidth;
        imageFill.Rotate180 = (flags & 0x02) > 0;
    }

    private void ReadPatternFill(NestedStreamContext context, SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle data0)
    {
        ushort patternIndex = context.GetActiveWriter().ReadUInt16();
        // Three bytes after the index are skipped unread; the field order after them matches
        // ReadBitmapFill.
        context.GetActiveStream().Seek(3, SeekOrigin.Current);
        int width = context.GetActiveWriter().ReadInt32();
        int height = context.GetActiveWriter().ReadInt32();
        float offsetX = context.GetActiveWriter().ReadUInt16() * 0.01f;
        float offsetY = context.GetActiveWriter().ReadUInt16() * 0.01f;
        float rcp = context.GetActiveWriter().ReadUInt16() * 0.01f;
        ushort flags = context.GetActiveWriter().ReadUInt16();
        // One more byte after the flags is skipped before the record is finished.
        context.GetActiveStream().Seek(1, SeekOrigin.Current);
        bool isRelative = (flags & 0x04) > 0;
        float tileWidth;
        float tileHeight;
        if (isRelative)
        {
            tileWidth = width * 0.01f;
            tileHeight = height * 0.01f;
        }
        else
        {
            // Unlike the bitmap fill, absolute sizes here are converted with big-endian order.
            tileWidth = context.GetActiveWriter().ConvertLength(width, ByteOrderKind.BigEndian);
            tileHeight = context.GetActiveWriter().ConvertLength(height, ByteOrderKind.BigEndian);
        }

        context.GetActiveWriter().FinishRecord();

        var imageFill = this.GetImageFill(data0);

        // Fill types other than these two set neither Images nor Procedure. The procedure lookup
        // has no null check, unlike the bitmap lookup.
        switch (this.fillType)
        {
            case FillTypes.ImportedBitmap:
                if ((context.GetBuffer().GetBitmaps() != null) && (context.GetBuffer().GetBitmaps()[patternIndex] != null))
                    imageFill.Images = context.GetBuffer().GetBitmaps()[patternIndex].ToArray();
                break;

            case FillTypes.FullColorPattern:
                imageFill.Procedure = context.GetBuffer().GetProcedures()[patternIndex];
                break;
        }

        imageFill.TileOffsetX = offsetX;
        imageFill.TileOffsetY = offsetY;
        imageFill.RcpOffset = rcp;
        imageFill.PatternWidth = tileWidth;
        imageFill.PatternHeight = tileHeight;
        imageFill.IsRelative = isRelative;
        imageFill.OffsetType = ((flags & 0x01) > 0) ? TileOffsetTypes.RcpIsHeight : TileOffsetTypes.RcpIsWidth;
        imageFill.Rotate180 = (flags & 0x02) > 0;
    }

    /// <summary>
    /// Creates the ImageFill only when missing, so later reads update the same object on the style.
    /// </summary>
    private SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxImageFill GetImageFill(SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle style)
    {
        var result = style.ImageFill;
        if (result == null)
            style.ImageFill = result = new SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxImageFill();

        return result;
    }
}
