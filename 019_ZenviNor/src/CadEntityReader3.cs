/*
 * Fills CAD objects from a stream of group code values, one value at a time, by visiting each
 * object type and routing the value in EntityCodeValue into the matching property or list. Most
 * handlers act only when the name held in currentObjectName, set through SetCurrentBlockName,
 * equals a key from ResourceStrings2. Several handlers also read further values through
 * OwnerLink.GetVersion to gather a run of related values. When they stop, they keep the value they
 * read past in pendingCodeValue, which GetPendingCodeValue returns, so that value is not lost.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AttEntities;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;
using ZenviNor.FileFormats.Cad.CadObjects.PersSubentManager;
using ZenviNor.FileFormats.Cad.CadObjects.Section;
using ZenviNor.FileFormats.Cad.CadObjects.SunStudy;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.FileFormats.Cad.CadTables;

internal sealed partial class CadEntityReader3 : CadObjectVisitor
{
    /// <summary>
    /// Holds the first value read beyond a multi-value group. It is set only by handlers that call
    /// OwnerLink.GetVersion or a Read or ReadSet method.
    /// </summary>
    private CadCodeValue pendingCodeValue;
    private readonly bool isBinaryReader;
    private readonly CadEntityAttribute ownerAttribute;

    /// <summary>
    /// Keeps the source of further values as OwnerLink and the value to dispatch as
    /// EntityCodeValue. It stores the flag and the attribute in the two readonly fields.
    /// </summary>
    public CadEntityReader3(ICadFileFormatInfo reader, CadCodeValue cadCodeValue, bool isSetValue, CadEntityAttribute entityAttribute)
    {
        OwnerLink = reader;
        EntityCodeValue = cadCodeValue;
        isBinaryReader = isSetValue;
        ownerAttribute = entityAttribute;
    }

    /// <summary>
    /// Returns the value last read ahead by a handler, or whatever value an earlier handler left in
    /// the field.
    /// </summary>
    public CadCodeValue GetPendingCodeValue()
    {
        return pendingCodeValue;
    }

    /// <summary>
    /// Returns the name that every handler below compares against its ResourceStrings2 key to
    /// decide whether to act.
    /// </summary>
    public string GetCurrentBlockName()
    {
        return currentObjectName;
    }

    /// <summary>
    /// Sets the name that gates the handlers. Set it before visiting, because a stale name makes
    /// the handlers skip or misroute values.
    /// </summary>
    public void SetCurrentBlockName(string name)
    {
        currentObjectName = name;
    }

    /// <summary>
    /// Tests the raw Code number rather than Attribute, and acts whatever the current block name
    /// is.
    /// </summary>
    public override void Visit2(CadBlockTableObject cadObj)
    {
        // The first 1070 value fills CurrentPage and every later one overwrites DefaultPage. For
        // the sequence 1070=1, 1070=2, 1070=3, CurrentPage is 1 and DefaultPage ends as 3.
        if (EntityCodeValue.Code == 1070)
        {
            if (cadObj.CurrentPage == null)
            {
                cadObj.CurrentPage = EntityCodeValue.GetShortValue();
            }
            else
            {
                cadObj.DefaultPage = EntityCodeValue.GetShortValue();
            }
        }
        // Each non-null 310 chunk is passed to ExtractBinaryData together with the preview buffer
        // built so far, and the result replaces that buffer.
        if (EntityCodeValue.Code == 310)
        {
            if (EntityCodeValue.Value != null)
                cadObj.BitmapPreviewData = CadEntityVisitor2.ExtractBinaryData(cadObj.BitmapPreviewData, EntityCodeValue);
        }
    }

    /// <summary>
    /// Collects every 90 value as an int, whatever the current block name is.
    /// </summary>
    public override void VisitPersSubentManager(CadAcDbPersSubentManager cadAcDbPersSubentManager)
    {
        if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090)
        {
            cadAcDbPersSubentManager.Attribute90List.Add(EntityCodeValue.GetIntValue());
        }
    }
    /// <summary>
    /// Stores the raw values of 5 and 331 entries in their handle lists without converting them.
    /// </summary>
    public override void Visit(SortEntsTableObject2 sortEntsTableObject)
    {
        if (GetCurrentBlockName() == ResourceStrings2.GetString(-923316142))
        {
            switch (EntityCodeValue.Attribute)
            {
                case CadEntityAttribute.Cad005:
                    sortEntsTableObject.GetOwnerHandles().Add(EntityCodeValue.Value);
                    break;
                case CadEntityAttribute.Cad331:
                    sortEntsTableObject.GetReactorHandles().Add(EntityCodeValue.Value);
                    break;
            }
        }
    }

    /// <summary>
    /// Each size code starts a loop that consumes the 310 (or 311) chunks that follow it. The first
    /// value that is not a chunk is kept as pending and is not handled in this call.
    /// </summary>
    public override void Visit(CadAcadProxyEntity cadAcadProxyEntity)
    {
        if (GetCurrentBlockName() == ResourceStrings2.GetString(-923319298))
        {
            switch (EntityCodeValue.Attribute)
            {
                // Example: a 92 value of 40 followed by three 310 chunks and then a 330 stores 40,
                // builds BinaryGraphicsData from the three chunks, and leaves the 330 pending, so
                // it is not added to ObjectId330 here.
                case CadEntityAttribute.Cad092:
                    cadAcadProxyEntity.GraphicsDataSizeAttribute92 = EntityCodeValue.GetIntValue();
                    EntityCodeValue = OwnerLink.GetVersion();
                    while (EntityCodeValue.Attribute == CadEntityAttribute.Cad310)
                    {
                        cadAcadProxyEntity.BinaryGraphicsData = CadEntityVisitor2.ExtractBinaryData(cadAcadProxyEntity.BinaryGraphicsData, EntityCodeValue);
                        EntityCodeValue = OwnerLink.GetVersion();
                    }
                    pendingCodeValue = EntityCodeValue;
                    break;
                // Same as 92 but read as a long, and it feeds the same BinaryGraphicsData buffer.
                case CadEntityAttribute.Cad160:
                    cadAcadProxyEntity.GraphicsDataSizeAttribute160 = EntityCodeValue.GetLongValue();
                    EntityCodeValue = OwnerLink.GetVersion();
                    while (EntityCodeValue.Attribute == CadEntityAttribute.Cad310)
                    {
                        cadAcadProxyEntity.BinaryGraphicsData = CadEntityVisitor2.ExtractBinaryData(cadAcadProxyEntity.BinaryGraphicsData, EntityCodeValue);
                        EntityCodeValue = OwnerLink.GetVersion();
                    }
                    pendingCodeValue = EntityCodeValue;
                    break;
                // The entity-data size is read as an int here and as a long under 161. Both feed
                // BinaryEntityData.
                case CadEntityAttribute.Cad093:
                    cadAcadProxyEntity.EntityDataSizeAttribute93 = EntityCodeValue.GetIntValue();
                    EntityCodeValue = OwnerLink.GetVersion();
                    while (EntityCodeValue.Attribute == CadEntityAttribute.Cad310)
                    {
                        cadAcadProxyEntity.BinaryEntityData = CadEntityVisitor2.ExtractBinaryData(cadAcadProxyEntity.BinaryEntityData, EntityCodeValue);
                        EntityCodeValue = OwnerLink.GetVersion();
                    }
                    pendingCodeValue = EntityCodeValue;
                    break;
                case CadEntityAttribute.Cad161:
                    cadAcadProxyEntity.EntityDataSizeAttribute161 = EntityCodeValue.GetLongValue();
                    EntityCodeValue = OwnerLink.GetVersion();
                    while (EntityCodeValue.Attribute == CadEntityAttribute.Cad310)
                    {
                        cadAcadProxyEntity.BinaryEntityData = CadEntityVisitor2.ExtractBinaryData(cadAcadProxyEntity.BinaryEntityData, EntityCodeValue);
                        EntityCodeValue = OwnerLink.GetVersion();
                    }
                    pendingCodeValue = EntityCodeValue;
                    break;
                // Only this size code collects 311 chunks instead of 310 chunks, into
                // BinaryDataAttribute311.
                case CadEntityAttribute.Cad162:
                    cadAcadProxyEntity.BinaryDataSize = EntityCodeValue.GetLongValue();
                    EntityCodeValue = OwnerLink.GetVersion();
                    while (EntityCodeValue.Attribute == CadEntityAttribute.Cad311)
                    {
                        cadAcadProxyEntity.BinaryDataAttribute311 = CadEntityVisitor2.ExtractBinaryData(cadAcadProxyEntity.BinaryDataAttribute311, EntityCodeValue);
                        EntityCodeValue = OwnerLink.GetVersion();
                    }
                    pendingCodeValue = EntityCodeValue;
                    break;

                // The four object id groups store raw values without reading ahead.
                case CadEntityAttribute.Cad330:
                    cadAcadProxyEntity.ObjectId330.Add(EntityCodeValue.Value);
                    break;
                case CadEntityAttribute.Cad340:
                    cadAcadProxyEntity.ObjectId340.Add(EntityCodeValue.Value);
                    break;
                case CadEntityAttribute.Cad350:
                    cadAcadProxyEntity.ObjectId350.Add(EntityCodeValue.Value);
                    break;
                case CadEntityAttribute.Cad360:
                    cadAcadProxyEntity.ObjectId360.Add(EntityCodeValue.Value);
                    break;
            }
        }
    }
    /// <summary>
    /// All three conditions must hold. A null 310 value is skipped, so it never reaches
    /// ExtractBinaryData.
    /// </summary>
    public override void Visit(CadVbaProject CadVbaProject)
    {
        if (GetCurrentBlockName() == ResourceStrings2.GetString(-923315778) && EntityCodeValue.Attribute == CadEntityAttribute.Cad310 && EntityCodeValue.Value != null)
        {
            CadVbaProject.BinaryObjectData = CadEntityVisitor2.ExtractBinaryData(CadVbaProject.BinaryObjectData, EntityCodeValue);
        }
    }
    /// <summary>
    /// The first 40 value starts a loop that stores at most 16 consecutive 40 values as the
    /// transform and reads one value past each.
    /// </summary>
    public override void VisitCoordinationModel(CadCoordinationModel cadCoordinationModel)
    {
        if (GetCurrentBlockName() == ResourceStrings2.GetString(-923319491))
        {
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad040)
            {
                // Example: ten 40 values followed by a 70 store ten coordinates, and the 70
                // becomes pending. Seventeen 40 values store sixteen coordinates plus the factor,
                // and no pending value is set.
                for (int i = 0; i < 16; i++)
                {
                    if (EntityCodeValue.Attribute != CadEntityAttribute.Cad040)
                        break;
                    cadCoordinationModel.ModelTransformCoordinates.Add(EntityCodeValue.GetDoubleValue());
                    EntityCodeValue = OwnerLink.GetVersion();
                }
                // A seventeenth consecutive 40 value, when present, is the insertion unit factor.
                // Any other value has been read ahead and is stored as pending.
                if (EntityCodeValue.Attribute == CadEntityAttribute.Cad040)
                {
                    cadCoordinationModel.InsertionUnitFactor = EntityCodeValue.GetDoubleValue();
                }
                else
                {
                    pendingCodeValue = EntityCodeValue;
                }
            }
        }
    }
    /// <summary>
    /// An 11 value is X, and the value read after it is taken as Y without checking its code. One
    /// more value is then read and kept as pending. Every 11 therefore consumes exactly two more
    /// values.
    /// </summary>
    public override void Visit(CadUnderlay cadUnderlay)
    {
        if (GetCurrentBlockName() == ResourceStrings2.GetString(-923318485))
        {
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad011)
            {
                var cad2DPoint = new Cad2DPoint();
                cad2DPoint.X = EntityCodeValue.GetDoubleValue();
                EntityCodeValue = OwnerLink.GetVersion();
                cad2DPoint.Y = EntityCodeValue.GetDoubleValue();
                pendingCodeValue = OwnerLink.GetVersion();
                cadUnderlay.Points2d.Add(cad2DPoint);
            }
        }
    }

    /// <summary>
    /// Stores the whole code value object, not a converted value, in one of four lists chosen by
    /// the current name. A name that matches none of the four keys drops the value.
    /// </summary>
    public override void Visit(CadTableContent cadTableContent)
    {
        var objectName = GetCurrentBlockName();
        if (objectName == ResourceStrings2.GetString(-923288109))
        {
            cadTableContent.FormatedTableDataParameters.Add(EntityCodeValue);
        }
        else if (objectName == ResourceStrings2.GetString(-923288067))
        {
            cadTableContent.LinkedTableDataParameters.Add(EntityCodeValue);
        }
        else if (objectName == ResourceStrings2.GetString(-923288094))
        {
            cadTableContent.LinkedDataParameters.Add(EntityCodeValue);
        }
        else if (objectName == ResourceStrings2.GetString(-923288138))
        {
            cadTableContent.TableContentParameters.Add(EntityCodeValue);
        }
    }

    /// <summary>
    /// Turns every value except 100 into a parameter object through CadParameterFactory, which
    /// chooses the type from the attribute, and initialises it from the value.
    /// </summary>
    public override void VisitTableGeometry(CadTableGeometry cadTableGeometry)
    {
        if (GetCurrentBlockName() == ResourceStrings2.GetString(-923315736))
        {
            if (EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
            {
                var param = CadParameterFactory.CreateParameter(EntityCodeValue.Attribute);
                param.Init(EntityCodeValue);
                cadTableGeometry.TableGeometryParams.Add(param);
            }
        }
    }

    /// <summary>
    /// Returns early unless the current name matches, so no value is consumed for other names.
    /// </summary>
    public override void VisitSunStudy(CadSunStudy cadSunStudy)
    {
        if (GetCurrentBlockName() != ResourceStrings2.GetString(-923316197))
        {
            return;
        }
        switch (EntityCodeValue.Attribute)
        {
            // The value of the 73 entry itself is discarded. The 290 booleans that follow are
            // appended to HoursList until another code appears, and that value becomes pending.
            case CadEntityAttribute.Cad073:
                EntityCodeValue = OwnerLink.GetVersion();
                while (EntityCodeValue.Attribute == CadEntityAttribute.Cad290)
                {
                    cadSunStudy.HoursList.Add(EntityCodeValue.GetBoolValue());
                    EntityCodeValue = OwnerLink.GetVersion();
                }

                pendingCodeValue = EntityCodeValue;
                return;

            // The value of the 91 entry itself is discarded. The next two values are read as
            // strings whatever their codes, and a third read is kept as pending before the date is
            // added.
            case CadEntityAttribute.Cad091:
                var cadSunStudyDate = new CadSunStudyDate();
                EntityCodeValue = OwnerLink.GetVersion();
                cadSunStudyDate.JulianDay = EntityCodeValue.GetStringValue();
                EntityCodeValue = OwnerLink.GetVersion();
                cadSunStudyDate.SecondsPastMidnight = EntityCodeValue.GetStringValue();
                pendingCodeValue = OwnerLink.GetVersion();
                cadSunStudy.SunStudyDates.Add(cadSunStudyDate);
                break;
        }
    }

    /// <summary>
    /// Keeps each 330 value as a string in SoftPointerIds.
    /// </summary>
    public override void VisitSectionManager(CadSectionManager cadSectionManager)
    {
        if (GetCurrentBlockName() == ResourceStrings2.GetString(-923316056))
        {
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad330)
            {
                cadSectionManager.SoftPointerIds.Add(EntityCodeValue.GetStringValue());
            }
        }
    }

    /// <summary>
    /// A 91 value hands reading to CadSectionTypeSettings.Read, which returns the value it stopped
    /// on, and that value is stored as pending. A later 91 replaces SectionTypeSettings, so only
    /// the last one is kept.
    /// </summary>
    public override void VisitSectionSettings(CadSectionSettings cadSectionSettings)
    {
        if (GetCurrentBlockName() == ResourceStrings2.GetString(-923316081))
        {
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad091)
            {
                var obj = new CadSectionTypeSettings();
                pendingCodeValue = obj.Read(EntityCodeValue, OwnerLink);
                cadSectionSettings.SectionTypeSettings = obj;
            }
        }
    }

    /// <summary>
    /// The two shared helpers run first, each against its own name key, and then the move-specific
    /// list gets the value when the name matches. A value of 100 is never stored.
    /// </summary>
    public override void VisitBlockMoveAction(CadBlockMoveAction cadBlockMoveAction)
    {
        ReadDbEvalExprParameter(cadBlockMoveAction);
        ReadBlockActionParameter(cadBlockMoveAction);
        if (GetCurrentBlockName() == ResourceStrings2.GetString(-923313197) && EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
        {
            var param = CadParameterFactory.CreateParameter(EntityCodeValue.Attribute);
            param.Init(EntityCodeValue);
            cadBlockMoveAction.CadBlockMoveActionElements.Add(param);
        }
    }

    /// <summary>
    /// Follows the same order as the move action, but fills CadBlockRotationAction.
    /// </summary>
    public override void VisitBlockRotateAction(CadBlockRotateAction cadBlockRotateAction)
    {
        ReadDbEvalExprParameter(cadBlockRotateAction);
        ReadBlockActionParameter(cadBlockRotateAction);
        if (GetCurrentBlockName() == ResourceStrings2.GetString(-923313303) && EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
        {
            var param = CadParameterFactory.CreateParameter(EntityCodeValue.Attribute);
            param.Init(EntityCodeValue);
            cadBlockRotateAction.CadBlockRotationAction.Add(param);
        }
    }

    /// <summary>
    /// Shared by all block action visitors. It adds the non-100 value to BlockActionParameterList
    /// only under its own name key.
    /// </summary>
    private void ReadBlockActionParameter(CadBlockAction cadBlockAction)
    {
        if (GetCurrentBlockName() == ResourceStrings2.GetString(-923313867) && EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
        {
            var param = CadParameterFactory.CreateParameter(EntityCodeValue.Attribute);
            param.Init(EntityCodeValue);
            cadBlockAction.BlockActionParameterList.Add(param);
        }
    }

    /// <summary>
    /// Shared by all block action visitors. It adds the non-100 value to DbEvalExprParameterList
    /// only under its own name key.
    /// </summary>
    private void ReadDbEvalExprParameter(CadDbEvalExpr cadDbEvalExpr)
    {
        if (GetCurrentBlockName() == ResourceStrings2.GetString(-923312814) && EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
        {
            var param = CadParameterFactory.CreateParameter(EntityCodeValue.Attribute);
            param.Init(EntityCodeValue);
            cadDbEvalExpr.DbEvalExprParameterList.Add(param);
        }
    }

    /// <summary>
    /// Unlike the other actions, it builds and initialises the parameter before testing the name.
    /// With a non-matching name the parameter is created and then discarded.
    /// </summary>
    public override void VisitBlockScaleAction(CadBlockScaleAction cadBlockScaleAction)
    {
        ReadDbEvalExprParameter(cadBlockScaleAction);
        ReadBlockActionParameter(cadBlockScaleAction);
        if (EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
        {
            var param = CadParameterFactory.CreateParameter(EntityCodeValue.Attribute);
            param.Init(EntityCodeValue);
            if (GetCurrentBlockName() == ResourceStrings2.GetString(-923313394))
            {
                cadBlockScaleAction.BlockScaleActionList.Add(param);
            }
        }
    }

    /// <summary>
    /// Checks the name first, then skips 100, and adds the parameter to
    /// BlockFlipActionParameterList.
    /// </summary>
    public override void VisitBlockFlipAction(CadBlockFlipAction cadBlockFlipAction)
    {
        ReadDbEvalExprParameter(cadBlockFlipAction);
        ReadBlockActionParameter(cadBlockFlipAction);
        if (GetCurrentBlockName() == ResourceStrings2.GetString(-923313561))
        {
            if (EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
            {
                var param = CadParameterFactory.CreateParameter(EntityCodeValue.Attribute);
                param.Init(EntityCodeValue);
                cadBlockFlipAction.BlockFlipActionParameterList.Add(param);
            }
        }
    }

    /// <summary>
    /// Each 331 value starts a new element whose ReadSet consumes the values that follow. The value
    /// ReadSet returns becomes pending, and the element is appended.
    /// </summary>
    public override void VisitBlockStretchAction(CadBlockStretchAction cadBlockStretchAction)
    {
        ReadDbEvalExprParameter(cadBlockStretchAction);
        ReadBlockActionParameter(cadBlockStretchAction);
        if (GetCurrentBlockName() == ResourceStrings2.GetString(-923312925))
        {
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad331)
            {
                var item = new CadBlockStretchActionElement();
                pendingCodeValue = item.ReadSet(EntityCodeValue, OwnerLink);
                cadBlockStretchAction.BlockStretchActionElements.Add(item);
            }
        }
    }

    /// <summary>
    /// The version comes from a 280 only while PromptString is still null, so a 280 seen after the
    /// prompt is set is not read here.
    /// </summary>
    public override void Visit(CadAttDef attDef)
    {
        if (GetCurrentBlockName() == ResourceStrings2.GetString(-923319440) && EntityCodeValue.Attribute == CadEntityAttribute.Cad280 && attDef.PromptString == null)
        {
            attDef.VersionNumber = EntityCodeValue.GetShortValue();
        }

        // Compares the raw value with the enum name MTEXT, whatever the current block name is. A
        // match switches reading to ReadMText for the embedded text.
        if (EntityCodeValue.Value == CadEntityTypeName.MTEXT.ToString())
        {
            attDef.MultiText = ReadMText();
        }
        // The attribute definition and the attribute both use the same name key to hand off to
        // ReadXrecordFlags.
        if (GetCurrentBlockName() == ResourceStrings2.GetString(-923315848))
        {
            ReadXrecordFlags(attDef);
        }
    }

    /// <summary>
    /// Mirrors the attribute definition handler, except that each matching 280 overwrites Version
    /// without checking any other field.
    /// </summary>
    public override void Visit(CadAttrib attrib)
    {
        if (GetCurrentBlockName() == ResourceStrings2.GetString(-923319470) && EntityCodeValue.Attribute == CadEntityAttribute.Cad280)
        {
            attrib.Version = EntityCodeValue.GetShortValue();
        }

        if (EntityCodeValue.Value == CadEntityTypeName.MTEXT.ToString())
        {
            attrib.MultiText = ReadMText();
        }
        if (GetCurrentBlockName() == ResourceStrings2.GetString(-923315848))
        {
            ReadXrecordFlags(attrib);
        }
    }

    /// <summary>
    /// Keeps the raw value of each 330 entry in Attribute330List.
    /// </summary>
    public override void VisitFieldList(CadFieldList cadFieldList)
    {
        if (GetCurrentBlockName() == ResourceStrings2.GetString(-923312849) && EntityCodeValue.Attribute == CadEntityAttribute.Cad330)
        {
            cadFieldList.Attribute330List.Add(EntityCodeValue.Value);
        }
    }

    /// <summary>
    /// An 11 or 12 value starts a new point holding only X. The 21, 22, 31 and 32 values then set Y
    /// and Z on the last point of the matching list, so they rely on a preceding 11 or 12 having
    /// created that point.
    /// </summary>
    public override void VisitSection(CadSection cadSectionEntity)
    {
        if (GetCurrentBlockName() == ResourceStrings2.GetString(-923318367))
        {
            switch (EntityCodeValue.Attribute)
            {
                case CadEntityAttribute.Cad011:
                    cadSectionEntity.Vertices.Add(new Cad3DPoint { X = EntityCodeValue.GetDoubleValue() });
                    break;
                case CadEntityAttribute.Cad012:
                    cadSectionEntity.BackLineVertices.Add(new Cad3DPoint() { X = EntityCodeValue.GetDoubleValue() });
                    break;
                case CadEntityAttribute.Cad021:
                    cadSectionEntity.Vertices[cadSectionEntity.Vertices.Count - 1].Y = EntityCodeValue.GetDoubleValue();
                    break;
                case CadEntityAttribute.Cad022:
                    cadSectionEntity.BackLineVertices[cadSectionEntity.BackLineVertices.Count - 1].Y = EntityCodeValue.GetDoubleValue();
                    break;
                case CadEntityAttribute.Cad031:
                    cadSectionEntity.Vertices[cadSectionEntity.Vertices.Count - 1].Z = EntityCodeValue.GetDoubleValue();
                    break;
                case CadEntityAttribute.Cad032:
                    cadSectionEntity.BackLineVertices[cadSectionEntity.BackLineVertices.Count - 1].Z = EntityCodeValue.GetDoubleValue();
                    break;
            }
        }
    }

    /// <summary>
    /// A 90 entry only sets HasNewStatus, and its value is ignored. Each 331 is added to
    /// FrozenLayerObjectIdList as a string.
    /// </summary>
    public override void Visit(CadViewport cadViewport)
    {
        if (GetCurrentBlockName() != ResourceStrings2.GetString(-923313935))
            return;
        switch (EntityCodeValue.Attribute)
        {
            case CadEntityAttribute.Cad090:
                cadViewport.HasNewStatus = true;
                break;

            case CadEntityAttribute.Cad331:
                cadViewport.FrozenLayerObjectIdList.Add(EntityCodeValue.GetStringValue());
                break;
        }
    }

    /// <summary>
    /// The 290 value goes to SetLocked when IsDirty reports true, and to SetEnabled otherwise,
    /// whatever the current block name is.
    /// </summary>
    public override void VisitCadAcDbGeoPositionMarker(CadNavisworksModelDef cadObject)
    {
        if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290)

            if (cadObject.IsDirty())
            {
                cadObject.SetLocked(EntityCodeValue.GetBoolValue());
            }
            else
            {
                cadObject.SetEnabled(EntityCodeValue.GetBoolValue());
            }
    }

    /// <summary>
    /// While HasOptionalFlag reports false, a 290 value sets the optional flag. Once it reports
    /// true, the value sets Enabled instead.
    /// </summary>
    public override void VisitCadAcDbMaterialRecord(RapidRenderEnvironment cadObject)
    {
        if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290)

            if (cadObject.HasOptionalFlag())
            {
                cadObject.SetEnabled(EntityCodeValue.GetBoolValue());
            }
            else
            {
                cadObject.SetOptionalFlag(EntityCodeValue.GetBoolValue());
            }
    }

    /// <summary>
    /// Each group reads its fields in a fixed order, and each field is optional. A field is read,
    /// and the next value fetched, only when the current code matches. Otherwise the same value is
    /// tested against the next field.
    /// </summary>
    public override void Visit(RapidRtRenderSettings renderSettings)
    {
        if (currentObjectName == ResourceStrings2.GetString(-923312557) && EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
        {
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090)
            {
                renderSettings.SetSampleCount(EntityCodeValue.GetIntValue());
                EntityCodeValue = OwnerLink.GetVersion();
            }

            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad001)
            {
                renderSettings.SetOutputFolder(EntityCodeValue.GetStringValue());
                EntityCodeValue = OwnerLink.GetVersion();
            }

            // Example: the values 90, 290, 290 set the sample count, skip the output folder, take
            // shadows from the first 290 and reflections from the second.
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290)
            {
                renderSettings.SetEnableShadows(EntityCodeValue.GetBoolValue());
                EntityCodeValue = OwnerLink.GetVersion();
            }

            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290)
            {
                renderSettings.SetEnableReflections(EntityCodeValue.GetBoolValue());
                EntityCodeValue = OwnerLink.GetVersion();
            }

            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290)
            {
                renderSettings.SetEnableRefraction(EntityCodeValue.GetBoolValue());
                EntityCodeValue = OwnerLink.GetVersion();
            }

            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290)
            {
                renderSettings.SetUseGlobalIllumination(EntityCodeValue.GetBoolValue());
                EntityCodeValue = OwnerLink.GetVersion();
            }

            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad001)
            {
                renderSettings.SetBackground(EntityCodeValue.GetStringValue());
                EntityCodeValue = OwnerLink.GetVersion();
            }

            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad001)
            {
                renderSettings.SetEnvironment(EntityCodeValue.GetStringValue());
                EntityCodeValue = OwnerLink.GetVersion();
            }

            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090)
            {
                renderSettings.SetMaxBounces(EntityCodeValue.GetIntValue());
                EntityCodeValue = OwnerLink.GetVersion();
            }

            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290)
            {
                renderSettings.SetEnableDenoise(EntityCodeValue.GetBoolValue());
                EntityCodeValue = OwnerLink.GetVersion();
            }

            // Whatever value stopped the sequence is kept as pending, even when no field matched.
            pendingCodeValue = EntityCodeValue;
        }
        // Runs after the first group and tests EntityCodeValue as the first group may have left
        // it, so the second group sees the value that stopped the first.
        if (currentObjectName == ResourceStrings2.GetString(-923312258) && EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
        {
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090)
            {
                renderSettings.SetQuality(EntityCodeValue.GetIntValue());
                EntityCodeValue = OwnerLink.GetVersion();
            }

            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad070)
            {
                renderSettings.SetShadowMode(EntityCodeValue.GetShortValue());
                EntityCodeValue = OwnerLink.GetVersion();
            }

            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090)
            {
                renderSettings.SetThreadCount(EntityCodeValue.GetIntValue());
                EntityCodeValue = OwnerLink.GetVersion();
            }

            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090)
            {
                renderSettings.SetToneMapping(EntityCodeValue.GetIntValue());
                EntityCodeValue = OwnerLink.GetVersion();
            }

            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad070)
            {
                renderSettings.SetFilterType(EntityCodeValue.GetShortValue());
                EntityCodeValue = OwnerLink.GetVersion();
            }

            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad070)
            {
                renderSettings.SetDisplayMode(EntityCodeValue.GetShortValue());
                EntityCodeValue = OwnerLink.GetVersion();
            }

            // Gamma and brightness are stored through GetShortValue even though they arrive under
            // code 40.
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad040)
            {
                renderSettings.SetGamma(EntityCodeValue.GetShortValue());
                EntityCodeValue = OwnerLink.GetVersion();
            }

            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad040)
            {
                renderSettings.SetBrightness(EntityCodeValue.GetShortValue());
                EntityCodeValue = OwnerLink.GetVersion();
            }

            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290)
            {
                renderSettings.SetEnableShadows(EntityCodeValue.GetBoolValue());
                EntityCodeValue = OwnerLink.GetVersion();
            }

            // Keeps the value that ended the second group as pending, so it can be read through
            // GetPendingCodeValue.
            pendingCodeValue = EntityCodeValue;
        }
    }
}
