/*
 * Looks up the chunk writer that reads and writes an element, using the element's exact runtime
 * type, and builds a new writer instance for each request. The table is filled once in the static
 * constructor and only read afterwards. An element whose type is not listed gets a
 * PayloadBlockReader instead, and this includes a subclass of a listed type.
 */
using System;
using System.Collections.Generic;

#nullable disable
internal static class SerializerMap
{
  /// <summary>
  /// Keys are element types and values are writer types created by reflection. Every value must
  /// derive from ChunkWriterBase and have a public parameterless constructor, or CreateSerializer
  /// throws when that entry is used.
  /// </summary>
  private static readonly Dictionary<Type, Type> serializerTypes;

  /// <summary>
  /// Runs once, before the class is first used. Dictionary.Add throws on a repeated key, so listing
  /// an element type twice makes the type initializer fail, and every later call to
  /// CreateSerializer then throws TypeInitializationException.
  /// </summary>
  static SerializerMap()
  {
    Dictionary<Type, Type> dictionary1 = new Dictionary<Type, Type>();
    // Each line pairs one element type with its writer type. To support a new element, add a pair
    // here that names its writer.
    dictionary1.Add(typeof (ElementProperties), typeof (ShapeSerializer3));
    dictionary1.Add(typeof (tdt), typeof (NodeRouter));
    dictionary1.Add(typeof (SettingValue), typeof (AdciEntityHandler));
    dictionary1.Add(typeof (TargetHolder), typeof (ShortPropertySerializer));
    dictionary1.Add(typeof (IndexedTarget), typeof (HandleDataSerializer));
    dictionary1.Add(typeof (DefinitionNode), typeof (StyleRecordSerializer2));
    dictionary1.Add(typeof (LinkedItemHolder), typeof (ValueProcessor2));
    dictionary1.Add(typeof (ClassRecordFlags), typeof (ValueWriter4));
    dictionary1.Add(typeof (HandleHolder4), typeof (NfiPropertyCodec));
    dictionary1.Add(typeof (DecodeContext2), typeof (BrushRecordConverter));
    dictionary1.Add(typeof (SettingsHolder3), typeof (PropertyMapper));
    dictionary1.Add(typeof (ZbdHolder), typeof (TextRunSerializer));
    dictionary1.Add(typeof (ScriptState), typeof (PsdBlockSerializer));
    dictionary1.Add(typeof (PointRecord), typeof (PayloadSerializer4));
    dictionary1.Add(typeof (PointSetData), typeof (PointArrayEntitySerializer));
    dictionary1.Add(typeof (PointPrimitive2), typeof (ShapeSerializer4));
    dictionary1.Add(typeof (PaintableShape), typeof (GeometryWriter));
    dictionary1.Add(typeof (PointNode3), typeof (UsaNodeSerializer));
    dictionary1.Add(typeof (mjb), typeof (RenderCallbackStub));
    dictionary1.Add(typeof (ShortValueHolder2), typeof (EntityCodec));
    dictionary1.Add(typeof (BoundsHolder), typeof (RectangleSerializer));
    dictionary1.Add(typeof (ItemCountProxy), typeof (JjEntityHandler));
    dictionary1.Add(typeof (CountValue), typeof (EntityDataHandler));
    dictionary1.Add(typeof (ContextHolder10), typeof (PaletteSerializer2));
    dictionary1.Add(typeof (IndexedNode2), typeof (ValueApplier));
    dictionary1.Add(typeof (yno), typeof (EmptyConverter));
    dictionary1.Add(typeof (TargetLevelState), typeof (ArrayNodeSerializer));
    dictionary1.Add(typeof (Extent), typeof (PathAttributeWriter));
    dictionary1.Add(typeof (IntValueHolder3), typeof (ReferenceSerializer2));
    dictionary1.Add(typeof (NodeReference), typeof (PropertyFieldSerializer));
    dictionary1.Add(typeof (RectangleHolder), typeof (NodeStyleVisitor));
    dictionary1.Add(typeof (RectangleElement2), typeof (ObjectSerializer2));
    // For example, a GraphicsHeaderRecord is handled by ShapeSerializer9, which reads and writes a
    // 32-bit colour index, eight 16-bit fields and then bitmap info.
    dictionary1.Add(typeof (GraphicsHeaderRecord), typeof (ShapeSerializer9));
    dictionary1.Add(typeof (CounterHolder2), typeof (XtmDataWriter));
    dictionary1.Add(typeof (IntegerValueElement), typeof (ValueConverter4));
    dictionary1.Add(typeof (LevelHolder), typeof (ZpaDataWriter));
    dictionary1.Add(typeof (ToolContext), typeof (ShapeSerializer));
    // A ZvqValueHolder maps to ReferenceSerializer4, which reads and writes a single 16-bit value.
    dictionary1.Add(typeof (ZvqValueHolder), typeof (ReferenceSerializer4));
    dictionary1.Add(typeof (ReferenceItem), typeof (szp));
    dictionary1.Add(typeof (PointNode), typeof (ResourceProcessor));
    dictionary1.Add(typeof (PairedValueHolder), typeof (ChildSerializer));
    dictionary1.Add(typeof (CounterState3), typeof (GeometryRecordHandler));
    dictionary1.Add(typeof (ShapeReference), typeof (PathNodeSerializer));
    dictionary1.Add(typeof (ValueItem), typeof (QdsPropertyCodec));
    dictionary1.Add(typeof (EntityReference2), typeof (EntityReferenceSerializer));
    dictionary1.Add(typeof (ShortQuad), typeof (RectangleRecordHandler));
    dictionary1.Add(typeof (CoefficientBlock), typeof (PropertyCoefficientHandler));
    dictionary1.Add(typeof (ReferenceNode), typeof (ContentWriterDispatcher));
    dictionary1.Add(typeof (RecordHeader8), typeof (FowDataWriter));
    dictionary1.Add(typeof (IndexSpan), typeof (ChunkCopier));
    dictionary1.Add(typeof (LayerReference2), typeof (PayloadSerializer7));
    dictionary1.Add(typeof (BlobModel), typeof (BlobSerializer3));
    dictionary1.Add(typeof (OwnerHolder6), typeof (ScbNodeSerializer));
    dictionary1.Add(typeof (IntValueBox), typeof (PropertySerializer2));
    dictionary1.Add(typeof (ShortPair), typeof (GeometryAccessorBinder));
    dictionary1.Add(typeof (MetadataRecord5), typeof (AttributeCodec));
    dictionary1.Add(typeof (EdgePoints), typeof (ComponentSerializer));
    dictionary1.Add(typeof (DimensionStyle), typeof (slh));
    dictionary1.Add(typeof (IndexedSource2), typeof (VafCodec));
    dictionary1.Add(typeof (CachedCountProvider), typeof (ShapeVisitor));
    dictionary1.Add(typeof (LineSegment3), typeof (ElementWriter4));
    dictionary1.Add(typeof (PointPair), typeof (StateSerializer3));
    dictionary1.Add(typeof (ITiffRasterData), typeof (TiffRasterSerializer));
    dictionary1.Add(typeof (BoundedElement2), typeof (BlockSerializer));
    dictionary1.Add(typeof (DrawingEntityData), typeof (EntityFieldCodec));
    dictionary1.Add(typeof (EncodingSettings2), typeof (PropertyCodec2));
    dictionary1.Add(typeof (DocumentPayload), typeof (PixelDataSerializer));
    dictionary1.Add(typeof (ResourceHolder8), typeof (TableRecordSerializer));
    dictionary1.Add(typeof (SampleSet2), typeof (TrailerRecordHandler));
    dictionary1.Add(typeof (EndMarker), typeof (RecordHandler));
    // The field is assigned only after every pair has been added.
    SerializerMap.serializerTypes = dictionary1;
  }

  /// <summary>
  /// GetType on a null element throws NullReferenceException. The type is looked up twice, once to
  /// test and once to fetch. The result is cast to ChunkWriterBase, so a mapped type outside that
  /// hierarchy throws InvalidCastException. Example: a ZvqValueHolder yields a new
  /// ReferenceSerializer4, and an element of an unlisted type yields a new PayloadBlockReader.
  /// </summary>
  internal static ChunkWriterBase CreateSerializer(Element5 element) => !SerializerMap.serializerTypes.ContainsKey(((object) element).GetType()) ? (ChunkWriterBase) new PayloadBlockReader() : (ChunkWriterBase) Activator.CreateInstance(SerializerMap.serializerTypes[((object) element).GetType()]);
}
