/*
 * Maps each Windows metafile record kind to the reader that parses it. The static constructor
 * fills one dictionary with a reader instance per kind before the class is first used, and
 * GetHandler returns the registered reader or a shared default reader for kinds without an entry.
 * Each reader is created once and shared by every lookup, so a reader instance serves all records
 * of its kind across every file read in the process.
 */
using System.Collections.Generic;

internal static class HandlerRegistry
{
    /// <summary>
    /// Filled only in the static constructor; nothing in this class changes it afterwards.
    /// </summary>
    private static Dictionary<ElementKind, HeaderReaderBase> handlers;

    /// <summary>
    /// Returned for every kind without an entry, so GetHandler never returns null.
    /// </summary>
    private static DefaultRecordReader defaultHandler;

    static HandlerRegistry()
    {
        // Dictionary.Add throws on a repeated key, so listing a kind twice makes the type
        // initializer fail and every later use of HandlerRegistry throw
        // TypeInitializationException.
        handlers = new Dictionary<ElementKind, HeaderReaderBase>();
        defaultHandler = new DefaultRecordReader();

        // Bit-block transfer and stretch records, in both device-dependent and DIB forms.
        handlers.Add(ElementKind.BitBlt, new BitBltReader());
        handlers.Add(ElementKind.DibBitBlt, new DibBitBltReader());
        handlers.Add(ElementKind.DibStretchBlt, new DibStretchBltReader());
        // SetDibToDev is read by HeaderRecordReader2 rather than by a reader named for it.
        handlers.Add(ElementKind.SetDibToDev, new HeaderRecordReader2());
        handlers.Add(ElementKind.StretchBlt, new StretchBltReader());
        handlers.Add(ElementKind.StretchDib, new StretchDibReader());

        // The end-of-file record is registered like any other kind and gets its own reader.
        handlers.Add(ElementKind.EndOfFile, new EndOfFileReader());

        // Arc is read by ImageHeaderReader; Chord and the shape kinds that follow have readers
        // named for them.
        handlers.Add(ElementKind.Arc, new ImageHeaderReader());
        handlers.Add(ElementKind.Chord, new ChordReader());

        handlers.Add(ElementKind.Ellipse, new EllipseReader());

        // Flood fill, extended text output and region fill records.
        handlers.Add(ElementKind.ExtFloodFill, new ExtFloodFillReader());
        handlers.Add(ElementKind.ExtTextOut, new ExtTextOutReader());
        handlers.Add(ElementKind.FillRegion, new FillRegionReader());

        handlers.Add(ElementKind.FloodFill, new FloodFillReader());
        handlers.Add(ElementKind.FrameRegion, new FrameRegionReader());

        // Region inversion and painting, line, polygon and rectangle records.
        handlers.Add(ElementKind.InvertRegion, new InvertRegionReader());
        handlers.Add(ElementKind.LineTo, new LineToReader());
        handlers.Add(ElementKind.PaintRegion, new PaintRegionReader());
        handlers.Add(ElementKind.PatBlt, new PatBltReader());
        handlers.Add(ElementKind.Pie, new PieReader());
        handlers.Add(ElementKind.Polyline, new PolylineReader());
        handlers.Add(ElementKind.Polygon, new PolygonReader());
        handlers.Add(ElementKind.PolyPolygon, new PolyPolygonReader());
        handlers.Add(ElementKind.Rectangle, new RectangleRecordReader());
        handlers.Add(ElementKind.RoundRect, new RoundRectReader());

        handlers.Add(ElementKind.SetPixel, new SetPixelReader());

        handlers.Add(ElementKind.TextOut, new TextOutReader());

        // Object creation records; in the metafile format the objects they build are later chosen
        // by SelectObject and freed by DeleteObject.
        handlers.Add(ElementKind.CreateBrushIndirect, new CreateBrushIndirectReader());

        handlers.Add(ElementKind.CreateFontIndirect, new CreateFontIndirectReader());
        handlers.Add(ElementKind.CreatePalette, new CreatePaletteReader());
        handlers.Add(ElementKind.CreatePatternBrush, new CreatePatternBrushReader());
        handlers.Add(ElementKind.CreatePenIndirect, new CreatePenIndirectReader());
        handlers.Add(ElementKind.CreateRegion, new CreateRegionReader());
        handlers.Add(ElementKind.DeleteObject, new DeleteObjectReader());

        handlers.Add(ElementKind.DibCreatePatternBrush, new DibCreatePatternBrushReader());

        // Clip region and object selection, followed by palette, clip rectangle, current position
        // and origin offset records.
        handlers.Add(ElementKind.SelectClipRegion, new SelectClipRegionReader());
        handlers.Add(ElementKind.SelectObject, new SelectObjectReader());

        handlers.Add(ElementKind.SelectPalette, new SelectPaletteReader());
        handlers.Add(ElementKind.AnimatePalette, new AnimatePaletteReader());
        handlers.Add(ElementKind.ExcludeClipRect, new ExcludeClipRectReader());
        handlers.Add(ElementKind.IntersectClipRect, new IntersectClipRectReader());
        handlers.Add(ElementKind.MoveTo, new MoveToReader());
        handlers.Add(ElementKind.OffsetClipRegion, new OffsetClipRegionReader());
        handlers.Add(ElementKind.OffsetViewportOrg, new OffsetViewportOrgReader());
        handlers.Add(ElementKind.OffsetWindowOrg, new OffsetWindowOrgReader());

        // Palette realization and resizing, and device context save and restore.
        handlers.Add(ElementKind.RealizePalette, new RealizePaletteReader());
        handlers.Add(ElementKind.ResizePalette, new ResizePaletteReader());
        handlers.Add(ElementKind.RestoreDc, new RestoreDcReader());
        handlers.Add(ElementKind.SaveDc, new SaveDcReader());

        // ScaleWindowExt is read by RectangleReader, not by a reader named for it.
        handlers.Add(ElementKind.ScaleViewportExt, new ScaleViewportExtReader());
        handlers.Add(ElementKind.ScaleWindowExt, new RectangleReader());

        // State-setting records for background color and mode, layout, mapping mode and mapper
        // flags; SetLayout is read by HeaderRecordReader.
        handlers.Add(ElementKind.SetBkColor, new SetBkColorReader());
        handlers.Add(ElementKind.SetBkMode, new SetBkModeReader());
        handlers.Add(ElementKind.SetLayout, new HeaderRecordReader());
        handlers.Add(ElementKind.SetMapMode, new SetMapModeReader());
        handlers.Add(ElementKind.SetMapperFlags, new SetMapperFlagsReader());

        // SetPalEntries is read by ContainerLoader; the remaining kinds here set fill, drawing
        // mode, stretch and text state.
        handlers.Add(ElementKind.SetPalEntries, new ContainerLoader());
        handlers.Add(ElementKind.SetPolyFillMode, new SetPolyFillModeReader());
        handlers.Add(ElementKind.SetRelAbs, new SetRelAbsReader());
        handlers.Add(ElementKind.SetRop2, new SetRop2Reader());
        handlers.Add(ElementKind.SetStretchBltMode, new SetStretchBltModeReader());
        handlers.Add(ElementKind.SetTextAlign, new SetTextAlignReader());
        handlers.Add(ElementKind.SetTextCharExtra, new SetTextCharExtraReader());

        // Text color and justification, then viewport and window extents and origins.
        handlers.Add(ElementKind.SetTextColor, new SetTextColorReader());
        handlers.Add(ElementKind.SetTextJustification, new SetTextJustificationReader());
        handlers.Add(ElementKind.SetViewportExt, new SetViewportExtReader());
        handlers.Add(ElementKind.SetViewportOrg, new SetViewportOrgReader());
        handlers.Add(ElementKind.SetWindowExt, new SetWindowExtReader());
        handlers.Add(ElementKind.SetWindowOrg, new SetWindowOrgReader());

        // Escape records share a single reader like every other kind.
        handlers.Add(ElementKind.Escape, new EscapeReader());
    }

    /// <summary>
    /// Finds the meta-file record type reader for the specified record type.
    /// </summary>
    /// <param name="kind">the type of the record need to look for</param>
    /// <returns>the type reader for the specified type or the default reader is no type was found</returns>
    internal static HeaderReaderBase GetHandler(ElementKind kind)
    {
        // Starting from the default means an unregistered kind simply falls through to it.
        HeaderReaderBase rValue = defaultHandler;

        if (handlers.ContainsKey(kind))
        {
            rValue = handlers[kind];
        }

        return rValue;
    }
}
