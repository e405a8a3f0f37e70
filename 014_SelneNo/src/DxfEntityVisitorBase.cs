/*
 * Provides a CadEntityVisitor in which every visit, read and collect callback does nothing, plus
 * one helper that passes a value to a document object. ApplyEntityAttribute reads the protected
 * entryKey and entityValue. It uses the key to find a per-entry attribute map in the document's
 * EntityTable, looks up the requested attribute there, and passes entityValue to twa on the object
 * it finds. Both fields must hold the intended key and value before the helper is called, because
 * nothing in this class sets them.
 */
using System.Collections.Generic;

/// <summary>
/// The class is not sealed, so it works as a base. A subclass inherits the no-op handling for every
/// callback, overrides only the ones it needs, and fills the protected fields that the helper
/// reads.
/// </summary>
[Label]
internal class DxfEntityVisitorBase : CadEntityVisitor
{
    /// <summary>
    /// The value handed to twa by ApplyEntityAttribute. No member of this class assigns it, so a
    /// subclass must set it before each call.
    /// </summary>
    protected CadEntityValue entityValue;

    /// <summary>
    /// The key into document.EntityTable that chooses which attribute map ApplyEntityAttribute
    /// searches. Like entityValue, it is read here but never assigned in this class.
    /// </summary>
    protected string entryKey;

    /// <summary>
    /// Kept for subclasses; no member of this class reads or writes it.
    /// </summary>
    protected IPageContainer currentContext;

    /// <summary>
    /// Leaves all three fields at the default of their types until a subclass assigns them.
    /// </summary>
    public DxfEntityVisitorBase()
    {
    }

    /// <summary>
    /// Finds the target in two dictionary steps: EntityTable maps entryKey to a per-entry map, and
    /// that map maps the attribute to a CadObjectBase. For example, if the map for entryKey holds
    /// attributes A and B, asking for A calls twa on A's object with entityValue, while asking for
    /// C does nothing.
    /// </summary>
    protected void ApplyEntityAttribute(CadDocumentBase document, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute attribute)
    {
        CadObjectBase entry = null;
        Dictionary<SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute, CadObjectBase> attributes = null;
        // The && stops at the first failed lookup, so a missing key never reaches the second
        // TryGetValue with a null map. Either miss simply returns, with no error and no call to
        // twa.
        if (document.EntityTable.TryGetValue(this.entryKey, out attributes) && attributes.TryGetValue(attribute, out entry))
        {
            entry.twa(this.entityValue);
        }
    }

    /// <summary>
    /// Protected, non-virtual and empty, so a call from a subclass has no effect and cannot be
    /// redirected by overriding; a subclass could only hide it with new.
    /// </summary>
    protected void ProcessEntity(CadDocumentBase document)
    {
    }

    /// <summary>
    /// Every override from here to the end has an empty body. With this visitor, visiting any
    /// entity kind, and every read and collect callback, returns at once without reading or
    /// changing its argument.
    /// </summary>
    public override void VisitEntity02(CadArc entity)
    {
    }

    public override void VisitEntity03(PersistentSubentityManager entity)
    {
    }

    public override void VisitEntity04(CadSortEntitiesTable entity)
    {
    }

    public override void VisitEntity05(EvaluationGraphObject entity)
    {
    }

    public override void VisitEntity01(Solid3DEntity entity)
    {
    }

    public override void VisitEntity56(CadMeshEntity entity)
    {
    }

    public override void VisitEntity57(PlaneSurfaceEntity entity)
    {
    }

    public override void VisitEntity58(CadRegion entity)
    {
    }

    public override void VisitEntity59(jbt entity)
    {
    }

    public override void VisitEntity60(czy entity)
    {
    }

    public override void VisitEntity61(OleFrameEntity entity)
    {
    }

    public override void VisitEntity62(RevolvedSurfaceEntity entity)
    {
    }

    public override void VisitEntity64(CadExtrudedSurface entity)
    {
    }

    public override void VisitEntity63(CadLoftedSurface entity)
    {
    }

    public override void VisitEntity65(DefaultEntity entity)
    {
    }

