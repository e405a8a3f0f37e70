/*
 * Maps each WMF record class to the handler class that processes it, and creates a new handler for
 * a given record. A static constructor fills one shared dictionary from record type to handler
 * type once, before the factory is first used. CreateRecord then looks up the record's exact
 * runtime type and builds the handler by reflection. Record types without an entry get an
 * UntypedRecordHandler, so a non-null record always gets a handler and never null.
 */
using SelneNo;
using SelneNo.FileFormats.Wmf.Objects;
using System.Collections.Generic;
using System;

internal static class WmfRecordFactory
{
    /// <summary>
    /// Runs once per application domain, before the first call to CreateRecord, and the runtime
    /// guarantees this even when several threads reach the class at once. Dictionary.Add throws on
    /// a repeated key. Registering the same record class twice would therefore make the type
    /// initializer fail, and every later use of the factory would throw
    /// TypeInitializationException.
    /// </summary>
    static WmfRecordFactory()
    {
        // Initializing GdiObjectHandlers dictionary
        handlerTypes = new System.Collections.Generic.Dictionary<System.Type, System.Type>();
        // All 70 entries are keyed by the concrete record class. Each value must be a class that
        // derives from WmfRecordHandler2 and has a public parameterless constructor, because
        // CreateRecord creates it through Activator and casts the result. Neither requirement is
        // checked here, so a wrong entry only fails when a matching record is met.
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfExtTextOut), typeof(WmfExtTextOutHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfSetWindowExt), typeof(SetWindowExtHandler2));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfSetWindowOrg), typeof(WmfSetWindowOrgHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfSetMapMode), typeof(SetMapModeRecordHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfSetBkMode), typeof(SetBkModeRecord));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfSetPolyFillMode), typeof(WmfSetPolyFillModeHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfSetTextAlign), typeof(SetTextAlignRecord));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfSetTextColor), typeof(WmfSetTextColorHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfSetRop2), typeof(WmfRop2Handler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfEscape), typeof(WmfEscapeHandler));
        // The Create records for pens, brushes, fonts, palettes, patterns and regions each have
        // their own handler. SelectObject and DeleteObject have separate handlers; in the WMF
        // format those records refer back to created objects by their slot in the metafile's
        // object table.
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfCreatePenInDirect), typeof(CreatePenRecordHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfCreateBrushInDirect), typeof(WmfCreateBrushCodec));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfCreateFontInDirect), typeof(WmfCreateFontHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfPolygon), typeof(WmfPolygonHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfPolyPolygon), typeof(WmfPolyPolygonHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfPolyLine), typeof(PolyLineHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfMoveTo), typeof(WmfMoveToHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfLineTo), typeof(WmfLineToRecordHandler));
        // SaveDc and RestoreDc form a push and pop pair of playback state in WMF, and each is
        // handled by its own class.
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfSaveDc), typeof(WmfRecordHandler3));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfRestoreDc), typeof(WmfRestoreDcHandler2));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfIntersectClipRect), typeof(IntersectClipRectHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfSelectObject), typeof(SelectObjectHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfDeleteObject), typeof(DeleteObjectHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfCreatePalette), typeof(WmfCreatePaletteHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfSelectPalette), typeof(WmfSelectPaletteHandler));
        // RealizePalette is registered with EmptyWmfHandler rather than left out, so it gets that
        // handler instead of the UntypedRecordHandler fallback used for unknown records.
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfRealizePalette), typeof(EmptyWmfHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfSetPalentries), typeof(SetPaletteRecordHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfSetTextJustification), typeof(WmfSetTextJustificationHandler2));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfSetBkColor), typeof(WmfSetBkColorHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfSetStretchbltMode), typeof(SetStretchBltModeHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfRectangle), typeof(RectangleRecordHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfEllipse), typeof(EllipseRecordHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfDibStrechBlt), typeof(DibStretchBltHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfSelectClipRegion), typeof(SelectClipRegionHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfSetTextCharExtra), typeof(SetTextCharExtraHandler2));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfResizePalette), typeof(ResizePaletteRecord));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfDibCreatePatternBrush), typeof(WmfDibPatternBrushHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfSetLayout), typeof(WmfSetLayoutHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfOffsetViewPortOrg), typeof(WmfViewPortOrgHandler2));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfOffsetClipRgn), typeof(WmfOffsetClipRgnHandler2));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfFillRegion), typeof(WmfFillRegionHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfSetMapperFlags), typeof(WmfSetMapperFlagsHandler2));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfSetViewportOrg), typeof(WmfSetViewportOrgHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfSetViewportExt), typeof(SetViewportExtRecord));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfOffsetWindowOrg), typeof(WmfOffsetWindowOrgHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfScaleWindowExt), typeof(WmfScaleWindowExtHandler2));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfScaleViewportExt), typeof(ScaleViewportExtHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfExcludeClipRect), typeof(WmfExcludeClipRectHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfFloodFill), typeof(WmfFloodFillHandler2));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfFrameRegion), typeof(WmfFrameRegionHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfAnimatePalette), typeof(WmfAnimatePaletteHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfTextOut), typeof(WmfTextOutHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfExtFloodFill), typeof(WmfExtFloodFillHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfSetPixel), typeof(SetPixelRecordHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfRoundRect), typeof(WmfRoundRectReader));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfPatBlt), typeof(WmfPatBltHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfPie), typeof(WmfPieRecordHandler2));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfStretchBlt), typeof(WmfStretchBltHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfInvertRegion), typeof(WmfInvertRegionHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfPaintRegion), typeof(PaintRegionRecordHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfArc), typeof(ArcRecordHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfChord), typeof(WmfChordHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfBitBlt), typeof(WmfBitBltRecordHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfSetDibToDev), typeof(WmfSetDibToDevHandler2));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfDibBitBlt), typeof(WmfDibBitBltHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfStretchDib), typeof(StretchDibHandler2));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfCreatePatternBrush), typeof(PatternBrushRecordHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfCreateRegion), typeof(RegionRecordHandler));
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfSetRelabs), typeof(WmfSetRelabsHandler));
        // The end-of-file record also has its own entry, NoOpWmfRecordHandler, so it never takes
        // the fallback path.
        handlerTypes.Add(typeof(SelneNo.FileFormats.Wmf.Objects.WmfEof), typeof(NoOpWmfRecordHandler));
    }

    /// <summary>
    /// Only the static constructor writes this field, and CreateRecord only reads it. Because it
    /// does not change after initialization, Dictionary supports concurrent lookups on it from
    /// several threads.
    /// </summary>
    static System.Collections.Generic.Dictionary<System.Type, System.Type> handlerTypes;
    // WmfObject handler
    internal static WmfRecordHandler2 CreateRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject)
    {
        // Matching uses GetType(), the exact runtime class. A subclass of a mapped record class is
        // not found and falls back to UntypedRecordHandler. A null wmfObject throws
        // NullReferenceException here.
        if (handlerTypes.ContainsKey(wmfObject.GetType()))
        {
            // Activator.CreateInstance runs the handler's parameterless constructor. The cast
            // throws InvalidCastException if the registered type does not derive from
            // WmfRecordHandler2. For example, a WmfPolygon record yields a new WmfPolygonHandler.
            return (WmfRecordHandler2)System.Activator.CreateInstance(handlerTypes[wmfObject.GetType()]);
        }
        // Any record class missing from the table gets an UntypedRecordHandler instead of an
        // exception.
        return new UntypedRecordHandler();
    }
}
