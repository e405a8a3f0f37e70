/*
 * Static registry that maps each registered WMF record type to a single EntityReaderBase instance,
 * created once in the static constructor. GetHandler returns that same instance on every lookup,
 * so one handler object serves all records of its type. Types that are not registered return null,
 * which callers have to check.
 */
using System.Collections.Generic;



internal sealed class RecordFactory
{
    private static Dictionary<WmfRecordType, EntityReaderBase> handlers;

    /// <summary>
    /// Dictionary.Add throws on a repeated key, so adding a record type twice would make the static
    /// constructor fail and leave the class unusable. Each line adds one distinct type, 71 in all.
    /// </summary>
    static RecordFactory()
    {
        handlers = new Dictionary<WmfRecordType, EntityReaderBase>();
        // Pairing is by key only, and handler class names do not track record names. When tracing
        // a record, check the registered type here rather than guessing from a class name.
        handlers.Add(WmfRecordType.BitBlt, new BitmapDrawCommand());
        handlers.Add(WmfRecordType.DibBitBlt, new BitmapRecord());
        handlers.Add(WmfRecordType.DibStretchBlt, new RectangleWriter());
        handlers.Add(WmfRecordType.SetDibToDev, new PixelDrawCommand());
        handlers.Add(WmfRecordType.StretchBlt, new RegionDrawer2());
        handlers.Add(WmfRecordType.StretchDib, new RectangleDrawer2());
        // Eof has its own entry, so end-of-file records also get a handler rather than null.
        handlers.Add(WmfRecordType.Eof, new EmptyVisitor());
        // Drawing records, Arc through TextOut, each map to their own handler instance.
        handlers.Add(WmfRecordType.Arc, new ArcRenderer2());
        handlers.Add(WmfRecordType.Chord, new ArcRenderer());
        handlers.Add(WmfRecordType.Ellipse, new RectangleRenderer6());
        handlers.Add(WmfRecordType.ExtFloodFill, new FloodFillRenderer());
        handlers.Add(WmfRecordType.ExtTextOut, new TextRecordRenderer());
        handlers.Add(WmfRecordType.FillRegion, new EdgeConnector());
        handlers.Add(WmfRecordType.FloodFill, new FillPainter());
        handlers.Add(WmfRecordType.FrameRegion, new LabelPlacer());
        handlers.Add(WmfRecordType.InvertRegion, new PixelTransformer());
        handlers.Add(WmfRecordType.LineTo, new ExtentApplier());
        handlers.Add(WmfRecordType.PaintRegion, new EntityRenderer());
        handlers.Add(WmfRecordType.PatBlt, new RasterOperationRecordHandler());
        handlers.Add(WmfRecordType.Pie, new ArcAngleRenderer());
        handlers.Add(WmfRecordType.Polyline, new PolyPolygonHandler());
        handlers.Add(WmfRecordType.Polygon, new ModelLorriVanxporter());
        handlers.Add(WmfRecordType.PolyPolygon, new PathRenderer3());
        handlers.Add(WmfRecordType.Rectangle, new LayoutOffsetApplier());
        handlers.Add(WmfRecordType.RoundRect, new RoundedRectRenderer());
        handlers.Add(WmfRecordType.SetPixel, new PolylineRenderer());
        handlers.Add(WmfRecordType.TextOut, new TextObjectRenderer());
        // Object creation records, CreateBrushIndirect through CreateRegion, plus
        // DibCreatePatternBrush further down.
        handlers.Add(WmfRecordType.CreateBrushIndirect, new LffRecordWriter());
        handlers.Add(WmfRecordType.CreateFontIndirect, new ValueWriter11());
        handlers.Add(WmfRecordType.CreatePalette, new ContentWriter3());
        handlers.Add(WmfRecordType.CreatePatternBrush, new ViewEntityPresenter());
        handlers.Add(WmfRecordType.CreatePenIndirect, new LabelWriter());
        handlers.Add(WmfRecordType.CreateRegion, new ComponentValueWriter());
        handlers.Add(WmfRecordType.DeleteObject, new ObjectHandleWriter());
        handlers.Add(WmfRecordType.DibCreatePatternBrush, new ResolverEmitter());
        handlers.Add(WmfRecordType.SelectClipRegion, new ItemDispatcher());
        handlers.Add(WmfRecordType.SelectObject, new ValueWriter2());
        handlers.Add(WmfRecordType.SelectPalette, new ReferenceWriter4());
        // State-setting records from AnimatePalette through SetWindowOrg follow. The list is
        // grouped, not sorted, and insertion order has no effect on lookup.
        handlers.Add(WmfRecordType.AnimatePalette, new HandleMapApplier());
        handlers.Add(WmfRecordType.ExcludeClipRect, new EntityPlacer());
        handlers.Add(WmfRecordType.IntersectClipRect, new RecordOperationHandler());
        handlers.Add(WmfRecordType.MoveTo, new ScaleRecordHandler());
        handlers.Add(WmfRecordType.OffsetClipRgn, new PointTransformer2());
        handlers.Add(WmfRecordType.OffsetViewportOrg, new ViewportApplier());
        handlers.Add(WmfRecordType.OffsetWindowOrg, new ExtentsWriter());
        handlers.Add(WmfRecordType.RealizePalette, new ShapeConverter());
        handlers.Add(WmfRecordType.ResizePalette, new StrokeWidthApplier());
        handlers.Add(WmfRecordType.RestoreDc, new ZzpRenderer());
        handlers.Add(WmfRecordType.SaveDc, new CadObjectApplier());
        handlers.Add(WmfRecordType.ScaleViewportExt, new ScaleTransformer2());
        handlers.Add(WmfRecordType.ScaleWindowExt, new ScaleTransformer());
        handlers.Add(WmfRecordType.SetBkColor, new PropertyApplyHandler());
        handlers.Add(WmfRecordType.SetBkMode, new ParameterRecordHandler());
        handlers.Add(WmfRecordType.SetLayout, new ItemSerializer());
        handlers.Add(WmfRecordType.SetMapMode, new TextStyleHandler2());
        handlers.Add(WmfRecordType.SetMapperFlags, new ZeroFlagSerializer());
        handlers.Add(WmfRecordType.SetPalEntries, new JointBindingApplier());
        handlers.Add(WmfRecordType.SetPolyFillMode, new FlagWriter());
        handlers.Add(WmfRecordType.SetRelabs, new PassThroughProcessor());
        handlers.Add(WmfRecordType.SetRop2, new SourceResolver());
        handlers.Add(WmfRecordType.SetStretchBltMode, new ResolvedValueWriter());
        handlers.Add(WmfRecordType.SetTextAlign, new RecordHandler302());
        handlers.Add(WmfRecordType.SetTextCharExtra, new ShortValueWriter3());
        handlers.Add(WmfRecordType.SetTextColor, new PayloadSerializer3());
        handlers.Add(WmfRecordType.SetTextJustification, new PropertyCopier2());
        handlers.Add(WmfRecordType.SetViewportExt, new PointConverter());
        handlers.Add(WmfRecordType.SetViewportOrg, new PointWriter2());
        handlers.Add(WmfRecordType.SetWindowExt, new MetafileRecordWriter());
        handlers.Add(WmfRecordType.SetWindowOrg, new SizeRecordWriter());
        // Escape and Header are registered last; dictionary lookup does not depend on their
        // position.
        handlers.Add(WmfRecordType.Escape, new ShapeDispatcher());
        handlers.Add(WmfRecordType.Header, new ImageResizer3());
    }

    /// <summary>
    /// Checks ContainsKey before indexing, so an unregistered type returns null instead of throwing
    /// KeyNotFoundException. For example, any WmfRecordType with no Add line above yields null.
    /// </summary>
    internal static EntityReaderBase GetHandler(WmfRecordType recordType)
    {
        // Starts as null and is replaced only when the lookup finds the type.
        EntityReaderBase result = null;
        if (handlers.ContainsKey(recordType))
        {
            result = handlers[recordType];
        }

        return result;
    }
}
