/*
 * Reads the group-coded tags of one entity or object from the context into a CadDocumentBase,
 * looping until it meets a group whose code equals the end attribute given to the constructor. The
 * current group, the context and the subclass key live in fields of the visitor base and are
 * shared by every loop. Each loop begins by reading a fresh group and leaves that field on the
 * group that stopped it. Inside a loop, subclass markers, application groups and extended data are
 * handled directly, and every other group goes to a new DxfEntityParser through the document's
 * AcceptPrimary, resuming from the parser's pending tag. The visit overrides only choose which
 * loop runs for each visited type.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using System.Collections.Generic;
using System.Text;

[LabelAttribute]
internal sealed class CadEntityReader2 : DxfEntityVisitorBase
{
    /// <summary>
    /// Group code that ends every loop; it is compared as an int against each group's GetCode, so
    /// reading stops on the first group carrying that code and leaves it as the current group.
    /// </summary>
    private CadEntityAttribute endAttribute;

    /// <summary>
    /// Stores the context, the starting subclass key and the end attribute; nothing is read until a
    /// visit or ReadEntities runs.
    /// </summary>
    public CadEntityReader2(IPageContainer context, string key, CadEntityAttribute endAttribute)
    {
        base.currentContext = context;
        base.entryKey = key;
        this.endAttribute = endAttribute;
    }

    /// <summary>
    /// After a loop ends this is the group it stopped on: normally the end group, or in
    /// ReadEntityBody the subclass marker that caused an early return.
    /// </summary>
    public CadEntityValue CurrentGroup()
    {
        return base.currentGroup;
    }

    /// <summary>
    /// Each overload only picks the loop, and the loops see the object as a CadDocumentBase, so the
    /// only type test in this class is the CadEntity5 check in ReadEntityBody; everything else goes
    /// through the document's AcceptPrimary.
    /// </summary>
    public override void VisitEntity01(Solid3DEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity02(CadArc entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity03(PersistentSubentityManager entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity04(CadSortEntitiesTable entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity05(EvaluationGraphObject entity)
    {
        this.ReadEntityBody(entity);
    }

    /// <summary>
    /// The Acds record, schema and type visits use the simpler loop, which records every group in
    /// its own object collection and has no marker, application-group or extended-data handling.
    /// </summary>
    public override void VisitEntity06(AcdsDataRecord entity)
    {
        this.ReadEntityGroupSimple(entity);
    }

    public override void VisitEntity07(AcdsSchemaObject entity)
    {
        this.ReadEntityGroupSimple(entity);
    }

    public override void VisitEntity08(AcdsTypeRecord entity)
    {
        this.ReadEntityGroupSimple(entity);
    }

    /// <summary>
    /// Hands a 102 group to the viewport's ReadApplicationData, which returns the group it stopped
    /// on. When that group's code is 0x66 (102) it is kept in the attachments and the next group is
    /// read; if that one's code is not 0 it is attached too and one more group is read. Example: a
    /// 102 group, then a code 5 group, then a code 0 group leaves the 102 and code 5 groups
    /// attached and the code 0 group current.
    /// </summary>
    private void ReadApplicationGroup(CadDocumentBase document)
    {
        base.currentGroup = document.GetViewport().ReadApplicationData(base.currentContext, base.currentGroup, base.entryKey);
        if (base.currentGroup.GetCode() == 0x66)
        {
            document.GetAttachments().Add(base.currentGroup);
            base.currentGroup = base.currentContext.GetHeader();
            if (base.currentGroup.GetCode() != 0)
            {
                document.GetAttachments().Add(base.currentGroup);
                base.currentGroup = base.currentContext.GetHeader();
            }
        }
    }

    public override void ReadEntities(CadDocumentBase document)
    {
        // The first group is read here, so a group left over from an earlier loop is never reused;
        // entryKey starts from the document's type lookup rather than from the constructor's key.
        base.currentGroup = base.currentContext.GetHeader();
        base.entryKey = CadEntityFactory5.CadEntityTypeLookup(document);
        while (base.currentGroup.GetCode() != ((int) this.endAttribute))
        {
            // Before any dispatch, the group's value is written into every entity-table entry
            // keyed by its attribute, so even groups handled specially below (markers, application
            // data, extended data) reach the tables.
            CadEntityAttribute attribute = base.currentGroup.GetEntityAttribute();
            // The keys are copied so that each table can be reached by index in the loop below.
            List<string> list = new List<string>(document.EntityTable.Keys);
            for (int i = 0; i < document.EntityTable.Count; i++)
            {
                if (document.EntityTable[list[i]].ContainsKey(attribute))
                {
                    document.EntityTable[list[i]][attribute].SetValue(base.currentGroup);
                }
            }
            // A subclass marker renames the section and then falls through, so the marker group
            // itself is also passed to the parser under the new name.
            if (base.currentGroup.GetCode() == 100)
            {
                base.entryKey = base.currentGroup.AsString();
            }
            else if (base.currentGroup.GetEntityAttribute() == CadEntityAttribute.Cad102)
            {
                // No advance is needed before continuing, because ReadApplicationGroup already
                // left the next unexamined group current.
                this.ReadApplicationGroup(document);
                continue;
            }
            else if ((base.currentGroup.GetEntityAttribute() >= CadEntityAttribute.Cad1000) && (base.currentGroup.GetEntityAttribute() <= CadEntityAttribute.Cad1071))
            {
                // Groups coded 1000 to 1071 inclusive go to the header's ReadExtendedData, whose
                // return value is the group the loop continues with.
                base.currentGroup = document.GetHeader().ReadExtendedData(base.currentContext, base.currentGroup);
                continue;
            }
            // This parser gets true and the end attribute; its pending tag, when present, is
            // examined next, and otherwise a new group is read from the context.
            DxfEntityParser parser = new DxfEntityParser(base.currentContext, base.currentGroup, true, this.endAttribute);
            parser.SetSectionName(base.entryKey);
            document.AcceptPrimary(parser);
            CadEntityValue next = parser.GetPendingTag();
            base.currentGroup = next ?? base.currentContext.GetHeader();
        }
    }

    /// <summary>
    /// Same skeleton as ReadEntities, but with no entity-table pass and with several additions: a
    /// stop at named subclass markers, binary chunk collection for 310 groups, point reading for
    /// 101 groups, ApplyEntityAttribute before each parse, and a guard against a parser that leaves
    /// the same group pending.
    /// </summary>
    public override void ReadEntityBody(CadDocumentBase document)
    {
        base.currentGroup = base.currentContext.GetHeader();
        while (base.currentGroup.GetCode() != ((int) this.endAttribute))
        {
            // Captured before dispatch and passed to ApplyEntityAttribute for the groups that
            // reach the parser.
            CadEntityAttribute attribute = base.currentGroup.GetEntityAttribute();
            if (base.currentGroup.GetCode() == 100)
            {
                base.entryKey = base.currentGroup.AsString();
                // At a marker registered by name in CadTypeRegistry, reading stops and returns
                // with the marker still current. The exception is a document whose type name
                // equals IMAGE; there the marker falls through to the parser like any other group.
                if (CadTypeRegistry.HasNamedHandler(base.entryKey))
                {
                    if (document.EntityTypeName.GetValue52() != CadConsts.CadEntityTypeName.IMAGE.ToString())
                    {
                        return;
                    }
                }
            }
            else if (base.currentGroup.GetEntityAttribute() == CadEntityAttribute.Cad102)
            {
                this.ReadApplicationGroup(document);
                continue;
            }
            else if ((base.currentGroup.GetEntityAttribute() >= CadEntityAttribute.Cad1000) && (base.currentGroup.GetEntityAttribute() <= CadEntityAttribute.Cad1071))
            {
                base.currentGroup = document.GetHeader().ReadExtendedData(base.currentContext, base.currentGroup);
                continue;
            }
            else if (((base.currentGroup.GetEntityAttribute() == CadEntityAttribute.Cad310) && (base.currentGroup.GetRawValue() != null)) && (document is CadEntity5))
            {
                CadEntity5 binaryEntity = document as CadEntity5;
                if (base.entryKey == StringTable.GetString(1522676461))
                {
                    // Each chunk is appended to the bytes collected so far and stored back, so
                    // consecutive 310 groups build one array in file order.
                    binaryEntity.SetBytes(base.AppendBinaryChunk(binaryEntity.GetBytes(), base.currentGroup));
                }
            }
            else if (base.currentGroup.GetEntityAttribute() == CadEntityAttribute.Cad101)
            {
                // ReadPoint returns the group the loop continues with, and the 101 group does not
                // go through the parser.
                base.currentGroup = document.GetExtents().ReadPoint(base.currentContext, base.currentGroup);
                continue;
            }
            base.ApplyEntityAttribute(document, attribute);
            DxfEntityParser parser = new DxfEntityParser(base.currentContext, base.currentGroup, false, this.endAttribute);
            parser.SetSectionName(base.entryKey);
            document.AcceptPrimary(parser);
            CadEntityValue next = parser.GetPendingTag();
            // If the parser leaves the same group it was given as pending, the next pass would
            // hand that group to a fresh parser again, so loading is aborted with
            // ImageLoadException.
            if (base.currentGroup == next)
            {
                throw new SelneNo.CoreExceptions.ImageLoadException(StringTable.GetString(1522685131));
            }
            base.currentGroup = next ?? base.currentContext.GetHeader();
        }
    }

    /// <summary>
    /// Turns every group up to the end code into its own single-item CadObjectCollection appended
    /// to the header's collections, so one entity adds one collection per group, in file order;
    /// each group is then parsed with no end attribute. entryKey is never updated here, so every
    /// parser gets the key left by the previous read or by the constructor.
    /// </summary>
    public void ReadEntityGroupSimple(CadDocumentBase document)
    {
        base.currentGroup = base.currentContext.GetHeader();
        while (base.currentGroup.GetCode() != ((int) this.endAttribute))
        {
            base.currentGroup.GetEntityAttribute();
            CadObjectCollection item = new CadObjectCollection();
            item.GetObjects().Add(base.currentGroup);
            document.GetHeader().GetObjectCollections().Add(item);
            DxfEntityParser parser = new DxfEntityParser(base.currentContext, base.currentGroup, false);
            parser.SetSectionName(base.entryKey);
            document.AcceptPrimary(parser);
            CadEntityValue next = parser.GetPendingTag();
            base.currentGroup = next ?? base.currentContext.GetHeader();
        }
    }

    /// <summary>
    /// From here to the end, every override sends its object to this class's ReadEntityBody, except
    /// VisitEntity76.
    /// </summary>
    public override void VisitEntity09(TableRecord entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity10(CadCircle entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity11(CadProxyEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity12(CadVbaProject entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity13(CadSectionEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity14(CadSunStudy entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity15(CadTableContent entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity16(GeometryList entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity17(CadEntity2 entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity18(CadSectionManager entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity19(SectionSettingsObject entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity20(AttributeDefinitionEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity21(BlockStretchActionEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity22(BlockScaleActionObject entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity23(BlockFlipState entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity24(BlockMoveActionEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity25(BlockRotateActionObject entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity26(CadAttribEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity27(CadFieldListEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity28(CadWipeoutEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity29(CadSectionEntity2 entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity30(CadViewport entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity31(InsertEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity32(CadProxyObject entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity33(CadRenderEnvironment entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity34(CadRenderSettings2 entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity35(CadRenderSettingsObject entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity36(CadEntityDefaults2 entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity37(CadNavisworksModelDef entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity38(CadRenderEnvironmentObject entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity39(CadTable entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity40(CadSpatialFilter entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity41(LightListEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity42(CadGroupEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity43(EldeTixEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity44(HatchEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity45(CadEntity3 entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity46(GeoDataEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity47(DictionaryObject entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity48(DataDictionaryObject entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity49(CadLayerRecord entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity50(CadIdBufferObject entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity51(CadEntityRecord3 entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity52(CadEntityRecord2 entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity53(CadPolyline2 entity)
    {
        this.ReadEntityBody(entity);
    }

    /// <summary>
    /// CollectText, CollectLabel, CollectHyperlink and CollectDocument differ only in name from the
    /// numbered visits and route the same way.
    /// </summary>
    public override void CollectText(MTextEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void CollectLabel(CadTextEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity56(CadMeshEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity57(PlaneSurfaceEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity58(CadRegion entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity59(CadEntityRecord4 entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity60(CadEntityRecord6 entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity61(OleFrameEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity62(RevolvedSurfaceEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity63(CadLoftedSurface entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity64(CadExtrudedSurface entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity65(DefaultEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity66(CadMLine entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity67(PolylineEntry entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity68(CadSolid entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity69(GroupEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity70(SplineEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void CollectHyperlink(CadHyperlinkRecord entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity72(DefaultHandler3 entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void CollectDocument(MultiLeaderEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity74(DimensionEntity2 entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitCadEntityRecord(CadEntityRecord5 entity)
    {
        this.ReadEntityBody(entity);
    }

    /// <summary>
    /// Unlike VisitEntity09, which receives the same TableRecord type, this calls the base class's
    /// ReadEntityBody rather than the override above, so this class's marker, binary and point
    /// handling does not run for it.
    /// </summary>
    public override void VisitEntity76(TableRecord entity)
    {
        base.ReadEntityBody(entity);
    }

    public override void VisitEntity77(CadDimensionRecord entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity78(XRecordEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity79(CadDimAssociation entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity80(CadBreakData entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity81(TextEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity82(EntityAttributeTable entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity83(CadBlockVisibility entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity84(CadBlockBasePoint entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity85(CadBlockAlignmentObject entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity86(CadInsertEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity87(CadBlockAlignmentGrip entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity88(BlockPointParameter entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity89(MLeaderContextDataObject entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity90(BlockParameterObject entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity91(BlockFlipParameters entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity92(CadBlockVisibilityGripObject entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity93(BlockRotationGrip entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity94(BlockGripLocationEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity95(ArrowElement entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity96(BlockLinearGrip entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity97(CadHistoryClassObject entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity98(VisitableEntryList entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity99(PyramidClassObject entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitCadFlipGripRecord(CadFlipGripRecord entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity101(AssocNetworkEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity102(CadMaterialObject entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity103(CadMlineStyle entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity104(CadPlaceholderObject entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity105(CadHandler entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity106(CadSectionViewStyle entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity107(CadTableStyle entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity108(CadVisualStyle entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity109(CadCellStyleMap entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity110(CadEntityRecord entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity111(CellMarginObject entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity112(CadSymbolEntry entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity113(CadMarginEntity entity)
    {
        this.ReadEntityBody(entity);
    }

    public override void VisitEntity114(CadTableFormat entity)
    {
        // Types without an override in this class keep whatever the base visitor defines for them.
        this.ReadEntityBody(entity);
    }
}
