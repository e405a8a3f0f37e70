/*
 * Maps each concrete element type to the processor type that handles it and creates processors on
 * demand. The static constructor fills a fixed dictionary once, before first use. CreateMapped
 * looks up the element's runtime type and instantiates the mapped processor through its public
 * parameterless constructor. Any unmapped type falls back to a DefaultPopHandler. Each call yields
 * a new processor, so callers do not share processor state through this class.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Maps element types to the processor types created for them.
/// </summary>
internal static class TypeMapper
{
    /// <summary>
    /// Keys are element runtime types and values are processor types; only the static constructor
    /// writes to it.
    /// </summary>
    private static readonly Dictionary<Type, Type> typeMap;

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so listing one element type twice would make the
    /// type initializer fail and every later use of TypeMapper throw TypeInitializationException.
    /// </summary>
    static TypeMapper()
    {
        typeMap = new Dictionary<Type, Type>();
        // Each value type must derive from ProcessorBase2 and have a public parameterless
        // constructor, because CreateMapped creates it with Activator.CreateInstance and casts the
        // result.
        typeMap.Add(typeof(ElementProperties), typeof(TextRecordProcessor));
        typeMap.Add(typeof(PointSizeElement), typeof(PointSizeProcessor));
        typeMap.Add(typeof(SettingValue), typeof(ValueWriter8));
        typeMap.Add(typeof(TargetHolder), typeof(SourceDispatcher));
        typeMap.Add(typeof(IndexedTarget), typeof(EntityProcessor));
        typeMap.Add(typeof(DefinitionNode), typeof(DefinitionApplier));
        typeMap.Add(typeof(LinkedItemHolder), typeof(IndexEntryWriter));
        typeMap.Add(typeof(ClassRecordFlags), typeof(EntityApplier));
        typeMap.Add(typeof(HandleHolder4), typeof(BrushRecordHandler));
        typeMap.Add(typeof(DecodeContext2), typeof(TypeCheckVisitor));
        typeMap.Add(typeof(SettingsHolder3), typeof(ElementWriter));
        typeMap.Add(typeof(ZbdHolder), typeof(PathRenderer2));
        typeMap.Add(typeof(ScriptState), typeof(ShapeStyleApplier2));
        typeMap.Add(typeof(PointRecord), typeof(ArrayBlockVisitor));
        typeMap.Add(typeof(PointSetData), typeof(PointSetHandler));
        typeMap.Add(typeof(PointPrimitive2), typeof(ItemListWriter));
        typeMap.Add(typeof(PaintableShape), typeof(PointSetter));
        typeMap.Add(typeof(PointNode3), typeof(PointRenderer));
        typeMap.Add(typeof(TrailerElement), typeof(TrailerProcessor));
        typeMap.Add(typeof(ShortValueHolder2), typeof(ShortValueHandler));
        typeMap.Add(typeof(BoundsHolder), typeof(ElementWriter5));
        typeMap.Add(typeof(ItemCountProxy), typeof(AssignmentVisitor));
        typeMap.Add(typeof(CountValue), typeof(CountValueHandler));
        typeMap.Add(typeof(ContextHolder10), typeof(ShapeRenderer4));
        typeMap.Add(typeof(IndexedNode2), typeof(GraphicsDispatcher));
        typeMap.Add(typeof(JpgTrailerElement), typeof(JpgFinalizer));
        typeMap.Add(typeof(TargetLevelState), typeof(SegmentCopier));
        typeMap.Add(typeof(Extent), typeof(StyleSerializer));
        typeMap.Add(typeof(IntValueHolder3), typeof(StateApplier));
        typeMap.Add(typeof(NodeReference), typeof(EntityWriter6));
        typeMap.Add(typeof(RectangleHolder), typeof(RectangleShapeSerializer));
        typeMap.Add(typeof(RectangleElement2), typeof(RectangleRenderer5));
        typeMap.Add(typeof(GraphicsHeaderRecord), typeof(RectangleRecordRenderer));
        typeMap.Add(typeof(CounterHolder2), typeof(StyleApplier2));
        typeMap.Add(typeof(IntegerValueElement), typeof(QxjHandler));
        typeMap.Add(typeof(LevelHolder), typeof(LevelHandler));
        typeMap.Add(typeof(ToolContext), typeof(ImageDataWriter2));
        typeMap.Add(typeof(ZvqValueHolder), typeof(TextHandler));
        typeMap.Add(typeof(ReferenceItem), typeof(ReferenceVisitor));
        typeMap.Add(typeof(PointNode), typeof(PointHandler));
        typeMap.Add(typeof(PairedValueHolder), typeof(ReferenceWriter3));
        typeMap.Add(typeof(CounterState3), typeof(PathCommandApplier));
        typeMap.Add(typeof(ShapeReference), typeof(ObjectHandler));
        typeMap.Add(typeof(ValueItem), typeof(SizeRecordHandler));
        typeMap.Add(typeof(EntityReference2), typeof(LineHandler));
        typeMap.Add(typeof(ShortQuad), typeof(ScaleTransform));
        typeMap.Add(typeof(CoefficientBlock), typeof(ViewportScaler2));
        typeMap.Add(typeof(ReferenceNode), typeof(ReferenceApplier));
        typeMap.Add(typeof(RecordHeader8), typeof(NodeValidator2));
        typeMap.Add(typeof(IndexSpan), typeof(ElementVisitor3));
        typeMap.Add(typeof(LayerReference2), typeof(DataBlockCopier));
        typeMap.Add(typeof(BlobModel), typeof(BlobHandler));
        typeMap.Add(typeof(OwnerHolder6), typeof(TypeGuard));
        typeMap.Add(typeof(IntValueBox), typeof(PointDrawer));
        typeMap.Add(typeof(ShortPair), typeof(SizedRectangleRenderer));
        typeMap.Add(typeof(MetadataRecord5), typeof(BoundsRenderer));
        typeMap.Add(typeof(EdgePoints), typeof(SegmentWriter2));
        typeMap.Add(typeof(DimensionStyle), typeof(ShapeRenderer7));
        typeMap.Add(typeof(IndexedSource2), typeof(UnsupportedTypeVisitor));
        typeMap.Add(typeof(CachedCountProvider), typeof(PathSerializer));
        typeMap.Add(typeof(LineSegment3), typeof(PointRecordHandler));
        typeMap.Add(typeof(PointPair), typeof(DispatchWriter));
        typeMap.Add(typeof(ITiffRasterData), typeof(ImageBlockRenderer));
        typeMap.Add(typeof(BoundedElement2), typeof(RectangleElementExporter));
        typeMap.Add(typeof(DrawingEntityData), typeof(RectangleRenderer2));
        typeMap.Add(typeof(EncodingSettings2), typeof(RectangleShapeWriter));
        typeMap.Add(typeof(DocumentPayload), typeof(BitmapBlockWriter));
        typeMap.Add(typeof(ResourceHolder8), typeof(GraphicsObjectHandler));
        typeMap.Add(typeof(SampleSet2), typeof(NoOpPopHandler));
        typeMap.Add(typeof(EndMarker), typeof(NullItemWriter));
    }

    /// <summary>
    /// Creates the processor corresponding to the element type
    /// </summary>
    /// <param name="element">The element.</param>
    /// <returns>Created processor if corresponding type was found; in other cases the default processor</returns>
    internal static ProcessorBase2 CreateMapped(Element5 element)
    {
        // Only the exact runtime type matches: a subclass of a mapped element type is not found
        // and gets the default handler. A null element throws at GetType.
        if (typeMap.ContainsKey(element.GetType()))
        {
            // A new processor is created on every call; the dictionary is searched twice, once by
            // ContainsKey and once by the indexer.
            return (ProcessorBase2)Activator.CreateInstance(typeMap[element.GetType()]);
        }
        else
        {
            // Unmapped element types get a default handler instead of an exception.
            return new DefaultPopHandler();
        }
    }
}