    /// <summary>
    /// ReadEntityBody and the first ReadEntities both take a CadDocumentBase under the parameter
    /// name entity. Both are no-ops here, so a subclass that needs document-level work overrides
    /// them.
    /// </summary>
    public override void ReadEntityBody(CadDocumentBase entity)
    {
    }

    public override void ReadEntities(CadDocumentBase entity)
    {
    }

    /// <summary>
    /// This ReadEntities overload ignores both the properties object and the bool flag.
    /// </summary>
    public override void ReadEntities(CadEntityProperties entity, bool option)
    {
    }

    public override void VisitEntity09(TableRecord entity)
    {
    }

    public override void VisitEntity10(CadCircle entity)
    {
    }

    public override void VisitEntity11(CadProxyEntity entity)
    {
    }

    public override void VisitEntity12(CadVbaProject entity)
    {
    }

    public override void VisitEntity13(CadSectionEntity entity)
    {
    }

    public override void VisitEntity14(CadSunStudy entity)
    {
    }

    public override void VisitEntity15(CadTableContent entity)
    {
    }

    public override void VisitEntity16(GeometryList entity)
    {
    }

    public override void VisitEntity17(CadEntity2 entity)
    {
    }

    public override void VisitEntity18(CadSectionManager entity)
    {
    }

    public override void VisitEntity19(SectionSettingsObject entity)
    {
    }

    public override void VisitEntity20(AttributeDefinitionEntity entity)
    {
    }

    public override void VisitEntity21(BlockStretchActionEntity entity)
    {
    }

    public override void VisitEntity22(BlockScaleActionObject entity)
    {
    }

    public override void VisitEntity23(BlockFlipState entity)
    {
    }

    public override void VisitEntity24(BlockMoveActionEntity entity)
    {
    }

    public override void VisitEntity25(BlockRotateActionObject entity)
    {
    }

    public override void VisitEntity26(CadAttribEntity entity)
    {
    }

    public override void VisitEntity27(CadFieldListEntity entity)
    {
    }

    public override void VisitEntity28(CadWipeoutEntity entity)
    {
    }

    public override void VisitEntity29(CadSectionEntity2 entity)
    {
    }

    public override void VisitEntity30(CadViewport entity)
    {
    }

    public override void VisitEntity32(CadProxyObject entity)
    {
    }

    public override void VisitEntity33(CadRenderEnvironment entity)
    {
    }

    public override void VisitEntity34(CadRenderSettings2 entity)
    {
    }

    public override void VisitEntity35(CadRenderSettingsObject entity)
    {
    }

    public override void VisitEntity36(CadEntityDefaults2 entity)
    {
    }

    public override void VisitEntity37(CadNavisworksModelDef entity)
    {
    }

    public override void VisitEntity38(CadRenderEnvironmentObject entity)
    {
    }

    public override void VisitEntity39(CadTable entity)
    {
    }

    public override void VisitEntity40(CadSpatialFilter entity)
    {
    }

    public override void VisitEntity41(LightListEntity entity)
    {
    }

    public override void VisitEntity42(CadGroupEntity entity)
    {
    }

    public override void VisitEntity43(EldeTixEntity entity)
    {
    }

    public override void VisitEntity44(HatchEntity entity)
    {
    }

    public override void VisitEntity45(CadEntity3 entity)
    {
    }

    public override void VisitEntity46(GeoDataEntity entity)
    {
    }

    public override void VisitEntity47(DictionaryObject entity)
    {
    }

    public override void VisitEntity48(DataDictionaryObject entity)
    {
    }

    public override void VisitEntity49(CadLayerRecord entity)
    {
    }

    public override void VisitEntity50(CadIdBufferObject entity)
    {
    }

    public override void VisitEntity51(kpl entity)
    {
    }

    public override void VisitEntity52(CadEntityRecord2 entity)
    {
    }

    public override void VisitEntity53(CadPolyline2 entity)
    {
    }

    public override void VisitEntity72(DefaultHandler3 entity)
    {
    }

    /// <summary>
    /// The Collect overrides for multileaders, multileader text frames, MText and hyperlinks are
    /// empty like the visits, so they gather nothing.
    /// </summary>
    public override void CollectDocument(MultiLeaderEntity entity)
    {
    }

