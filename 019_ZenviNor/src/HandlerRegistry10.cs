/*
 * Maps WMF record types to the reader objects that handle them, so callers can get a reader for
 * each record type they meet. The static constructor fills one shared dictionary once, before the
 * class is first used. GetHandler then returns the registered reader, or a shared
 * SeekPastDataReader for any type without an entry. Each reader is a single instance, so every
 * lookup of the same type returns the same object, and any state a reader keeps is shared by all
 * its callers.
 */
using System.Collections.Generic;

internal static class HandlerRegistry10
{
    /// <summary>
    /// Keyed by record type with at most one reader per type, because Add rejects a second entry
    /// for a key already present; nothing in this class changes it after the static constructor.
    /// </summary>
    private static Dictionary<WmfRecordType, RecordReaderBase> handlers = new Dictionary<WmfRecordType, RecordReaderBase>();
    /// <summary>
    /// Fallback returned for every record type that has no entry in handlers; one instance serves
    /// all such lookups.
    /// </summary>
    private static SeekPastDataReader defaultHandler = new SeekPastDataReader();
    /// <summary>
    /// Runs once, before the first use of the class. If a record type were listed twice,
    /// Dictionary.Add would throw ArgumentException and the class would fail to initialize: the
    /// first access raises a TypeInitializationException and the class stays unusable after that.
    /// So each enum value may appear at most once in this list. Supporting another record type
    /// means adding one line here with its reader.
    /// </summary>
    static HandlerRegistry10()
    {
        handlers.Add(WmfRecordType.BitBlt, new BitBltRecordReader());
        handlers.Add(WmfRecordType.DibBitBlt, new ImageHeaderReader5());
        handlers.Add(WmfRecordType.DibStretchBlt, new BitmapHeaderReader2());
        handlers.Add(WmfRecordType.SetDibToDev, new HeaderReader26());
        handlers.Add(WmfRecordType.StretchBlt, new RasterHeaderReader());
        handlers.Add(WmfRecordType.StretchDib, new XsqHeaderReader());
        handlers.Add(WmfRecordType.Eof, new StreamWrapHandler());
        handlers.Add(WmfRecordType.Arc, new ShortRecordReader2());
        handlers.Add(WmfRecordType.Chord, new ChordRecordReader());
        handlers.Add(WmfRecordType.Ellipse, new RectangleReader());
        handlers.Add(WmfRecordType.ExtFloodFill, new ChunkHeaderReader2());
        handlers.Add(WmfRecordType.ExtTextOut, new HeaderRecordReader4());
        handlers.Add(WmfRecordType.FillRegion, new ShapeRecordReader2());
        handlers.Add(WmfRecordType.FloodFill, new StreamRecordReader3());
        handlers.Add(WmfRecordType.FrameRegion, new PlacementRecordReader());
        handlers.Add(WmfRecordType.InvertRegion, new ShortHeaderReader());
        handlers.Add(WmfRecordType.LineTo, new DimensionsReader());
        handlers.Add(WmfRecordType.PaintRegion, new ShapeReader());
        handlers.Add(WmfRecordType.PatBlt, new ImageHeaderReader4());
        handlers.Add(WmfRecordType.Pie, new AdmyHeaderReader());
        handlers.Add(WmfRecordType.Polyline, new ShortHeaderReader2());
        handlers.Add(WmfRecordType.Polygon, new RecordReader20());
        handlers.Add(WmfRecordType.PolyPolygon, new SectionReader2());
        handlers.Add(WmfRecordType.Rectangle, new HeaderReader31());
        handlers.Add(WmfRecordType.RoundRect, new HeaderReader32());
        handlers.Add(WmfRecordType.SetPixel, new BlockRecordReader());
        handlers.Add(WmfRecordType.TextOut, new StringRecordLoader());
        handlers.Add(WmfRecordType.CreateBrushIndirect, new PropertyListReader());
        handlers.Add(WmfRecordType.CreateFontIndirect, new TypedRecordReader());
        handlers.Add(WmfRecordType.CreatePalette, new HeaderReader12());
        handlers.Add(WmfRecordType.CreatePatternBrush, new TextureBlockReader());
        handlers.Add(WmfRecordType.CreatePenIndirect, new ExtendedDataReader3());
        handlers.Add(WmfRecordType.CreateRegion, new StructureReader());
        handlers.Add(WmfRecordType.DeleteObject, new HeaderReaderShort());
        handlers.Add(WmfRecordType.DibCreatePatternBrush, new BrushRecordReader2());
        handlers.Add(WmfRecordType.SelectClipRegion, new ShortRecordReader4());
        handlers.Add(WmfRecordType.SelectObject, new ImageRecordReader3());
        handlers.Add(WmfRecordType.SelectPalette, new ShortRecordReader3());
        handlers.Add(WmfRecordType.AnimatePalette, new DocumentReader());
        handlers.Add(WmfRecordType.ExcludeClipRect, new HeaderReadHandler());
        handlers.Add(WmfRecordType.IntersectClipRect, new HeaderReader14());
        handlers.Add(WmfRecordType.MoveTo, new Int16PairReader2());
        handlers.Add(WmfRecordType.OffsetClipRgn, new HeaderReader3());
        handlers.Add(WmfRecordType.OffsetViewportOrg, new HeaderReader7());
        handlers.Add(WmfRecordType.OffsetWindowOrg, new HeaderReader18());
        handlers.Add(WmfRecordType.RealizePalette, new StreamWrapReader());
        handlers.Add(WmfRecordType.ResizePalette, new ResizePaletteRecordReader());
        handlers.Add(WmfRecordType.RestoreDc, new Int16PayloadReader());
        handlers.Add(WmfRecordType.SaveDc, new StreamWrapperFilter());
        handlers.Add(WmfRecordType.ScaleViewportExt, new QuadrupleReader());
        handlers.Add(WmfRecordType.ScaleWindowExt, new TransformReader2());
        handlers.Add(WmfRecordType.SetBkColor, new WtyFileReader());
        handlers.Add(WmfRecordType.SetBkMode, new EnumFlagsReader());
        handlers.Add(WmfRecordType.SetLayout, new LayoutRecordReader());
        handlers.Add(WmfRecordType.SetMapMode, new EnumFlagReader());
        handlers.Add(WmfRecordType.SetMapperFlags, new HeaderReader28());
        handlers.Add(WmfRecordType.SetPalEntries, new ShapeReader2());
        handlers.Add(WmfRecordType.SetPolyFillMode, new HeaderReader9());
        handlers.Add(WmfRecordType.SetRelAbs, new ExtendedHeaderReader2());
        handlers.Add(WmfRecordType.SetRop2, new FlagRecordReader());
        handlers.Add(WmfRecordType.SetStretchBltMode, new HeaderReader5());
        handlers.Add(WmfRecordType.SetTextAlign, new RecordReader());
        handlers.Add(WmfRecordType.SetTextCharExtra, new ChunkHeaderReader());
        handlers.Add(WmfRecordType.SetTextColor, new TypedObjectReader());
        handlers.Add(WmfRecordType.SetTextJustification, new HeaderReader25());
        handlers.Add(WmfRecordType.SetViewportExt, new PairInt16Reader());
        handlers.Add(WmfRecordType.SetViewportOrg, new ImageHeaderLoader());
        handlers.Add(WmfRecordType.SetWindowExt, new ViewportRecordReader());
        handlers.Add(WmfRecordType.SetWindowOrg, new Int16PairReader4());
        handlers.Add(WmfRecordType.Escape, new SectionReader());
    }

    /// <summary>
    /// Returns the reader for recordType; for example, an enum value with no line in the static
    /// constructor yields defaultHandler instead of throwing.
    /// </summary>
    internal static RecordReaderBase GetHandler(WmfRecordType recordType)
    {
        RecordReaderBase handler = defaultHandler;
        // The check comes first because the dictionary indexer throws KeyNotFoundException for a
        // key it does not hold.
        if (handlers.ContainsKey(recordType))
        {
            handler = handlers[recordType];
        }

        return handler;
    }
}
