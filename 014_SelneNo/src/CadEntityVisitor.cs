/*
 * Defines the base visitor for CAD entities and objects, in which every Visit, Collect, Read and
 * Process method is virtual and empty, so a subclass overrides only the cases it handles and all
 * others are ignored. Each entity selects its method itself in AcceptPrimary, as CadEntityRecord5
 * and CadFlipGripRecord do with VisitCadEntityRecord and VisitCadFlipGripRecord, so dispatch
 * depends on the entity's override rather than on overload resolution. The visitor keeps no state.
 * AppendHexData is the only method with a body: it joins existing bytes with the bytes of one
 * value, taken either directly from a byte-array value or parsed from a hex string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

#pragma warning disable CS1591

/// <summary>
/// The class is neither sealed nor abstract, so an instance of this base class works as a visitor
/// that does nothing.
/// </summary>
[Label]
internal class CadEntityVisitor
{
    /// <summary>
    /// The class has no fields, so construction sets up nothing and subclasses need no base
    /// initialisation.
    /// </summary>
    public CadEntityVisitor()
    { }

    #region Entity Methods

    /// <summary>
    /// Empty default: an entity that dispatches here is skipped unless a subclass overrides this
    /// method, and the same holds for every method in this region.
    /// </summary>
    public virtual void VisitEntity80(CadBreakData entity)
    {
    }
    public virtual void Process(CadThumbnailSection section)
    {
    }
    public virtual void VisitEntity02(CadArc entity)
    {
    }
    public virtual void VisitEntity03(PersistentSubentityManager entity)
    {
    }
    public virtual void VisitEntity04(CadSortEntitiesTable entity)
    {
    }
    public virtual void VisitEntity05(EvaluationGraphObject entity)
    {
    }
    public virtual void VisitEntity06(AcdsDataRecord entity)
    {
    }
    public virtual void VisitEntity07(AcdsSchemaObject entity)
    {
    }
    public virtual void VisitEntity08(AcdsTypeRecord entity)
    {
    }
    public virtual void VisitEntity01(Solid3DEntity entity)
    {
    }
    public virtual void VisitEntity56(CadMeshEntity entity)
    {
    }
    public virtual void VisitEntity57(PlaneSurfaceEntity entity)
    {
    }
    public virtual void VisitEntity58(CadRegion entity)
    {
    }
    public virtual void VisitEntity59(CadEntityType59 entity)
    {
    }
    public virtual void VisitEntity60(CadEntityType60 entity)
    {
    }
    public virtual void VisitEntity61(OleFrameEntity entity)
    {
    }
    public virtual void VisitEntity62(RevolvedSurfaceEntity entity)
    {
    }
    public virtual void VisitEntity64(CadExtrudedSurface entity)
    {
    }
    public virtual void VisitEntity63(CadLoftedSurface entity)
    {
    }
    public virtual void VisitEntity65(DefaultEntity entity)
    {
    }
    /// <summary>
    /// ReadEntityBody and the two ReadEntities overloads take a document or a property set rather
    /// than an entity, and their defaults do nothing.
    /// </summary>
    public virtual void ReadEntityBody(CadDocumentBase document)
    {
    }
    public virtual void ReadEntities(CadDocumentBase document)
    {
    }
    public virtual void ReadEntities(CadEntityProperties properties, bool flag)
    {
    }
    /// <summary>
    /// VisitEntity09 and VisitEntity76 both take TableRecord, and which one runs is decided by the
    /// caller, so overriding one does not cover calls routed to the other.
    /// </summary>
    public virtual void VisitEntity09(TableRecord entity)
    {
    }
    public virtual void VisitEntity10(CadCircle entity)
    {
    }
    public virtual void VisitEntity11(CadProxyEntity entity)
    {
    }
    public virtual void VisitEntity12(CadVbaProject entity)
    {
    }
    public virtual void VisitEntity13(CadSectionEntity entity)
    {
    }
    public virtual void VisitEntity14(CadSunStudy entity)
    {
    }
    public virtual void VisitEntity15(CadTableContent entity)
    {
    }
    public virtual void VisitEntity16(GeometryList entity)
    {
    }
    public virtual void VisitEntity17(CadEntity2 entity)
    {
    }
    public virtual void VisitEntity18(CadSectionManager entity)
    {
    }
    public virtual void VisitEntity19(SectionSettingsObject entity)
    {
    }
    public virtual void VisitEntity20(AttributeDefinitionEntity entity)
    {
    }
    public virtual void VisitEntity21(BlockStretchActionEntity entity)
    {
    }
    public virtual void VisitEntity22(BlockScaleActionObject entity)
    {
    }
    public virtual void VisitEntity23(BlockFlipState entity)
    {
    }
    public virtual void VisitEntity24(BlockMoveActionEntity entity)
    {
    }
    public virtual void VisitEntity25(BlockRotateActionObject entity)
    {
    }
    public virtual void VisitEntity26(CadAttribEntity entity)
    {
    }
    public virtual void VisitEntity27(CadFieldListEntity entity)
    {
    }
    public virtual void VisitEntity28(CadWipeoutEntity entity)
    {
    }
    public virtual void VisitEntity29(CadSectionEntity2 entity)
    {
    }
    public virtual void VisitEntity30(CadViewport entity)
    {
    }
    public virtual void VisitEntity32(CadProxyObject entity)
    {
    }
    public virtual void VisitEntity33(CadRenderEnvironment entity)
    {
    }
    public virtual void VisitEntity34(CadRenderSettings2 entity)
    {
    }
    public virtual void VisitEntity35(CadRenderSettingsObject entity)
    {
    }
    public virtual void VisitEntity36(CadEntityDefaults2 entity)
    {
    }
    public virtual void VisitEntity37(CadNavisworksModelDef entity)
    {
    }
    public virtual void VisitEntity38(CadRenderEnvironmentObject entity)
    {
    }
    public virtual void VisitEntity39(CadTable entity)
    {
    }
    public virtual void VisitEntity40(CadSpatialFilter entity)
    {
    }
    public virtual void VisitEntity41(LightListEntity entity)
    {
    }
    public virtual void VisitEntity42(CadGroupEntity entity)
    {
    }
    public virtual void VisitEntity43(EldeTixEntity entity)
    {
    }
    public virtual void VisitEntity44(HatchEntity entity)
    {
    }
    public virtual void VisitEntity45(CadEntity3 entity)
    {
    }
    public virtual void VisitEntity46(GeoDataEntity entity)
    {
    }
    public virtual void VisitEntity47(DictionaryObject entity)
    {
    }
    public virtual void VisitEntity48(DataDictionaryObject entity)
    {
    }
    public virtual void VisitEntity49(CadLayerRecord entity)
    {
    }
    public virtual void VisitEntity50(CadIdBufferObject entity)
    {
    }
    public virtual void VisitEntity51(CadEntityType51 entity)
    {
    }
    public virtual void VisitEntity52(CadEntityRecord2 entity)
    {
    }
    public virtual void VisitEntity53(CadPolyline2 entity)
    {
    }
    public virtual void VisitEntity72(DefaultHandler3 entity)
    {
    }
    /// <summary>
    /// The Collect methods follow the same empty-default pattern as the Visit methods around them.
    /// </summary>
    public virtual void CollectDocument(MultiLeaderEntity entity)
    {
    }
    public virtual void CollectTextFrame(CadMultiLeader entity)
    {
    }
    public virtual void CollectText(MTextEntity entity)
    {
    }
    public virtual void CollectLabel(CadTextEntity entity)
    {
    }
    public virtual void VisitEntity66(CadMLine entity)
    {
    }
    public virtual void VisitEntity67(PolylineEntry entity)
    {
    }
    public virtual void VisitEntity31(InsertEntity entity)
    {
    }
    public virtual void VisitEntity68(CadSolid entity)
    {
    }
    public virtual void VisitEntity70(SplineEntity entity)
    {
    }
    public virtual void VisitEntity69(GroupEntity entity)
    {
    }
    public virtual void CollectHyperlink(CadHyperlinkEntity entity)
    {
    }
    public virtual void VisitEntity74(DimensionEntity2 entity)
    {
    }
    /// <summary>
    /// Called by CadEntityRecord5.AcceptPrimary.
    /// </summary>
    public virtual void VisitCadEntityRecord(CadEntityRecord5 entity)
    {
    }
    public virtual void VisitEntity76(TableRecord entity)
    {
    }
    public virtual void VisitEntity77(CadDimensionRecord entity)
    {
    }
    public virtual void VisitEntity78(XRecordEntity entity)
    {
    }
    public virtual void VisitEntity79(CadDimAssociation entity)
    {
    }
    public virtual void VisitEntity81(TextEntity entity)
    {
    }
    public virtual void VisitEntity82(EntityAttributeTable entity)
    {
    }
    public virtual void VisitEntity83(CadBlockVisibility entity)
    {
    }
    public virtual void VisitEntity84(CadBlockBasePoint entity)
    {
    }
    public virtual void VisitEntity85(CadBlockAlignmentObject entity)
    {
    }
    public virtual void VisitEntity87(CadBlockAlignmentGrip entity)
    {
    }
    public virtual void VisitEntity86(CadInsertEntity entity)
    {
    }
    public virtual void VisitEntity88(BlockPointParameter entity)
    {
    }
    public virtual void VisitEntity89(MLeaderContextDataObject entity)
    {
    }
    public virtual void VisitEntity90(BlockParameterObject entity)
    {
    }
    public virtual void VisitEntity91(BlockFlipParameters entity)
    {
    }
    public virtual void VisitEntity92(CadBlockVisibilityGripObject entity)
    {
    }
    public virtual void VisitEntity93(BlockRotationGrip entity)
    {
    }
    public virtual void VisitEntity94(BlockGripLocationEntity entity)
    {
    }
    public virtual void VisitEntity95(ArrowElement entity)
    {
    }
    public virtual void VisitEntity96(BlockLinearGrip entity)
    {
    }
    public virtual void VisitEntity97(CadHistoryClassObject entity)
    {
    }
    public virtual void VisitEntity98(VisitableEntryList entity)
    {
    }
    public virtual void VisitEntity99(PyramidClassObject entity)
    {
    }
    /// <summary>
    /// Called by CadFlipGripRecord.AcceptPrimary.
    /// </summary>
    public virtual void VisitCadFlipGripRecord(CadFlipGripRecord entity)
    {
    }
    public virtual void VisitEntity101(AssocNetworkEntity entity)
    {
    }
    public virtual void VisitEntity102(CadMaterialObject entity)
    {
    }
    public virtual void VisitEntity103(CadMlineStyle entity)
    {
    }
    public virtual void VisitEntity104(CadPlaceholderObject entity)
    {
    }
    public virtual void VisitEntity105(CadHandler entity)
    {
    }
    public virtual void VisitEntity106(CadSectionViewStyle entity)
    {
    }
    public virtual void VisitEntity107(CadTableStyle entity)
    {
    }
    public virtual void VisitEntity108(CadVisualStyle entity)
    {
    }
    public virtual void VisitEntity110(CadEntityRecord entity)
    {
    }
    public virtual void VisitEntity109(CadCellStyleMap entity)
    {
    }
    public virtual void VisitEntity114(CadTableFormat entity)
    {
    }
    public virtual void VisitEntity112(CadSymbolEntry entity)
    {
    }
    public virtual void VisitEntity113(CadMarginEntity entity)
    {
    }
    public virtual void VisitEntity111(CellMarginObject entity)
    {
    }
    public virtual void VisitGridFormatObject(GridFormatObject entity)
    {
    }
    /// <summary>
    /// Takes type information instead of an entity, and the default ignores it.
    /// </summary>
    public virtual void ReadEntityData(CadObjectTypeInfo info)
    {
    }
    #endregion

    /// <summary>
    /// Joins data with the bytes carried by value. Example: data {0x01} and a byte-array value
    /// {0x02, 0x03} give {0x01, 0x02, 0x03}.
    /// </summary>
    public byte[] AppendHexData(byte[] data, CadEntityValue value)
    {
        // A byte-array value has its own bytes appended to the incoming data without hex decoding.
        var byteValue = (object)value as ByteArrayTagValue;
        if (byteValue != null)
        {
            var bytes = byteValue.GetData();
            // With no prior data the value's bytes are returned as GetData gives them, without
            // allocating a combined array.
            if (data == null || data.Length == 0)
            {
                return bytes;
            }
            // The prior bytes go first, followed by the value's bytes at offset data.Length.
            var combined = new byte[data.Length + bytes.Length];
            data.CopyTo(combined, 0);
            bytes.CopyTo(combined, data.Length);
            return combined;
        }
        // Otherwise the value's raw text is read as hexadecimal, two characters per byte.
        string hex = value.GetRawValue();
        // A null or empty hex string returns null rather than data, so any prior bytes passed in
        // are not in the result.
        if (string.IsNullOrEmpty(hex))
        {
            return null;
        }
        // Unlike the byte-array branch, this reads data.Length, so data must be non-null here.
        // Odd-length input loses its last character: "ABC" has Length/2 = 1, so only "AB" is
        // parsed.
        var result = new byte[data.Length + hex.Length / 2];
        data.CopyTo(result, 0);
        // index walks the output from the end of the copied data while position walks the hex
        // string two characters at a time. Example: data of length 2 and "0A1B" give a result of
        // length 4, where index 2 parses "0A" to 10 and index 3 parses "1B" to 27.
        for (int index = data.Length, position = 0; index < result.Length; index++, position += 2)
        {
            // NumberStyles.HexNumber accepts either letter case, and a non-hex pair makes
            // byte.Parse throw FormatException.
            result[index] = byte.Parse(hex.Substring(position, 2), NumberStyles.HexNumber);
        }
        return result;
    }
}