    public override void CollectTextFrame(CadMultiLeader entity)
    {
    }

    public override void CollectText(MTextEntity entity)
    {
    }

    public override void VisitEntity66(CadMLine entity)
    {
    }

    public override void VisitEntity67(PolylineEntry entity)
    {
    }

    public override void VisitEntity31(InsertEntity entity)
    {
    }

    public override void VisitEntity68(CadSolid entity)
    {
    }

    public override void VisitEntity70(SplineEntity entity)
    {
    }

    public override void VisitEntity69(GroupEntity entity)
    {
    }

    public override void CollectHyperlink(cvq entity)
    {
    }

    public override void VisitEntity74(DimensionEntity2 entity)
    {
    }

    public override void VisitCadEntityRecord(CadEntityRecord5 entity)
    {
    }

    /// <summary>
    /// VisitEntity76 takes the same TableRecord type as VisitEntity09. They are separately named
    /// methods, so a subclass must override whichever one its caller invokes.
    /// </summary>
    public override void VisitEntity76(TableRecord entity)
    {
    }

    public override void VisitEntity77(CadDimensionRecord entity)
    {
    }

    public override void VisitEntity78(XRecordEntity entity)
    {
    }

    public override void VisitEntity79(CadDimAssociation entity)
    {
    }

    public override void VisitEntity80(CadBreakData entity)
    {
    }

    public override void VisitEntity81(TextEntity entity)
    {
    }

    public override void VisitEntity82(EntityAttributeTable entity)
    {
    }

    public override void VisitEntity83(CadBlockVisibility entity)
    {
    }

    public override void VisitEntity84(CadBlockBasePoint entity)
    {
    }

    public override void VisitEntity85(CadBlockAlignmentObject entity)
    {
    }

    public override void VisitEntity86(CadInsertEntity entity)
    {
    }

    public override void VisitEntity87(CadBlockAlignmentGrip entity)
    {
    }

    public override void VisitEntity88(BlockPointParameter entity)
    {
    }

    public override void VisitEntity89(MLeaderContextDataObject entity)
    {
    }

    public override void VisitEntity90(BlockParameterObject entity)
    {
    }

    public override void VisitEntity91(BlockFlipParameters entity)
    {
    }

    public override void VisitEntity92(CadBlockVisibilityGripObject entity)
    {
    }

    public override void VisitEntity93(BlockRotationGrip entity)
    {
    }

    public override void VisitEntity94(BlockGripLocationEntity entity)
    {
    }

    public override void VisitEntity95(ArrowElement entity)
    {
    }

    public override void VisitEntity96(BlockLinearGrip entity)
    {
    }

    public override void VisitEntity97(CadHistoryClassObject entity)
    {
    }

    public override void VisitEntity98(VisitableEntryList entity)
    {
    }

    public override void VisitEntity99(PyramidClassObject entity)
    {
    }

    public override void VisitCadFlipGripRecord(CadFlipGripRecord entity)
    {
    }

    public override void VisitEntity101(AssocNetworkEntity entity)
    {
    }

    public override void VisitEntity102(CadMaterialObject entity)
    {
    }

    public override void VisitEntity103(CadMlineStyle entity)
    {
    }

    public override void VisitEntity104(CadPlaceholderObject entity)
    {
    }

    public override void VisitEntity105(CadHandler entity)
    {
    }

    public override void VisitEntity106(CadSectionViewStyle entity)
    {
    }

    public override void VisitEntity107(CadTableStyle entity)
    {
    }

    public override void VisitEntity108(CadVisualStyle entity)
    {
    }

    public override void VisitEntity110(CadEntityRecord entity)
    {
    }

    public override void VisitEntity109(CadCellStyleMap entity)
    {
    }

    public override void VisitEntity114(CadTableFormat entity)
    {
    }

    public override void VisitEntity112(CadSymbolEntry entity)
    {
    }

    public override void VisitEntity113(CadMarginEntity entity)
    {
    }

    public override void VisitEntity111(CellMarginObject entity)
    {
    }

    /// <summary>
    /// bmin, the last override, is a no-op for GridFormatObject like the rest.
    /// </summary>
    public override void bmin(GridFormatObject entity)
    {
    }
}
