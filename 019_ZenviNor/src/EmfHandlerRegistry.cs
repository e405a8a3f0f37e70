/*
 * Maps EMF record types to the handler objects that play them back. A static constructor fills one
 * shared dictionary once per process, and GetHandler looks up an entry by record type. Each
 * handler instance is created once and returned for every record of its type, so any state it
 * keeps is shared across all records and playbacks. Record types not listed have no entry, and the
 * lookup returns null for them.
 */
using System.Collections.Generic;

internal sealed class EmfHandlerRegistry
{
    /// <summary>
    /// Keyed by record type, with exactly one handler per key; filled only by the static
    /// constructor and read afterwards by GetHandler.
    /// </summary>
    private static Dictionary<EmfRecordType, RecordPlayer> handlers;

    /// <summary>
    /// Runs once before first use of the class; because Dictionary.Add throws on a repeated key,
    /// registering any record type twice would make the type initializer fail and every later
    /// GetHandler call throw TypeInitializationException.
    /// </summary>
    static EmfHandlerRegistry()
    {
        handlers = new Dictionary<EmfRecordType, RecordPlayer>();
        // Block-transfer and bitmap-to-device records come first, each mapped to its own handler
        // instance.
        handlers.Add(EmfRecordType.EmfAlphaBlend, new ContextHolder());
        handlers.Add(EmfRecordType.EmfBitBlt, new BoundsDispatcherAlt());
        handlers.Add(EmfRecordType.EmfMaskBlt, new ContextOwner4());
        handlers.Add(EmfRecordType.EmfPlgBlt, new ContextHost());
        handlers.Add(EmfRecordType.EmfSetDiBitsToDevice, new RendererHost2());
        handlers.Add(EmfRecordType.EmfStretchBlt, new BoundsDispatcher());
        handlers.Add(EmfRecordType.EmfStretchDiBits, new FlipRecord());
        handlers.Add(EmfRecordType.EmfTransparentBlt, new HelperOwner());
        // The clipping records, from exclude and extended select through offset, select-path and
        // meta-region, each get a separate handler.
        handlers.Add(EmfRecordType.EmfExcludeClipRect, new ResponseBuilder());
        handlers.Add(EmfRecordType.EmfExtSelectClipRgn, new RegionCombineHandler());
        handlers.Add(EmfRecordType.EmfIntersectClipRect, new IntersectClipRectRecordHandler());
        handlers.Add(EmfRecordType.EmfOffsetClipRgn, new PointMatrixTransform());
        handlers.Add(EmfRecordType.EmfSelectClipPath, new RegionCombineHandler2());
        handlers.Add(EmfRecordType.EmfSetMetaRgn, new StateInitializer());
        // The comment handler receives a lookup delegate instead of a handler table; the delegate
        // calls HandlerRegistry11.GetHandler only when it is invoked, so that registry is not
        // consulted while this constructor runs.
        handlers.Add(EmfRecordType.EmfComment, new HostedElement(new CommentTextProvider(recordType => HandlerRegistry11.GetHandler(recordType))));
        // End-of-file and header records are registered like any other type, so playback can
        // dispatch them through the same lookup.
        handlers.Add(EmfRecordType.EmfEof, new EmptyHandler());
        handlers.Add(EmfRecordType.EmfHeader, new ViewportSizeHandler());
        // Drawing records follow; where a record has a variant ending in 16, that variant is a
        // separate key with its own handler, so both forms must be registered.
        handlers.Add(EmfRecordType.EmfAngleArc, new RendererHost());
        handlers.Add(EmfRecordType.EmfArc, new ImageLayerHandler());
        handlers.Add(EmfRecordType.EmfArcTo, new ShapeLayerHandler());
        handlers.Add(EmfRecordType.EmfChord, new ContextOwner3());
        handlers.Add(EmfRecordType.EmfEllipse, new NodeProvider());
        handlers.Add(EmfRecordType.EmfExtFloodFill, new DefaultHandlerContext());
        // The A and W text-output records are separate keys and map to different handlers.
        handlers.Add(EmfRecordType.EmfExtTextOutA, new EntityWriter2());
        handlers.Add(EmfRecordType.EmfExtTextOutW, new ItemRenderer());
        handlers.Add(EmfRecordType.EmfFillPath, new FillPathRecordHandler());
        handlers.Add(EmfRecordType.EmfFillRgn, new ContextOwner5());
        handlers.Add(EmfRecordType.EmfFrameRgn, new ProviderHolder());
        handlers.Add(EmfRecordType.EmfGradientFill, new RgbPaletteProvider());
        handlers.Add(EmfRecordType.EmfLineTo, new ObjectOwner());
        handlers.Add(EmfRecordType.EmfPaintRgn, new ContextProvider());
        handlers.Add(EmfRecordType.EmfPie, new ContextOwner());
        handlers.Add(EmfRecordType.EmfPolyBezier, new ListenerHost());
        handlers.Add(EmfRecordType.EmfPolyBezier16, new ContextHolder6());
        handlers.Add(EmfRecordType.EmfPolyBezierTo, new ResolverHolder());
        handlers.Add(EmfRecordType.EmfPolyBezierTo16, new ContextHolder8());
        handlers.Add(EmfRecordType.EmfPolyDraw, new ControllerHost());
        handlers.Add(EmfRecordType.EmfPolyDraw16, new ObjectHost());
        handlers.Add(EmfRecordType.EmfPolygon, new ObjectWrapper());
        handlers.Add(EmfRecordType.EmfPolygon16, new PropertyHost());
        handlers.Add(EmfRecordType.EmfPolyLine, new ProviderHost2());
        handlers.Add(EmfRecordType.EmfPolyLine16, new ParentNodeProvider());
        handlers.Add(EmfRecordType.EmfPolyLineTo, new AdapterHost());
        handlers.Add(EmfRecordType.EmfPolyLineTo16, new NodeListHolder());
        handlers.Add(EmfRecordType.EmfPolyPolygon, new PolyPolygonRecordHandler());
        handlers.Add(EmfRecordType.EmfPolyPolygon16, new ContextHolderOne());
        handlers.Add(EmfRecordType.EmfPolyPolyLine, new ProviderHost());
        handlers.Add(EmfRecordType.EmfPolyPolyLine16, new ContextProvider3());
        handlers.Add(EmfRecordType.EmfPolyTextOutA, new PathRenderer());
        handlers.Add(EmfRecordType.EmfPolyTextOutW, new ListVisitor());
        handlers.Add(EmfRecordType.EmfRectangle, new PrimaryNodeHost());
        handlers.Add(EmfRecordType.EmfRoundRect, new StoreHost());
        handlers.Add(EmfRecordType.EmfSetPixelV, new ContextProvider4());
        handlers.Add(EmfRecordType.EmfSmallTextOut, new PointEntityConverter());
        handlers.Add(EmfRecordType.EmfStrokeAndFillPath, new ContextHolderTwo());
        handlers.Add(EmfRecordType.EmfStrokePath, new SecondaryNodeHost());
        // The three escape record kinds each have a dedicated handler.
        handlers.Add(EmfRecordType.EmfDrawEscape, new DrawEscapeRecordHandler());
        handlers.Add(EmfRecordType.EmfExtEscape, new ExtEscapeRecordHandler());
        handlers.Add(EmfRecordType.EmfNamedEscape, new NamedEscapeRecordHandler());
        // Object-creation records: brushes, color spaces, palettes, pens and fonts.
        handlers.Add(EmfRecordType.EmfCreateBrushInDirect, new SizeWriter2());
        handlers.Add(EmfRecordType.EmfCreateColorSpace, new ImageSizeWriter());
        handlers.Add(EmfRecordType.EmfCreateColorSpaceW, new ExtentRecordWriter());
        handlers.Add(EmfRecordType.EmfCreateDibPatternBrushPt, new RecordRenderer2());
        handlers.Add(EmfRecordType.EmfCreateMonoBrush, new PositionSerializer());
        handlers.Add(EmfRecordType.EmfCreatePalette, new OffsetMoveOperator());
        handlers.Add(EmfRecordType.EmfCreatePen, new CoordinateRecordHandler());
        handlers.Add(EmfRecordType.EmfExtCreateFontInDirectW, new TranslateProcessor());
        handlers.Add(EmfRecordType.EmfExtCreatePen, new PositionMoveOperator());
        // Records that act on already created objects, such as delete, select, resize and
        // set-palette-entries.
        handlers.Add(EmfRecordType.EmfColorCorrectPalette, new ContentRenderer2());
        handlers.Add(EmfRecordType.EmfDeleteColorSpace, new ReferenceDispatcher());
        handlers.Add(EmfRecordType.EmfDeleteObject, new NodeVisitor());
        handlers.Add(EmfRecordType.EmfResizePalette, new PaletteIndexLoader());
        handlers.Add(EmfRecordType.EmfSelectObject, new EnumRecordWriter());
        handlers.Add(EmfRecordType.EmfSelectPalette, new UnmappedObjectRemover());
        handlers.Add(EmfRecordType.EmfSetColorSpace, new ReferenceCleanupHandler());
        handlers.Add(EmfRecordType.EmfSetPaletteEntries, new ArrayDataWriter());
        // Both GLS record forms, bounded and unbounded, are mapped.
        handlers.Add(EmfRecordType.EmfGlsBoundedRecord, new GlsBoundedRecordHandler());
        handlers.Add(EmfRecordType.EmfGlsRecord, new GlsRecordHandler());
        // Path bracket records, from abort through widen.
        handlers.Add(EmfRecordType.EmfAbortPath, new ClearHandler());
        handlers.Add(EmfRecordType.EmfBeginPath, new DataBlockHandler());
        handlers.Add(EmfRecordType.EmfCloseFigure, new ReleaseAction());
        handlers.Add(EmfRecordType.EmfEndPath, new EndpointRelinker());
        handlers.Add(EmfRecordType.EmfFlattenPath, new FrameFinalizer());
        handlers.Add(EmfRecordType.EmfWidenPath, new MetadataApplier());
        // The remaining records cover state, mapping and text settings, one handler per type; a
        // record type added to EmfRecordType needs a line here or GetHandler returns null for it.
        handlers.Add(EmfRecordType.EmfColorMatchToTargetW, new PlaceholderWriter());
        handlers.Add(EmfRecordType.EmfForceUfiMapping, new NodeRenderer());
        handlers.Add(EmfRecordType.EmfInvertRgn, new NullRecordHandler());
        handlers.Add(EmfRecordType.EmfMoveToEx, new HandleReferenceWriter());
        handlers.Add(EmfRecordType.EmfPixelFormat, new BitmapOperation());
        handlers.Add(EmfRecordType.EmfRealizePalette, new NullVisitor());
        // Restore and save of device-context state are separate keys with separate handlers.
        handlers.Add(EmfRecordType.EmfRestoreDc, new ItemWriter());
        handlers.Add(EmfRecordType.EmfSaveDc, new EndMarkerWriter());
        handlers.Add(EmfRecordType.EmfScaleViewportExtEx, new ScaleRecordHandler2());
        handlers.Add(EmfRecordType.EmfScaleWindowExtEx, new ViewportScaler());
        handlers.Add(EmfRecordType.EmfSetArcDirection, new SolidWriter());
        handlers.Add(EmfRecordType.EmfSetBkColor, new NodeTextSerializer());
        handlers.Add(EmfRecordType.EmfSetBkMode, new YetWriter());
        handlers.Add(EmfRecordType.EmfSetBrushOrgEx, new PointRecordWriter());
        handlers.Add(EmfRecordType.EmfSetColorAdjustment, new ContentSerializer2());
        handlers.Add(EmfRecordType.EmfSetIcmMode, new ContentWriter4());
        handlers.Add(EmfRecordType.EmfSetIcmProfileA, new StubRenderer());
        handlers.Add(EmfRecordType.EmfSetIcmProfileW, new SetIcmProfileWRecordHandler());
        handlers.Add(EmfRecordType.EmfSetLayout, new ValueWriter6());
        handlers.Add(EmfRecordType.EmfSetLinkedUfis, new ProcessorStub());
        handlers.Add(EmfRecordType.EmfMapMode, new ItemSerializer2());
        handlers.Add(EmfRecordType.EmfSetMapperFlags, new ArcWriter());
        handlers.Add(EmfRecordType.EmfSetMiterLimit, new NodeSerializer5());
        handlers.Add(EmfRecordType.EmfSetPolyFillMode, new LabelPainter());
        handlers.Add(EmfRecordType.EmfSetRop2, new ValueWriterVisitor());
        handlers.Add(EmfRecordType.EmfSetStrechBltMode, new DataWriter());
        handlers.Add(EmfRecordType.EmfSetTextAlign, new RecordValueWriter());
        handlers.Add(EmfRecordType.EmfSetTextColor, new ItemRecordWriter());
        handlers.Add(EmfRecordType.EmfSetTextJustification, new CadObjectFieldWriter());
        handlers.Add(EmfRecordType.EmfSetViewportExtEx, new GeometryApplier());
        handlers.Add(EmfRecordType.EmfSetViewportOrgEx, new LinkSerializer());
        handlers.Add(EmfRecordType.EmfSetWindowExtEx, new PlacementWriter());
        handlers.Add(EmfRecordType.EmfSetWindowOrgEx, new PrimitiveRecordHandler());
        // The two world-transform records, modify and set, close the table.
        handlers.Add(EmfRecordType.EmfModifyWorldTransform, new TransformOperationWriter());
        handlers.Add(EmfRecordType.EmfSetWorldTransform, new ValueWriter7());
    }

    /// <summary>
    /// Returns the shared handler registered for recordType, or null when the table has no entry;
    /// the ContainsKey check avoids the KeyNotFoundException the indexer alone would throw, so
    /// callers must test the result for null before playing a record.
    /// </summary>
    internal static RecordPlayer GetHandler(EmfRecordType recordType)
    {
        RecordPlayer handler = null;
        if (handlers.ContainsKey(recordType))
        {
            handler = handlers[recordType];
        }

        // Null here means the record type is unregistered, not that a handler failed.
        return handler;
    }
}
