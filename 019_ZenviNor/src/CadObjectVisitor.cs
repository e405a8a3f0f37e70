/*
 * Holds four separate helpers for the CAD file-format layer: a visitor whose overrides have empty
 * bodies, a serializer that wraps base steps with extra calls, a filter rule that records whether
 * any handle entry has code 3, and a DWG reader for CadVloVlObject records. Only the reader has a
 * real flow. Its constructor binds it to one CadVloVlObject, and ReadBody cuts a body buffer from
 * the stream, fills the handle, extended data, reactor count and storage flag, then calls ReadTail
 * to collect object references and keep the handle-section buffer. ReadCommonData then adds that
 * same object to the document's object table.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AcadTable;
using ZenviNor.FileFormats.Cad.CadObjects.Assoc;
using ZenviNor.FileFormats.Cad.CadObjects.AttEntities;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;
using ZenviNor.FileFormats.Cad.CadObjects.DataTable;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using ZenviNor.FileFormats.Cad.CadObjects.DimAssoc;
using ZenviNor.FileFormats.Cad.CadObjects.Field;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;
using ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;
using ZenviNor.FileFormats.Cad.CadObjects.PersSubentManager;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadObjects.Section;
using ZenviNor.FileFormats.Cad.CadObjects.SunStudy;
using ZenviNor.FileFormats.Cad.CadObjects.TableStyle;
using ZenviNor.FileFormats.Cad.CadObjects.Wipeout;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Each Visit override here has an empty body and makes no base call, so dispatching any of these
/// types to this visitor has no effect.
/// </summary>
internal class CadObjectVisitor : CadObjectVisitor2
{
    /// <summary>
    /// Together with EntityName, this is the context that ApplyAttribute passes to SetAttribute, so
    /// both must be set before ApplyAttribute is called.
    /// </summary>
    protected ZenviNor.FileFormats.Cad.CadCodeValue EntityCodeValue;
    protected string EntityName;
    protected ICadFileFormatInfo OwnerLink;

    /// <summary>
    /// Forwards the attribute to the object together with the visitor's current EntityName and
    /// EntityCodeValue, so the same attribute can be stored differently depending on which entity
    /// is being processed.
    /// </summary>
    protected void ApplyAttribute(ZenviNor.FileFormats.Cad.CadObjects.CadObjectBase obj, ZenviNor.FileFormats.Cad.CadEntityAttribute attribute)
    {
        obj.SetAttribute(this.EntityName, attribute, EntityCodeValue);
    }
    protected void ProcessBaseObject(ZenviNor.FileFormats.Cad.CadObjects.CadObjectBase obj)
    {

    }
    public override void Visit(CadArc item)
    {
    }
    public override void Visit(CadAcDbPersSubentManager item)
    {
    }
    public override void Visit(SortEntsTableObject2 item)
    {
    }
    public override void Visit(CadAcadEvaluationGraph item)
    {
    }
    public override void Visit(Cad3DSolid item)
    {
    }
    public override void Visit(CadMesh item)
    {
    }
    public override void Visit(CadPlaneSurface item)
    {
    }
    public override void Visit(CadRegion item)
    {
    }
    public override void VisitBody(CadBody item)
    {
    }
    public override void Visit(CadOle2Frame item)
    {
    }
    public override void Visit(CadOleFrame item)
    {
    }
    public override void Visit(CadRevolvedSurface item)
    {
    }
    public override void Visit(CadExtrudedSurface item)
    {
    }
    public override void Visit(CadLoftedSurface item)
    {
    }
    public override void Visit(CadSweptSurface item)
    {
    }
    /// <summary>
    /// Visit2 and Visit are separate overloads for the same CadObjectBase type, and both are
    /// overridden to do nothing.
    /// </summary>
    public override void Visit2(CadObjectBase item)
    {
    }
    public override void Visit(CadObjectBase item)
    {
    }
    /// <summary>
    /// The bool overload for block entities is overridden here as well, so calls with either flag
    /// value have no effect.
    /// </summary>
    public override void Visit(CadBlockEntity item, bool flag)
    {
    }
    public override void Visit2(CadBlockTableObject item)
    {
    }
    public override void Visit(CadCircle item)
    {
    }
    public override void Visit(CadAcadProxyEntity item)
    {
    }
    public override void Visit(CadVbaProject item)
    {
    }
    public override void VisitCoordinationModel(CadCoordinationModel item)
    {
    }
    public override void VisitSunStudy(CadSunStudy item)
    {
    }
    public override void Visit(CadTableContent item)
    {
    }
    public override void Visit(CadTableGeometry item)
    {
    }
    public override void Visit(CadUnderlay item)
    {
    }
    public override void VisitSectionManager(CadSectionManager item)
    {
    }
    public override void VisitSectionSettings(CadSectionSettings item)
    {
    }
    public override void Visit(CadAttDef item)
    {
    }
    public override void VisitBlockStretchAction(CadBlockStretchAction item)
    {
    }
    public override void VisitBlockScaleAction(CadBlockScaleAction item)
    {
    }
    public override void VisitBlockFlipAction(CadBlockFlipAction item)
    {
    }
    public override void VisitBlockMoveAction(CadBlockMoveAction item)
    {
    }
    public override void VisitBlockRotateAction(CadBlockRotateAction item)
    {
    }
    public override void Visit(CadAttrib item)
    {
    }
    public override void Visit(CadFieldList item)
    {
    }
    public override void Visit(CadWipeoutBase item)
    {
    }
    public override void VisitSection(CadSection item)
    {
    }
    public override void Visit(CadViewport item)
    {
    }
    public override void Visit(CadProxyObject item)
    {
    }
    public override void VisitCadAcDbPlotSettings(RenderEnvironment item)
    {
    }
    public override void VisitCadAcDbSortEntsTable(RenderGlobalObject item)
    {
    }
    public override void Visit(RapidRtRenderSettings item)
    {
    }
    public override void VisitCadSpatialIndexRecord(MentalRayRenderSettings item)
    {
    }
    public override void VisitCadAcDbGeoPositionMarker(CadNavisworksModelDef item)
    {
    }
    public override void VisitCadAcDbMaterialRecord(RapidRenderEnvironment item)
    {
    }
    public override void VisitDataTable(CadDataTable item)
    {
    }
    public override void Visit(CadSpatialFilter item)
    {
    }
    public override void Visit(CadSpatialIndex item)
    {
    }
    public override void VisitLightList(CadLightList item)
    {
    }
    public override void VisitLayerFilter(CadLayerFilter item)
    {
    }
    public override void Visit(CadRasterImage item)
    {
    }
    public override void Visit(CadHatch item)
    {
    }
    public override void Visit(CadField item)
    {
    }
    public override void VisitGeoData(CadGeoData item)
    {
    }
    public override void Visit(CadDictionary item)
    {
    }
    public override void VisitCadAcDbVisualStyleRecord(AcmDataDictionary item)
    {
    }
    public override void VisitCadAcDbTextStyleRecord(CadLayerIndex item)
    {
    }
    public override void VisitCadAcDbLayerStateRecord(IdBufferObject item)
    {
    }
    public override void Visit(CadHelix item)
    {
    }
    public override void Visit(CadDimensionStyleTable item)
    {
    }
    public override void Visit(CadLineTypeTableObject item)
    {
    }
    public override void Visit(CadLwPolyline item)
    {
    }
    public override void Visit(CadLeader item)
    {
    }
    public override void Visit(CadMLeader item)
    {
    }
    public override void Visit(CadMLeaderContextData item)
    {
    }
    public override void Visit(CadMText item)
    {
    }
    public override void Visit(CadMultiLine item)
    {
    }
    public override void Visit(CadPolylineBase item)
    {
    }
    public override void Visit(CadInsertObject item)
    {
    }
    public override void Visit(CadSolid item)
    {
    }
    public override void Visit(CadSpline item)
    {
    }
    public override void Visit(CadGroup item)
    {
    }
    public override void Visit(CadTableEntity item)
    {
    }
    public override void Visit(CadVportTableObject item)
    {
    }
    public override void Visit(CadViewTableObject item)
    {
    }
    public override void Visit(CadBlockTableObject item)
    {
    }
    public override void Visit(CadUcsTableObject item)
    {
    }
    public override void Visit(CadXRecord item)
    {
    }
    public override void Visit(CadDimAssoc item)
    {
    }
    public override void VisitBreakData(CadBreakData item)
    {
    }
    public override void Visit(CadDictionaryWithDefault item)
    {
    }
    public override void Visit(DetailViewStyle item)
    {
    }
    public override void VisitBlockVisibilityParameter(CadBlockVisibilityParameter item)
    {
    }
    public override void VisitBlockBasePointParameter(CadBlockBasePointParameter item)
    {
    }
    public override void VisitBlockAligmentParameter(CadBlockAligmentParameter item)
    {
    }
    public override void VisitBlockRotationParameter(CadBlockRotationParameter item)
    {
    }
    public override void VisitBlockAligmentGrip(CadBlockAligmentGrip item)
    {
    }
    public override void VisitBlockPointParameter(CadBlockPointParameter item)
    {
    }
    public override void Visit(CadAcDbMLeaderObjectContextData item)
    {
    }
    public override void VisitBlockLinearParameter(CadBlockLinearParameter item)
    {
    }
    public override void VisitBlockFlipParameter(CadBlockFlipParameter item)
    {
    }
    public override void VisitBlockVisibilityGrip(CadBlockVisibilityGrip item)
    {
    }
    public override void VisitBlockRotationGrip(CadBlockRotationGrip item)
    {
    }
    public override void VisitBlockGripLocationComponent(CadBlockGripLocationComponent item)
    {
    }
    public override void VisitBlockXYGrip(CadBlockXYGrip item)
    {
    }
    public override void VisitBlockLinearGrip(CadBlockLinearGrip item)
    {
    }
    public override void Visit(CadAcshHistoryClass item)
    {
    }
    public override void Visit(CadSkyLightBackGround item)
    {
    }
    public override void Visit(CadAcshPyramidClass item)
    {
    }
    public override void VisitBlockFlipGrip(CadBlockFlipGrip item)
    {
    }
    public override void Visit(CadAcDbAssocNetwork item)
    {
    }
    public override void Visit(CadMaterial item)
    {
    }
    public override void Visit(CadMLineStyleObject item)
    {
    }
    public override void Visit(CadPlaceholderObject item)
    {
    }
    public override void Visit(CadScale item)
    {
    }
    public override void Visit(CadSectionViewStyle item)
    {
    }
    public override void Visit(CadTableStyle item)
    {
    }
    public override void Visit(CadVisualStyle item)
    {
    }
    public override void VisitCellStyle(CadCellStyle item)
    {
    }
    public override void VisitCellStyleMap(CadCellStyleMap item)
    {
    }
    public override void VisitTableFormat(CadTableFormat item)
    {
    }
    public override void VisitContentFormat(CadContentFormat item)
    {
    }
    public override void VisitMargin(CadMargin item)
    {
    }
    public override void VisitCellMargin(CadCellMargin item)
    {
    }
    public override void VisitGridFormat(CadGridFormat item)
    {
    }
    public override void Visit(CadAcidBlockReferenceEntity item)
    {
    }
    public override void Visit(CadAcDbAssocVariable item)
    {
    }
}

/// <summary>
/// Each override adds work around the base behaviour, and the order of the calls inside each one is
/// significant.
/// </summary>
internal sealed class DocumentLoader3 : FieldDataSerializer
{
    /// <summary>
    /// The data list is initialized before the base close runs and the context state is synced
    /// after it, so the sync sees the state left by base.Close.
    /// </summary>
    public override void Close()
    {
{ InitializeDataList(); base.Close();  SyncContextState(); }
    }
    /// <summary>
    /// Only AddStringValue handles the text; base.WriteString is not called, so base string
    /// handling does not run for this serializer.
    /// </summary>
    public override void WriteString(string text)
    {
{ AddStringValue(text); }
    }
    /// <summary>
    /// OnUpdate runs before base initialization, so anything it sets is already in place when
    /// base.OnInitialize executes.
    /// </summary>
    protected override void OnInitialize()
    {
{ OnUpdate(); base.OnInitialize(); }
    }
}

/// <summary>
/// The single override turns the handle entries into one boolean flag.
/// </summary>
internal class FilterValidator: FilterRuleBase
{
   protected override void ValidateItems()
  {
   // List.Find returns null when no entry matches, so the flag is true exactly when no entry has
   // code 3. For example, codes {5, 3} give false, and {5, 7} or an empty list give true.
   bool isUsedWithoutType = this.GetHandleEntries().Find(joint => joint.GetCode() == 3) == null;
   {
    // The flag is written whatever the entries contain, so one value is always emitted for each
    // validation.
    WriteFlag(isUsedWithoutType);
   }
  }
}

/// <summary>
/// Reads one CadVloVlObject record: the body bits are kept as a raw buffer instead of being parsed,
/// and the trailing references are collected into a list.
/// </summary>
internal class CadObjectRecord2: DwgObjectReader
{
    /// <summary>
    /// Every read step writes into this same object, and ReadCommonData registers it in the
    /// document.
    /// </summary>
    private readonly ZenviNor.FileFormats.Cad.CadObjects.CadVloVlObject vloObject;
    /// <summary>
    /// Filled by ReadTail with one entry per object reference read from the tail of the stream.
    /// </summary>
    private System.Collections.Generic.List<HandleEntry> items;
    public CadObjectRecord2(ZenviNor.FileFormats.Cad.CadObjects.CadVloVlObject vloObject, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType, DimensionData data)
         : base(vloObject, objectType, data)
    {
        this.vloObject = vloObject;
        // The list is created here so that ReadTail can add to it without a null check.
        this.SetItems(new System.Collections.Generic.List<HandleEntry>());
    }

    protected System.Collections.Generic.List<HandleEntry> GetItems()
    {
        return this.items;
    }

    protected void SetItems(System.Collections.Generic.List<HandleEntry> value)
    {
        this.items = value;
    }
    /// <summary>
    /// The steps run in stream order: body slice, handle, extended data, reactors, storage flag,
    /// then the tail. Reordering them would shift the read position for every later field.
    /// </summary>
    public override void ReadBody()
    {
{long initial = this.GetStream().GetBitLength() - this.GetOwnerHandle() - 16;
// Substituting initial cancels the 16-bit terms and the bit length, so size equals
// GetOwnerHandle() minus the current position. For example, with bit length 1000, owner handle 800
// and position 200: initial = 1000 - 800 - 16 = 184, and size = 1000 - 200 - 184 - 16 = 600 = 800
// - 200.
long size = this.GetStream().GetBitLength() - this.GetPosition() - initial - 16;

// The body is stored as an uninterpreted bit slice that starts at the current position and ends
// where the GetOwnerHandle() value begins.
this.vloObject.SetBodyData(new BitBuffer(this.GetStream(), this.GetPosition(), size));
  // The handle is stored as text using the "X" format, which for an integer gives uppercase
  // hexadecimal with no prefix, for example 255 becomes "FF".
  this.vloObject.ObjectHandle = this.GetHandle2().ToString("X");
 this.ReadExtendedData(this.vloObject.XdataContainer);
 // The reactor count is read between BeginReactors and EndReactors so the help reader can track
 // that section. Only the count is stored here.
 this.GetHelpReader().BeginReactors();
  this.vloObject.Numreactors = this.ReadInt();
 this.GetHelpReader().EndReactors();
 // The storage flag is read after the reactors, because it follows them in the stream.
 this.vloObject.StorageFlag = this.GetHelpReader().ReadStorageFlag();
 // ReadTail has to run last, because it consumes the rest of the stream and records the handle
 // section up to the final position.
 this.ReadTail(); }
    }
    /// <summary>
    /// Records of this type bring no extra entity data, so nothing is read here.
    /// </summary>
    public override void ReadExtraData(EntityCollection entities)
    {
    }
    /// <summary>
    /// Adds the object read by this reader to the document's object table, so ReadBody should
    /// already have run for the stored fields to be filled.
    /// </summary>
    public override void ReadCommonData(CadDocument2 document)
    {
{CadDocument2 definitionEntry = document;
        definitionEntry.GetObjectTable().Add(this.vloObject); }
    }

    /// <summary>
    /// The references occupy the stream from the current position up to the last 24 bits, which are
    /// never read as references.
    /// </summary>
    protected override void ReadTail()
    {
{
            // The loop stops once fewer than 24 bits remain, so with bit length 1000 no reference
            // starts at or after bit 976. After the loop, the handle buffer covers the span from
            // GetOwnerHandle() to the final position, for example 800 up to 976 or beyond.
            while (this.GetPosition() < this.GetStream().GetBitLength() - 24)
            {       this.GetItems().Add(this.ReadObjectRef());
 }   this.vloObject.SetHandleData(new BitBuffer(this.GetStream(), this.GetOwnerHandle(), this.GetPosition() - this.GetOwnerHandle())); }
    }
}
