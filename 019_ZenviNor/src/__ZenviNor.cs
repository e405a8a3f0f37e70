using System;
using System.IO;

/// <summary>
/// Each override builds a new object from its arguments and returns it; no instance is cached or
/// reused. Some entity types map to two factory methods with different products: CadLayerTable is
/// passed to both CreateLayerTable and CreateLayerControl, and CadViewport to both
/// CreateViewportHeader and CreateViewport. The caller picks the method, not the entity type.
/// </summary>
internal sealed class CadDocumentReader3 : CadEntityFactory {
  /// <summary>
  /// The explicit cast throws InvalidCastException if wrappedStream holds a non-Stream object, and
  /// a null field passes through as null. The returned reader shares this instance's readContext
  /// rather than a copy of the reference's target.
  /// </summary>
  public override CadHeaderReader3 CreateReader() { Stream stream = (Stream) this.wrappedStream;
    return new ViewportHeaderApplier(stream, GetEldeTix(), this.readContext); }
  /// <summary>
  /// The writer is handed straight to the new sink, so the sink and the caller write through the
  /// same CadObjectWriter.
  /// </summary>
  public override CadParameterSink CreateSource(CadObjectWriter objectWriter)
    { return new OwnerFieldWriter(objectWriter); }
  public override CadObjectRecord3 CreateAttDef(BitWriter5 writer, 
    ZenviNor.FileFormats.Cad.CadObjects.AttEntities.CadAttDef entity, DimensionData data)
    { return new CadDimensionWriter2(writer, entity, data); }
  public override CadObjectRecord3 CreateAttrib(BitWriter5 writer, 
    ZenviNor.FileFormats.Cad.CadObjects.AttEntities.CadAttrib entity, DimensionData data)
    { return new TextAttributeWriter(writer, entity, data); }
  public override CadObjectRecord3 CreateLayout(BitWriter5 writer, 
    ZenviNor.FileFormats.Cad.CadObjects.CadLayout entity, DimensionData data)
    { return new PlotViewInitializer(writer, entity, data); }
  public override CadObjectRecord3 CreateLeader(BitWriter5 writer, 
    ZenviNor.FileFormats.Cad.CadObjects.CadLeader entity, DimensionData data)
    { return new DefaultValuesInitializer(writer, entity, data); }
  public override CadObjectRecord3 CreateMLineStyle(BitWriter5 writer, 
    ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject.CadMLineStyleObject entity, DimensionData data)
    { return new ReactorCountWriter(writer, entity, data); }
  public override CadObjectRecord3 CreatePlaceholder(BitWriter5 writer, CadPlaceholderObject entity, DimensionData data)
    { return new CounterResetWriter(writer, entity, data); }
  public override CadObjectRecord3 CreateLayerTable(BitWriter5 writer, 
    ZenviNor.FileFormats.Cad.CadTables.CadLayerTable entity, DimensionData data)
    { return new FlagsReader(writer, entity, data); }
  public override CadObjectRecord3 CreateLayerControl(BitWriter5 writer, 
    ZenviNor.FileFormats.Cad.CadTables.CadLayerTable entity, DimensionData data)
    { return new ResettableHandler(writer, entity, data); }
  public override CadObjectRecord3 CreateStyleControl(BitWriter5 writer, 
    ZenviNor.FileFormats.Cad.CadTables.CadStyleTableObject entity, DimensionData data)
    { return new ResettingStep(writer, entity, data); }
  public override CadObjectRecord3 CreateDictionary(BitWriter5 writer, 
    ZenviNor.FileFormats.Cad.CadObjects.Dictionary.CadDictionary entity, DimensionData data)
    { return new NullHandleClearer(writer, entity, data); }
  public override CadObjectRecord3 CreateDictionaryVar(BitWriter5 writer, 
    ZenviNor.FileFormats.Cad.CadObjects.CadDictionaryVar entity, DimensionData data)
    { return new TimerReset(writer, entity, data); }
  public override CadObjectRecord3 CreateDictionaryWithDefault(BitWriter5 writer, 
    ZenviNor.FileFormats.Cad.CadObjects.Dictionary.CadDictionaryWithDefault entity, DimensionData data)
    { return new ReactorRecord(writer, entity, data); }
  public override DimensionRenderer.OwnerHelper CreateLwObject(DimensionRenderer renderer)
    { return new DimensionRenderer.OwnerHelper(renderer); }
  public override CadObjectRecord3 CreateXRecord(BitWriter5 writer, 
    ZenviNor.FileFormats.Cad.CadObjects.CadXRecord entity, DimensionData data)
    { return new ZeroOffsetInitializer(writer, entity, data); }
  public override CadObjectRecord3 CreateViewportHeader(BitWriter5 writer, 
    ZenviNor.FileFormats.Cad.CadObjects.CadViewport entity, DimensionData data)
    { return new FlagsWriterBase(writer, entity, data); }
  public override CadObjectRecord3 CreateVport(BitWriter5 writer, 
    ZenviNor.FileFormats.Cad.CadTables.CadVportTableObject entity, DimensionData data)
    { return new ViewportTableEntry(writer, entity, data); }
  public override CadObjectRecord3 CreateViewport(BitWriter5 writer, 
    ZenviNor.FileFormats.Cad.CadObjects.CadViewport entity, DimensionData data)
    { return new ViewportRecord3(writer, entity, data); }
  public override CadObjectRecord3 CreateTableStyle(BitWriter5 writer, 
    ZenviNor.FileFormats.Cad.CadObjects.TableStyle.CadTableStyle entity, DimensionData data)
    { return new TableStyleObjectWriter(writer, entity, data); }
  public override CadObjectRecord3 CreateFace3D(BitWriter5 writer, 
    ZenviNor.FileFormats.Cad.CadObjects.Cad3DFace entity, DimensionData data)
    { return new ViewportCornerWriter(writer, entity, data); }
  public override CadObjectRecord3 CreateHatch(BitWriter5 writer, 
    ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatch entity, DimensionData data)
    { return new HatchObjectWriter(writer, entity, data); }
  /// <summary>
  /// Unlike its neighbours, this product also receives the INSERT object type as an explicit
  /// constructor argument.
  /// </summary>
  public override CadObjectRecord3 CreateInsert(BitWriter5 writer, 
    ZenviNor.FileFormats.Cad.CadObjects.CadInsertObject entity, DimensionData data)
    { return new ScaleCommand(writer, entity, data, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.
      AcDbObjectType.INSERT); }
  /// <summary>
  /// The same CadInsertObject type is served by CreateInsert; which of the two runs is decided by
  /// the caller.
  /// </summary>
  public override CadObjectRecord3 CreateInsertEnd(BitWriter5 writer, 
    ZenviNor.FileFormats.Cad.CadObjects.CadInsertObject entity, DimensionData data)
    { return new FinalizingStep(writer, entity, data); }
  public override CadObjectRecord3 CreateSortEntsTable(BitWriter5 writer, SortEntsTableObject2 entity, DimensionData data)
    { return new ZeroOffsetObject(writer, entity, data); }
  public override CadObjectRecord3 CreateLwPolyline(BitWriter5 writer, 
    ZenviNor.FileFormats.Cad.CadObjects.CadLwPolyline entity, DimensionData data)
    { return new CoordinateListWriter(writer, entity, data); }
  public override CadObjectRecord3 CreatePolyline2D(BitWriter5 writer, 
    ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolyline entity, DimensionData data)
    { return new Polyline2DEntity(writer, entity, data); }
  public override CadObjectRecord3 CreatePolyline3D(BitWriter5 writer, 
    ZenviNor
      .FileFormats.Cad
      .CadObjects
      .Polylines
      .CadPolyline3D entity, DimensionData data) { return new Polyline3DEntity(writer, entity, data); }
  public override CadObjectRecord3 CreatePolyFaceMesh(BitWriter5 writer, 
    ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolyFaceMesh entity, DimensionData data)
    { return new PolyFaceMeshWriter(writer, entity, data); }
  public override CadObjectRecord3 CreatePolygonMesh(BitWriter5 writer, 
    ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolygonMesh entity, DimensionData data)
    { return new PolygonMeshReader(writer, entity, data); }
  public override CadObjectRecord3 CreateText(BitWriter5 writer, 
    ZenviNor.FileFormats.Cad.CadObjects.CadText entity, DimensionData data)
    { return new AttributeDefinitionWriter(writer, entity, data); }
  public override CadObjectRecord3 CreateMText(BitWriter5 writer, 
    ZenviNor.FileFormats.Cad.CadObjects.CadMText entity, DimensionData data)
    { return new MTextWriter(writer, entity, data); }
  public override CadObjectRecord3 CreateOle2Frame(BitWriter5 writer, 
    ZenviNor.FileFormats.Cad.CadObjects.CadOle2Frame entity, DimensionData data)
    { return new Ole2FrameWriter2(writer, entity, data); }
  public override CadObjectRecord3 CreatePlotSettings(BitWriter5 writer, 
    ZenviNor.FileFormats.Cad.CadObjects.CadPlotSettings entity, DimensionData data)
    { return new PlotViewNameEntry(writer, entity, data); }
}
/// <summary>
/// Supplies ElementStyle instances through CreateElement and fills them in ReadEntity from the
/// reader returned by state.GetHeader(). ReadEntity accepts only ElementStyle elements.
/// </summary>
internal sealed class CadEntityDataSerializer : CodecBase4 { internal override StyledElement CreateElement()
    { return new ElementStyle(); }
 /// <summary>
 /// Returns true only when every field the flag word announces was read without an exception. It
 /// returns false for a non-ElementStyle element, a missing header or any read failure. A null
 /// state throws instead of returning false.
 /// </summary>
 internal override bool ReadEntity(IRenderState2 state, StyledElement element) {
    if (state == null) { throw new System.Exception(ResourceStrings2.GetString(-923393497)); }
    // A wrong element type is reported as false before the stream is touched, so nothing is
    // consumed in that case.
    ElementStyle style = element as ElementStyle; if (style == null) { return false; }
    if (state.GetHeader() == null) { return false; }
    try {
      // Each string has a variable-length prefix. A prefix byte below 255 is the length itself, so
      // 0x05 reads 5 characters. The value 255 means an Int32 length follows, so 0xFF followed by
      // 300 reads 300 characters.
      byte prefix = state.GetHeader().ReadBytes(1)[0]; int length = prefix;
      if (length == byte.MaxValue) { length = state.GetHeader().ReadInt32(); }
      style.SetPrimaryText(state.GetHeader().ReadString(length));
      prefix = state.GetHeader().ReadBytes(1)[0]; length = prefix;
      if (length == byte.MaxValue) { length = state.GetHeader().ReadInt32(); }
      style.SetSecondaryText(state.GetHeader().ReadString(length));
      // The 16-bit flag word decides which optional fields follow. Bit 15 is a continuation
      // marker: when set, a second UInt16 is read and placed in bits 16 to 31, and bit 15 itself
      // stays set in the stored value.
      style.SetCount(state.GetHeader().ReadUInt16());
      // Shift binds tighter than OR, so only the new word is moved up. Example: the words 0x8001
      // and 0x0003 give 0x00038001. Bit 0 then reads a priority byte, and bits 16 and 17 read one
      // style byte.
      if ((style.GetCount() & (1 << 15)) != 0) { style.SetCount(
        style.GetCount() | state.GetHeader().ReadUInt16() << 16); }
      // Bits 0 to 9 each add one byte, read in ascending bit order. The stream must store present
      // fields in this same order, because an absent field takes no space and later fields shift
      // forward.
      if ((style.GetCount() & 1) != 0) { style.SetPriority(state.GetHeader().ReadBytes(1)[0]); }
      if ((style.GetCount() & (1 << 1)) != 0) { style.SetWeight(state.GetHeader().ReadBytes(1)[0]); }
      if ((style.GetCount() & (1 << 2)) != 0) { style.SetRed(state.GetHeader().ReadBytes(1)[0]); }
      if ((style.GetCount() & (1 << 3)) != 0) { style.SetGreen(state.GetHeader().ReadBytes(1)[0]); }
      if ((style.GetCount() & (1 << 4)) != 0) { style.SetBlue(state.GetHeader().ReadBytes(1)[0]); }
      if ((style.GetCount() & (1 << 5)) != 0) { style.SetAlpha(state.GetHeader().ReadBytes(1)[0]); }
      if ((style.GetCount() & (1 << 6)) != 0) { style.SetLeft(state.GetHeader().ReadBytes(1)[0]); }
      if ((style.GetCount() & (1 << 7)) != 0) { style.SetRight(state.GetHeader().ReadBytes(1)[0]); }
      if ((style.GetCount() & (1 << 8)) != 0) { style.SetTop(state.GetHeader().ReadBytes(1)[0]); }
      if ((style.GetCount() & (1 << 9)) != 0) { style.SetBottom(state.GetHeader().ReadBytes(1)[0]); }
      // Bit 11 is tested before bit 10 on purpose. Width and height, two single-precision floats,
      // precede the label in the stream even though the label has the lower flag bit.
      if ((style.GetCount() & (1 << 11)) != 0) { style.SetWidth(
        state.GetHeader().ReadSingle()); style.SetHeight(
        state.GetHeader().ReadSingle()); }
      // The label length is a single byte with no 255 escape, so it is capped at 255. The label is
      // reset to empty first, so a zero length still leaves a defined empty label rather than a
      // stale one.
      if ((style.GetCount() & (1 << 10)) != 0) { length = state.GetHeader().ReadBytes(1)[0];
        style.SetLabel(string.Empty);
        if (length > 0) { style.SetLabel(state.GetHeader().ReadString(length)); } }
      // Either bit 16 or bit 17, or both, causes exactly one style byte to be read. Those bits can
      // only be set when the continuation word was present. Bits 12 to 14 select no field here.
      if ((style.GetCount() & (3 << 16)) != 0) { style.SetStyle(state.GetHeader().ReadBytes(1)[0]); }
      // A truncated or malformed stream lands in the catch and yields false. The setters already
      // called keep their values, so the element may be left partly filled.
      if ((style.GetCount() & (1 << 18)) != 0) { style.SetFlags(state.GetHeader().ReadBytes(1)[0]); }
    } catch (System.Exception) { return false; } return true;
    } }
