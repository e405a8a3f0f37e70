/// <summary>
/// Maps each EMF record type to the writer that serializes its body, with a PaddingRecordWriter as
/// the fallback for types not in the table. The static constructor fills the table once, before
/// first use; afterwards the table is only read. Every caller therefore shares the same writer
/// instances, and any state a writer keeps outlives a single write. GetHandler is the only way to
/// look a writer up.
/// </summary>
internal static class RecordHandlerRegistry {
    /// <summary>
    /// Holds one entry per record type. Dictionary.Add throws on a duplicate key, and a throw here
    /// surfaces as a type-initialization failure on the class's first use, which breaks every later
    /// GetHandler call too.
    /// </summary>
    private static System.Collections.Generic.Dictionary<EmfRecordType, BinaryPayloadWriter> handlers;
    /// <summary>
    /// One shared instance, returned for any record type that has no Add call below, so GetHandler
    /// never returns null.
    /// </summary>
    private static PaddingRecordWriter defaultHandler;
    /// <summary>
    /// Runs once, before the first GetHandler call. The runtime runs static constructors once even
    /// under concurrent first access. The order of the Add calls does not affect lookup.
    /// </summary>
    static RecordHandlerRegistry() {
        handlers = new System.Collections.Generic.Dictionary<EmfRecordType, BinaryPayloadWriter>();
        defaultHandler = new PaddingRecordWriter();
        // Bitmap block-transfer records; each type gets its own writer class.
        handlers.Add(EmfRecordType.EmfAlphaBlend, new ShapeRecordWriter3());
        handlers.Add(EmfRecordType.EmfBitBlt, new BinaryCadEntityWriter());
        handlers.Add(EmfRecordType.EmfMaskBlt, new RecordWriter18());
        handlers.Add(EmfRecordType.EmfPlgBlt, new PlgBltRecordWriter());
        handlers.Add(EmfRecordType.EmfSetDiBitsToDevice, new RecordWriter4());
        handlers.Add(EmfRecordType.EmfStretchBlt, new ShapeRecordWriter2());
        handlers.Add(EmfRecordType.EmfStretchDiBits, new ExtendedRecordWriter6());
        handlers.Add(EmfRecordType.EmfTransparentBlt, new SnapshotWriter());
        // Clipping records.
        handlers.Add(EmfRecordType.EmfExcludeClipRect, new RecordWriter15());
        handlers.Add(EmfRecordType.EmfExtSelectClipRgn, new ShapeWriter());
        handlers.Add(EmfRecordType.EmfIntersectClipRect, new IntersectClipRectRecordWriter());
        handlers.Add(EmfRecordType.EmfOffsetClipRgn, new TextRecordWriter());
        handlers.Add(EmfRecordType.EmfSelectClipPath, new UIntValueWriter());
        handlers.Add(EmfRecordType.EmfSetMetaRgn, new SimpleRecordWriter());
        // Comment, end-of-file and header records. GetHandler treats EmfHeader like any other
        // type, with no special case.
        handlers.Add(EmfRecordType.EmfComment, new ItemSerializer4());
        handlers.Add(EmfRecordType.EmfEof, new ExtendedDataWriter());
        handlers.Add(EmfRecordType.EmfHeader, new RecordWriter32());
        // Drawing records. The 16-bit point variants get writer classes separate from their 32-bit
        // counterparts.
        handlers.Add(EmfRecordType.EmfAngleArc, new JmeRecordWriter());
        handlers.Add(EmfRecordType.EmfArc, new BoundsSerializer3());
        handlers.Add(EmfRecordType.EmfArcTo, new DimensionWriter());
        handlers.Add(EmfRecordType.EmfChord, new RecordWriter11());
        handlers.Add(EmfRecordType.EmfEllipse, new CompoundRecordWriter());
        handlers.Add(EmfRecordType.EmfExtFloodFill, new RecordWriter26());
        handlers.Add(EmfRecordType.EmfExtTextOutA, new MetadataWriter3());
        handlers.Add(EmfRecordType.EmfExtTextOutW, new BoundsSerializer());
        handlers.Add(EmfRecordType.EmfFillPath, new FillWriter());
        handlers.Add(EmfRecordType.EmfFillRgn, new ComplexRecordWriter());
        handlers.Add(EmfRecordType.EmfFrameRgn, new ObjectWriter2());
        handlers.Add(EmfRecordType.EmfGradientFill, new CaxSerializer());
        handlers.Add(EmfRecordType.EmfLineTo, new ExtendedEntityWriter());
        handlers.Add(EmfRecordType.EmfPaintRgn, new ShapeRecordWriter());
        handlers.Add(EmfRecordType.EmfPie, new HeaderWriter7());
        handlers.Add(EmfRecordType.EmfPolyBezier, new ComponentWriter());
        handlers.Add(EmfRecordType.EmfPolyBezier16, new ResultRecordSerializer());
        handlers.Add(EmfRecordType.EmfPolyBezierTo, new ModelRecordWriter2());
        handlers.Add(EmfRecordType.EmfPolyBezierTo16, new TrailerRecordWriter());
        handlers.Add(EmfRecordType.EmfPolyDraw, new DataBlockRecordWriter());
        handlers.Add(EmfRecordType.EmfPolyDraw16, new RamWriter());
        handlers.Add(EmfRecordType.EmfPolygon, new RecordSerializer18());
        handlers.Add(EmfRecordType.EmfPolygon16, new ExtendedPropertyWriter());
        handlers.Add(EmfRecordType.EmfPolyLine, new ImageRecordWriter());
        handlers.Add(EmfRecordType.EmfPolyLine16, new GroupRecordWriter());
        handlers.Add(EmfRecordType.EmfPolyLineTo, new ExtendedRecordWriter3());
        handlers.Add(EmfRecordType.EmfPolyLineTo16, new EntityRecordWriter());
        handlers.Add(EmfRecordType.EmfPolyPolygon, new ExtendedRecordWriter4());
        handlers.Add(EmfRecordType.EmfPolyPolygon16, new ObjectRecordWriter2());
        handlers.Add(EmfRecordType.EmfPolyPolyLine, new BmqWriter());
        handlers.Add(EmfRecordType.EmfPolyPolyLine16, new PropertiesSerializer());
        handlers.Add(EmfRecordType.EmfPolyTextOutA, new FrameSequenceWriter());
        handlers.Add(EmfRecordType.EmfPolyTextOutW, new RecordWriter7());
        handlers.Add(EmfRecordType.EmfRectangle, new WrapperSerializer3());
        handlers.Add(EmfRecordType.EmfRoundRect, new EntryWriter2());
        handlers.Add(EmfRecordType.EmfSetPixelV, new WtsStreamWriter());
        handlers.Add(EmfRecordType.EmfSmallTextOut, new ImageRecordWriter2());
        handlers.Add(EmfRecordType.EmfStrokeAndFillPath, new MatrixRecordWriter());
        handlers.Add(EmfRecordType.EmfStrokePath, new MetadataWriter2());
        // Escape records.
        handlers.Add(EmfRecordType.EmfDrawEscape, new TiffRecordWriter());
        handlers.Add(EmfRecordType.EmfExtEscape, new PointRecordWriter2());
        handlers.Add(EmfRecordType.EmfNamedEscape, new TextEntityWriter4());
        // Object-creation records. EmfCreateDibPatternBrushPt maps to DibPatternBrushRecordWriter,
        // which writes a CacheKey body followed by its block entry.
        handlers.Add(EmfRecordType.EmfCreateBrushInDirect, new RecordWriter5());
        handlers.Add(EmfRecordType.EmfCreateColorSpace, new ObjectRecordWriter());
        handlers.Add(EmfRecordType.EmfCreateColorSpaceW, new BrushWriter());
        handlers.Add(EmfRecordType.EmfCreateDibPatternBrushPt, new DibPatternBrushRecordWriter());
        handlers.Add(EmfRecordType.EmfCreateMonoBrush, new BlockWriter2());
        handlers.Add(EmfRecordType.EmfCreatePalette, new BinaryObjectWriter());
        handlers.Add(EmfRecordType.EmfCreatePen, new ViewWriter());
        handlers.Add(EmfRecordType.EmfExtCreateFontInDirectW, new SizedRecordWriter2());
        handlers.Add(EmfRecordType.EmfExtCreatePen, new VertexRecordWriter());
        // Object and palette management records. EmfDeleteObject maps to DeleteObjectRecordWriter,
        // which writes only the header and the object handle.
        handlers.Add(EmfRecordType.EmfColorCorrectPalette, new PrimitiveWriter2());
        handlers.Add(EmfRecordType.EmfDeleteColorSpace, new BinaryWriterSerializer3());
        handlers.Add(EmfRecordType.EmfDeleteObject, new DeleteObjectRecordWriter());
        handlers.Add(EmfRecordType.EmfResizePalette, new PairSerializer());
        handlers.Add(EmfRecordType.EmfSelectObject, new ReferenceWriter2());
        handlers.Add(EmfRecordType.EmfSelectPalette, new BinaryEntityWriter());
        handlers.Add(EmfRecordType.EmfSetColorSpace, new BjgjRecordWriter());
        handlers.Add(EmfRecordType.EmfSetPaletteEntries, new RecordWriter12());
        // Gls records.
        handlers.Add(EmfRecordType.EmfGlsBoundedRecord, new GlsBoundedRecordWriter());
        handlers.Add(EmfRecordType.EmfGlsRecord, new LvkBinaryWriter());
        // All six path records use the BaseRecordWriter2 class, each registered with its own
        // instance rather than one shared object.
        handlers.Add(EmfRecordType.EmfAbortPath, new BaseRecordWriter2());
        handlers.Add(EmfRecordType.EmfBeginPath, new BaseRecordWriter2());
        handlers.Add(EmfRecordType.EmfCloseFigure, new BaseRecordWriter2());
        handlers.Add(EmfRecordType.EmfEndPath, new BaseRecordWriter2());
        handlers.Add(EmfRecordType.EmfFlattenPath, new BaseRecordWriter2());
        handlers.Add(EmfRecordType.EmfWidenPath, new BaseRecordWriter2());
        // Device-context state records: mapping and drawing modes, colours, origins, extents,
        // layout and colour-management settings.
        handlers.Add(EmfRecordType.EmfColorMatchToTargetW, new ColorRecordWriter());
        handlers.Add(EmfRecordType.EmfForceUfiMapping, new HeaderedWriter());
        handlers.Add(EmfRecordType.EmfInvertRgn, new CurveRecordWriter());
        handlers.Add(EmfRecordType.EmfMoveToEx, new BinaryRecordWriter8());
        handlers.Add(EmfRecordType.EmfPixelFormat, new RecordWriter27());
        handlers.Add(EmfRecordType.EmfRealizePalette, new ValidityWriter());
        handlers.Add(EmfRecordType.EmfRestoreDc, new BnimRecordWriter());
        handlers.Add(EmfRecordType.EmfSaveDc, new ItemWriter3());
        handlers.Add(EmfRecordType.EmfScaleViewportExtEx, new RecordWriter19());
        handlers.Add(EmfRecordType.EmfScaleWindowExtEx, new TransformRecordWriter());
        handlers.Add(EmfRecordType.EmfSetArcDirection, new UintRecordWriter());
        handlers.Add(EmfRecordType.EmfSetBkColor, new NodeWriter());
        handlers.Add(EmfRecordType.EmfSetBkMode, new ValueUintWriter());
        handlers.Add(EmfRecordType.EmfSetBrushOrgEx, new ContentWriter5());
        handlers.Add(EmfRecordType.EmfSetColorAdjustment, new LinkWriter());
        handlers.Add(EmfRecordType.EmfSetIcmMode, new TypedUintWriter());
        handlers.Add(EmfRecordType.EmfSetIcmProfileA, new IcmProfileARecordWriter());
        handlers.Add(EmfRecordType.EmfSetIcmProfileW, new ExtendedRecordWriter2());
        handlers.Add(EmfRecordType.EmfSetLayout, new IndexedWriter());
        handlers.Add(EmfRecordType.EmfSetLinkedUfis, new SegmentSerializer());
        handlers.Add(EmfRecordType.EmfMapMode, new EntityWriter7());
        handlers.Add(EmfRecordType.EmfSetMapperFlags, new MapperFlagsRecordWriter());
        handlers.Add(EmfRecordType.EmfSetMiterLimit, new BinaryRecordWriter());
        handlers.Add(EmfRecordType.EmfSetPolyFillMode, new CountWriter());
        handlers.Add(EmfRecordType.EmfSetRop2, new UShortWriter());
        handlers.Add(EmfRecordType.EmfSetStrechBltMode, new IdWriter());
        // Maps to TextAlignRecordWriter, which writes the header and one value from a
        // HandleRecord2.
        handlers.Add(EmfRecordType.EmfSetTextAlign, new TextAlignRecordWriter());
        handlers.Add(EmfRecordType.EmfSetTextColor, new ListRecordWriter());
        handlers.Add(EmfRecordType.EmfSetTextJustification, new PairRecordWriter());
        handlers.Add(EmfRecordType.EmfSetViewportExtEx, new NodeSerializer());
        handlers.Add(EmfRecordType.EmfSetViewportOrgEx, new ElementRecordWriter());
        handlers.Add(EmfRecordType.EmfSetWindowExtEx, new WindowExtRecordWriter());
        handlers.Add(EmfRecordType.EmfSetWindowOrgEx, new SimpleRecordWriter2());
        // World-transform records complete the table.
        handlers.Add(EmfRecordType.EmfModifyWorldTransform, new RecordWriter9());
        handlers.Add(EmfRecordType.EmfSetWorldTransform, new CompositeWriter());
    }
    /// <summary>
    /// Starts from the fallback and replaces it only on a hit. For example, a type with no Add call
    /// above gets the shared PaddingRecordWriter.
    /// </summary>
    internal static BinaryPayloadWriter GetHandler(EmfRecordType type) {
        BinaryPayloadWriter handler = defaultHandler;
        // The table is never modified after the static constructor, so concurrent callers all read
        // the same contents.
        if (handlers.ContainsKey(type)) {
            handler = handlers[type];
        }
        return handler;
    }
}
