/// <summary>
/// Maps each EMF+ record type to the reader object that handles it. The static constructor builds
/// the table once, and every lookup through GetHandler returns those same shared instances. Any
/// record type without an entry gets the single PayloadSkipper instance instead, so callers always
/// receive a non-null handler. Because the readers are shared, any state a reader keeps between
/// calls is seen by every caller that asks for the same record type.
/// </summary>
internal static class CadEntityHandlerRegistry
{
    /// <summary>
    /// Filled only by the static constructor and read only by GetHandler. Each record type key
    /// holds one handler instance that lives for the whole process.
    /// </summary>
    private static System.Collections.Generic.Dictionary<EmfPlusRecordType, StreamHeaderCodec> handlers;
    /// <summary>
    /// Returned for every record type that has no entry in handlers. One instance is shared by all
    /// such lookups.
    /// </summary>
    private static PayloadSkipper fallback = new PayloadSkipper();

    static CadEntityHandlerRegistry()
    {
        // The type initializer runs before the first GetHandler call, so lookups never see a
        // half-filled table.
        handlers = new System.Collections.Generic.Dictionary<EmfPlusRecordType, StreamHeaderCodec>();

        // Dictionary.Add throws ArgumentException on a duplicate key. Registering a second handler
        // for a record type already listed here would make the type initializer fail, and every
        // later use of the registry would then throw TypeInitializationException.
        handlers.Add(EmfPlusRecordType.EmfPlusOffsetClip, new ScaleOffsetLoader());
        handlers.Add(EmfPlusRecordType.EmfPlusResetClip, new WrapperReader());
        handlers.Add(EmfPlusRecordType.EmfPlusSetClipPath, new XhStreamLoader());
        handlers.Add(EmfPlusRecordType.EmfPlusSetClipRect, new CustomSectionLoader());
        handlers.Add(EmfPlusRecordType.EmfPlusSetClipRegion, new StreamWrapperFilter2());
        handlers.Add(EmfPlusRecordType.EmfPlusComment, new PayloadReader8());
        handlers.Add(EmfPlusRecordType.EmfPlusEndOfFile, new DirectLoader());
        handlers.Add(EmfPlusRecordType.EmfPlusGetDC, new ZvWrapperStep());
        handlers.Add(EmfPlusRecordType.EmfPlusHeader, new ProfileLoader());
        handlers.Add(EmfPlusRecordType.EmfPlusClear, new ContentRecordReader());
        handlers.Add(EmfPlusRecordType.EmfPlusDrawArc, new RecordReader16());
        handlers.Add(EmfPlusRecordType.EmfPlusDrawBeziers, new AnimationDataReader());
        handlers.Add(EmfPlusRecordType.EmfPlusDrawClosedCurve, new SectionReader7());
        handlers.Add(EmfPlusRecordType.EmfPlusDrawCurve, new VectorHeaderReader());
        handlers.Add(EmfPlusRecordType.EmfPlusDrawDriverString, new WgtReader());
        handlers.Add(EmfPlusRecordType.EmfPlusDrawEllipse, new DualFormatReader());
        handlers.Add(EmfPlusRecordType.EmfPlusDrawImage, new BinaryHeaderReader2());
        handlers.Add(EmfPlusRecordType.EmfPlusDrawImagePoints, new DocumentBinaryLoader());
        handlers.Add(EmfPlusRecordType.EmfPlusDrawLines, new PayloadReader4());
        handlers.Add(EmfPlusRecordType.EmfPlusDrawPath, new ChunkReader3());
        handlers.Add(EmfPlusRecordType.EmfPlusDrawPie, new ConditionalPayloadReader());
        handlers.Add(EmfPlusRecordType.EmfPlusDrawRects, new ResourceReader());
        handlers.Add(EmfPlusRecordType.EmfPlusDrawString, new CosmeticReader());
        handlers.Add(EmfPlusRecordType.EmfPlusFillClosedCurve, new ObjectReader());
        handlers.Add(EmfPlusRecordType.EmfPlusFillEllipse, new ObjectReaderWrapper());
        handlers.Add(EmfPlusRecordType.EmfPlusFillPath, new IntHeaderReader());
        handlers.Add(EmfPlusRecordType.EmfPlusFillPie, new ImageReader());
        handlers.Add(EmfPlusRecordType.EmfPlusFillPolygon, new BlockReadStep());
        handlers.Add(EmfPlusRecordType.EmfPlusFillRects, new ArrayRecordReader());
        handlers.Add(EmfPlusRecordType.EmfPlusFillRegion, new PayloadReader());
        handlers.Add(EmfPlusRecordType.EmfPlusObject, new CompressedObjectReader());
        handlers.Add(EmfPlusRecordType.EmfPlusSerializableObject, new ObjectDataReader4());
        handlers.Add(EmfPlusRecordType.EmfPlusSetAntiAliasMode, new StreamWrapper());
        handlers.Add(EmfPlusRecordType.EmfPlusSetCompositingMode, new ObjectWrapperReader());
        handlers.Add(EmfPlusRecordType.EmfPlusSetCompositingQuality, new AbtmStreamLoader());
        handlers.Add(EmfPlusRecordType.EmfPlusSetInterpolationMode, new StreamWrapperReader());
        handlers.Add(EmfPlusRecordType.EmfPlusSetPixelOffsetMode, new StreamWrapper5());
        handlers.Add(EmfPlusRecordType.EmfPlusSetRenderingOrigin, new PairRecordReader());
        handlers.Add(EmfPlusRecordType.EmfPlusSetTextContrast, new StubReader());
        handlers.Add(EmfPlusRecordType.EmfPlusSetTextRenderingHint, new ZvToZadConverter());
        handlers.Add(EmfPlusRecordType.EmfPlusBeginContainer, new ReferencePairReader());
        handlers.Add(EmfPlusRecordType.EmfPlusBeginContainerNoParams, new StreamObjectReader());
        handlers.Add(EmfPlusRecordType.EmfPlusEndContainer, new UIntHeaderReader());
        handlers.Add(EmfPlusRecordType.EmfPlusRestore, new HeaderRecordReader2());
        handlers.Add(EmfPlusRecordType.EmfPlusSave, new ObjectReaderFile());
        handlers.Add(EmfPlusRecordType.EmfPlusSetTSClip, new PaletteReader2());
        handlers.Add(EmfPlusRecordType.EmfPlusSetTSGraphics, new StyleReader());
        handlers.Add(EmfPlusRecordType.EmfPlusMultiplyWorldTransform, new ObjectStreamLoader());
        handlers.Add(EmfPlusRecordType.EmfPlusResetWorldTransform, new ReferenceWrapperReader());
        handlers.Add(EmfPlusRecordType.EmfPlusRotateWorldTransform, new CadEntityHandler50());
        handlers.Add(EmfPlusRecordType.EmfPlusScaleWorldTransform, new CoordinateRecordReader());
        handlers.Add(EmfPlusRecordType.EmfPlusSetPageTransform, new FloatParameterReader());
        handlers.Add(EmfPlusRecordType.EmfPlusSetWorldTransform, new BinaryStreamLoader());
        handlers.Add(EmfPlusRecordType.EmfPlusTranslateWorldTransform, new PointRecordReader());
    }

    /// <summary>
    ///  Gets драйвер записи по типу.
    /// </summary>
    /// <param name="recordType">Тип записи.</param>
    /// <returns>Драйвер записи.</returns>
    internal static StreamHeaderCodec GetHandler(EmfPlusRecordType recordType)
    {
        // Starts from the fallback so that a miss needs no extra branch. For example, a record
        // type absent from the table falls straight through and gets the PayloadSkipper.
        StreamHeaderCodec handler = fallback;
        // Checks for the key before using the indexer, because the indexer throws
        // KeyNotFoundException for a missing key.
        if (handlers.ContainsKey(recordType))
        {
            handler = handlers[recordType];
        }

        // Returns either the registered shared instance or the shared fallback; it never creates a
        // new object per call.
        return handler;
    }
}
