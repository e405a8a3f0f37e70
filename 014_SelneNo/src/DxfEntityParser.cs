/*
 * Fills CAD objects from a stream of DXF group-code lines, with one visitor override per object
 * type. The line being handled sits in the inherited bmig field. Most overrides act only when
 * entryKey, the current section name, equals a particular StringTable entry; they then store the
 * line's value, or an object built from it by CadAttributeFactory.aseg and twa, in the visited
 * object. Overrides that need several lines pull more from currentContext.GetHeader(), and the
 * first line they take but do not use goes into m_nextDataLine, which GetPendingTag returns.
 * Nested readers, and this parser itself in the table-format overrides, take lines from the same
 * context and hand back the line they stopped on.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// bmig, currentContext, entryKey and ApplyEntityAttribute are not declared in this sealed class,
/// so they come from DxfEntityVisitorBase. Every override reads bmig as its input line, and many
/// reassign it while reading ahead. After a call, bmig may therefore no longer be the line the
/// caller started with.
/// </summary>
[Label]
internal sealed class DxfEntityParser : DxfEntityVisitorBase
{
    /// <summary>
    /// Read-ahead line left by the last override that set it: the first line taken from the context
    /// and not used. Some overrides clear it to null when they run. The rest leave an earlier value
    /// in place unless they take a line themselves.
    /// </summary>
    private CadEntityValue m_nextDataLine;

    /// <summary>
    /// When true, embedded VERTEX, ATTRIB, MTEXT and SEQEND objects are read through
    /// AcceptSecondary; when false, through AcceptPrimary. A named-subtype vertex that replaces a
    /// plain vertex is read through AcceptPrimary in both cases.
    /// </summary>
    private readonly bool m_useNativeCadObjects;

    /// <summary>
    /// Set only by the constructor; the shorter overload passes CadEntityAttribute.Cad000.
    /// </summary>
    private readonly CadEntityAttribute m_endBlockAttributeName;

    /// <summary>
    /// Chains to the four-argument constructor.
    /// </summary>
    public DxfEntityParser(IPageContainer container, CadEntityValue currentLine, bool useNativeCADObjects)
        : this(container, currentLine, useNativeCADObjects, CadEntityAttribute.Cad000)
    {
    }

    /// <summary>
    /// The container becomes currentContext, the source of every further line. currentLine becomes
    /// bmig, the line the first visit inspects. Later overrides overwrite both of these base-class
    /// fields.
    /// </summary>
    public DxfEntityParser(IPageContainer container, CadEntityValue currentLine, bool useNativeCADObjects, CadEntityAttribute endBlockAttributeName)
    {
        currentContext = container;
        bmig = currentLine;
        m_useNativeCadObjects = useNativeCADObjects;
        this.m_endBlockAttributeName = endBlockAttributeName;
    }

    /// <summary>
    /// Returns the read-ahead line. It is null until an override sets one, and again after an
    /// override clears it.
    /// </summary>
    public CadEntityValue GetPendingTag()
    {
        return m_nextDataLine;
    }

    /// <summary>
    /// Returns entryKey, the section name that most overrides compare with a StringTable string
    /// before storing anything.
    /// </summary>
    public string GetSectionName()
    {
        return entryKey;
    }

    /// <summary>
    /// Sets the section name for later visits. VisitEntity114 also resets it to an empty string, so
    /// a section set before a table format is read is gone afterwards.
    /// </summary>
    public void SetSectionName(string sectionName)
    {
        entryKey = sectionName;
    }

    /// <summary>
    /// A 1070 line goes to the extended short slot while that slot does not report IsLocked, and to
    /// the alternate slot once it does. Both slots take the value through AsShort, and no section
    /// check applies.
    /// </summary>
    public override void VisitEntity09(TableRecord record)
    {
        if (bmig.GetCode() == 1070)
        {
            if (!record.GetExtendedShortValue().IsLocked())
                record.GetExtendedShortValue().SetValue(bmig.AsShort());
            else
                record.GetExtendedShortValueAlt().SetValue(bmig.AsShort());
        }

        // Each 310 line with a raw value is passed to dery together with the bytes gathered so
        // far, and the result replaces the stored binary data. A 310 line whose raw value is null
        // leaves the data untouched.
        if (bmig.GetCode() == 310 && bmig.GetRawValue() != null)
            record.SetBinaryData(dery(record.GetBinaryData(), bmig));
    }

    /// <summary>
    /// In any section, every Cad090 line is appended to the subentity list as a new int entry, so
    /// repeated 90s keep their file order. All other attributes are ignored, and no further line is
    /// read.
    /// </summary>
    public override void VisitEntity03(PersistentSubentityManager manager)
    {
        if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
        {
            manager.GetSubentities().Add(CreateIntEntry(CadEntityAttribute.Cad090, bmig.AsInt()));
        }
    }

    /// <summary>
    /// Applies only in the matching section. Cad005 values are appended to the pending list and
    /// Cad331 values to the items list, each as a fresh string entry holding the raw text. No line
    /// is read ahead, so m_nextDataLine is left as it was.
    /// </summary>
    public override void VisitEntity04(CadSortEntitiesTable table)
    {
        if (GetSectionName() == StringTable.GetString(1522675600))
        {
            switch (bmig.GetEntityAttribute())
            {
                case CadEntityAttribute.Cad005:
                    table.GetPendingItems().Add(CreateStringEntry(CadEntityAttribute.Cad005, bmig.GetRawValue()));
                    break;
                case CadEntityAttribute.Cad331:
                    table.GetItems().Add(CreateStringEntry(CadEntityAttribute.Cad331, bmig.GetRawValue()));
                    break;
            }
        }
    }

    /// <summary>
    /// Inside the proxy section, the four handle codes 330, 340, 350 and 360 each feed their own
    /// list. Each entry is created with the line's own attribute.
    /// </summary>
    public override void VisitEntity11(CadProxyEntity proxy)
    {
        if (GetSectionName() == StringTable.GetString(1522676613))
        {
            switch (bmig.GetEntityAttribute())
            {
                case CadEntityAttribute.Cad330:
                    proxy.GetReactorHandles().Add(CreateStringEntry(bmig.GetEntityAttribute(), bmig.GetRawValue()));
                    break;
                case CadEntityAttribute.Cad340:
                    proxy.GetDictionaryHandles().Add(CreateStringEntry(bmig.GetEntityAttribute(), bmig.GetRawValue()));
                    break;
                case CadEntityAttribute.Cad350:
                    proxy.GetSoftOwnerHandles().Add(CreateStringEntry(bmig.GetEntityAttribute(), bmig.GetRawValue()));
                    break;
                case CadEntityAttribute.Cad360:
                    proxy.GetHardOwnerHandles().Add(CreateStringEntry(bmig.GetEntityAttribute(), bmig.GetRawValue()));
                    break;
                // Each size code starts a binary run. ReadBinaryChunks stores this size line,
                // merges every following 310 line into the target, and makes the first line with
                // another code pending. 092 and 160 both feed GetProxyData, and 093 and 161 both
                // feed GetObjectData.
                case CadEntityAttribute.Cad092:
                    m_nextDataLine = ReadBinaryChunks(proxy.GetProxyDataSize(),
                        proxy.GetProxyData(), CadEntityAttribute.Cad310);
                    break;
                case CadEntityAttribute.Cad160:
                    m_nextDataLine = ReadBinaryChunks(proxy.GetProxyDataSizeLong(),
                        proxy.GetProxyData(), CadEntityAttribute.Cad310);
                    break;
                case CadEntityAttribute.Cad093:
                    m_nextDataLine = ReadBinaryChunks(proxy.GetGraphicsDataSize(),
                        proxy.GetObjectData(), CadEntityAttribute.Cad310);
                    break;
                case CadEntityAttribute.Cad161:
                    m_nextDataLine = ReadBinaryChunks(proxy.GetGraphicsDataSizeLong(),
                        proxy.GetObjectData(), CadEntityAttribute.Cad310);
                    break;
                // The trailer size is followed by 311 lines rather than 310, and those go to
                // GetGraphicsData.
                case CadEntityAttribute.Cad162:
                    m_nextDataLine = ReadBinaryChunks(proxy.GetProxyDataTrailerSize(),
                        proxy.GetGraphicsData(), CadEntityAttribute.Cad311);
                    break;
            }
        }
    }

    /// <summary>
    /// The data changes only for 310 lines with a raw value inside the matching section; each one
    /// is merged into the stored bytes by dery.
    /// </summary>
    public override void VisitEntity12(CadVbaProject project)
    {
        if (GetSectionName() == StringTable.GetString(1522672933) && bmig.GetEntityAttribute() == CadEntityAttribute.Cad310 && bmig.GetRawValue() != null)
            project.SetData(dery(project.GetData(), bmig));
    }

    /// <summary>
    /// In the matching section, a run of Cad040 lines is read eagerly. Example: ten 040 lines and
    /// then a 090 give ten children and leave the 090 pending. Seventeen 040 lines give sixteen
    /// children plus the footer, and the line after the footer is not read.
    /// </summary>
    public override void VisitEntity13(CadSectionEntity section)
    {
        if (GetSectionName() == StringTable.GetString(1522675250) && bmig.GetEntityAttribute() == CadEntityAttribute.Cad040)
        {
            // The counter caps the children at 16. After each one, the next line is fetched so the
            // loop test sees it.
            for (int i = 0; i < 16 && bmig.GetEntityAttribute() == CadEntityAttribute.Cad040; i++)
            {
                CadDoubleProperty value = (CadDoubleProperty)CadAttributeFactory.aseg(bmig.GetEntityAttribute());
                value.twa(bmig);
                section.GetChildren3().Add(value);
                bmig = currentContext.GetHeader();
            }
            // A 17th consecutive 040 fills the footer and is consumed, so m_nextDataLine keeps its
            // previous value. Any other stop line is made pending.
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad040)
                section.GetFooter().twa(bmig);
            else
                m_nextDataLine = bmig;
        }
    }

    /// <summary>
    /// Each Cad011 in the matching section adds one 2D vertex. X comes from this line and Y from
    /// the very next line, whatever that line's code. The line after Y is read ahead and made
    /// pending.
    /// </summary>
    public override void VisitEntity17(CadEntity2 entity)
    {
        if (GetSectionName() == StringTable.GetString(1522672961) && bmig.GetEntityAttribute() == CadEntityAttribute.Cad011)
        {
            CadPoint2D point = new CadPoint2D(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021);
            point.SetX(bmig.AsDouble());
            bmig = currentContext.GetHeader();
            point.SetY(bmig.AsDouble());
            m_nextDataLine = currentContext.GetHeader();
            entity.GetVertices().Add(point);
        }
    }

    /// <summary>
    /// The section name alone picks one of four lists, and the current line object itself is
    /// appended. Every code, 100 included, is kept; lines in any other section are dropped.
    /// </summary>
    public override void VisitEntity15(CadTableContent content)
    {
        string sectionName = GetSectionName();
        if (sectionName == StringTable.GetString(1522685053))
        {
            content.GetBorders().Add(bmig);
        }
        else if (sectionName == StringTable.GetString(1522685032))
        {
            content.GetCells().Add(bmig);
        }
        else if (sectionName == StringTable.GetString(1522684994))
        {
            content.GetColumns().Add(bmig);
        }
        else if (sectionName == StringTable.GetString(1522684961))
        {
            content.GetRows().Add(bmig);
        }
    }

    /// <summary>
    /// In the section, every non-100 line becomes a value from CadAttributeFactory.aseg for its
    /// attribute. The value is passed the line through twa and appended in file order.
    /// </summary>
    public override void VisitEntity16(GeometryList list)
    {
        if (GetSectionName() == StringTable.GetString(1522687692) && bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            CadObjectBase value = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
            value.twa(bmig);
            list.Items().Add(value);
        }
    }

    /// <summary>
    /// Handles two run headers in the sun-study section. The header line's own value is not stored
    /// in either case.
    /// </summary>
    public override void VisitEntity14(CadSunStudy study)
    {
        if (GetSectionName() == StringTable.GetString(1522673659))
        {
            switch (bmig.GetEntityAttribute())
            {
                // After a 073, each following 290 line becomes a bool entry, and the first non-290
                // line is made pending. A 073 followed directly by another code therefore adds
                // nothing.
                case CadEntityAttribute.Cad073:
                    bmig = currentContext.GetHeader();
                    while (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
                    {
                        CadBoolEntry flag = (CadBoolEntry)CadAttributeFactory.aseg(bmig.GetEntityAttribute());
                        flag.twa(bmig);
                        study.GetItems().Add(flag);
                        bmig = currentContext.GetHeader();
                    }
                    m_nextDataLine = bmig;
                    break;
                // After a 091, the next two lines fill the primary and secondary attributes of one
                // new defaults entry, whatever their codes. The third line is read ahead and made
                // pending.
                case CadEntityAttribute.Cad091:
                    CadEntityDefaults defaults = new CadEntityDefaults();
                    bmig = currentContext.GetHeader();
                    defaults.GetPrimaryAttribute().twa(bmig);
                    bmig = currentContext.GetHeader();
                    defaults.GetSecondaryAttribute().twa(bmig);
                    m_nextDataLine = currentContext.GetHeader();
                    study.GetEntries().Add(defaults);
                    break;
            }
        }
    }

    /// <summary>
    /// In the matching section, each Cad330 line becomes a string entry. The cast needs aseg to
    /// return a CadStringEntry for Cad330.
    /// </summary>
    public override void VisitEntity18(CadSectionManager manager)
    {
        if (GetSectionName() == StringTable.GetString(1522673454) && bmig.GetEntityAttribute() == CadEntityAttribute.Cad330)
        {
            CadStringEntry entry = (CadStringEntry)CadAttributeFactory.aseg(bmig.GetEntityAttribute());
            entry.twa(bmig);
            manager.GetSectionList().Add(entry);
        }
    }

    /// <summary>
    /// A Cad091 in the section hands the rest of the block to CadEntityReader5, which starts from
    /// this line and returns the line it stopped on. That line is made pending, and the reader
    /// itself is kept as the settings.
    /// </summary>
    public override void VisitEntity19(SectionSettingsObject settings)
    {
        if (GetSectionName() == StringTable.GetString(1522673409) && bmig.GetEntityAttribute() == CadEntityAttribute.Cad091)
        {
            CadEntityReader5 reader = new CadEntityReader5();
            m_nextDataLine = reader.ReadEntityValues(bmig, currentContext);
            settings.SetSettings(reader);
        }
    }

    /// <summary>
    /// Runs the id-buffer step and the placeholder step first. Each step tests its own section
    /// string, and this method then tests a third. A non-100 line is stored by whichever of the
    /// three matches entryKey.
    /// </summary>
    public override void VisitEntity24(BlockMoveActionEntity action)
    {
        ReadIdBufferItems(action);
        ReadPlaceholderItems(action);
        if (GetSectionName() == StringTable.GetString(1522686166) && bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            CadObjectBase value = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
            value.twa(bmig);
            action.GetReferences().Add(value);
        }
    }

    /// <summary>
    /// Same three-step layout as VisitEntity24, with the last step feeding the rotate-action list.
    /// </summary>
    public override void VisitEntity25(BlockRotateActionObject action)
    {
        ReadIdBufferItems(action);
        ReadPlaceholderItems(action);
        if (GetSectionName() == StringTable.GetString(1522686002) && bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            CadObjectBase valueObject = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
            valueObject.twa(bmig);
            action.GetRotateActions().Add(valueObject);
        }
    }

    /// <summary>
    /// Shared by the block action and flip visitors. In the placeholder section, every non-100 line
    /// becomes an aseg value appended to the container's items; no further line is read.
    /// </summary>
    private void ReadPlaceholderItems(ItemContainerBase container)
    {
        if (GetSectionName() == StringTable.GetString(1522686152) && bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            CadObjectBase valueObject = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
            valueObject.twa(bmig);
            container.GetItems().Add(valueObject);
        }
    }

    /// <summary>
    /// Shared by most block-parameter and grip visitors. In the id-buffer section, every non-100
    /// line becomes an aseg value appended to the owner's path list. It never reads ahead, so the
    /// caller's bmig and pending line are unchanged.
    /// </summary>
    private void ReadIdBufferItems(PathListOwner owner)
    {
        if (GetSectionName() == StringTable.GetString(1522687732) && bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            CadObjectBase valueObject = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
            valueObject.twa(bmig);
            owner.GetPaths().Add(valueObject);
        }
    }

    /// <summary>
    /// Same layout as VisitEntity24, except that the value is built for every non-100 line before
    /// the section is tested. Outside the section, the new object is discarded.
    /// </summary>
    public override void VisitEntity22(BlockScaleActionObject action)
    {
        ReadIdBufferItems(action);
        ReadPlaceholderItems(action);
        if (bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            CadObjectBase valueObject = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
            valueObject.twa(bmig);
            if (GetSectionName() == StringTable.GetString(1522686118))
            {
                action.GetScaleActions().Add(valueObject);
            }
        }
    }

    /// <summary>
    /// Flip state: after the shared steps, non-100 lines in its own section go to GetItems4.
    /// </summary>
    public override void VisitEntity23(BlockFlipState state)
    {
        ReadIdBufferItems(state);
        ReadPlaceholderItems(state);
        if (GetSectionName() == StringTable.GetString(1522686939) && bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            CadObjectBase valueObject = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
            valueObject.twa(bmig);
            state.GetItems4().Add(valueObject);
        }
    }

    /// <summary>
    /// In the stretch section, each Cad331 starts a chain that EntityChainReader reads from this
    /// line. The line it returns is made pending, and the reader is stored as one item.
    /// </summary>
    public override void VisitEntity21(BlockStretchActionEntity action)
    {
        ReadIdBufferItems(action);
        ReadPlaceholderItems(action);
        if (GetSectionName() == StringTable.GetString(1522675886) && bmig.GetEntityAttribute() == CadEntityAttribute.Cad331)
        {
            EntityChainReader chain = new EntityChainReader();
            m_nextDataLine = chain.ReadEntityChain(bmig, currentContext);
            action.GetItems3().Add(chain);
        }
    }

    /// <summary>
    /// Three independent checks run on the same line. In the definition section, a 280 fills the
    /// handle only while the prompt text does not report IsLocked.
    /// </summary>
    public override void VisitEntity20(AttributeDefinitionEntity definition)
    {
        if (GetSectionName() == StringTable.GetString(1522676130) && bmig.GetEntityAttribute() == CadEntityAttribute.Cad280 && !definition.GetPromptText().IsLocked())
            definition.GetHandle().twa(bmig);
        // An MTEXT raw value, in any section, starts an embedded MText object read by ReadMText.
        // ReadMText also sets the pending line, while bmig stays on the MTEXT line for the next
        // check.
        if (bmig.GetRawValue() == CadConsts.CadEntityTypeName.MTEXT.ToString())
        {
            definition.SetExtendedData(ReadMText());
        }
        // The camera-data section string tested here is the same one that VisitEntity26 and
        // VisitEntity78 test. ReadCameraData may read ahead and set the pending line.
        if (GetSectionName() == StringTable.GetString(1522676096))
        {
            ReadCameraData(definition);
        }
    }

    /// <summary>
    /// Mirrors VisitEntity20 for attributes. A 280 fills the lock state only while the tag name
    /// does not report IsLocked, and then the MTEXT and camera-data checks follow on the same line.
    /// </summary>
    public override void VisitEntity26(CadAttribEntity attrib)
    {
        if (GetSectionName() == StringTable.GetString(1522676150) && bmig.GetEntityAttribute() == CadEntityAttribute.Cad280 && !attrib.GetTagName().IsLocked())
            attrib.GetLockStateRef().twa(bmig);
        if (bmig.GetRawValue() == CadConsts.CadEntityTypeName.MTEXT.ToString())
        {
            attrib.SetExtensionData(ReadMText());
        }
        if (GetSectionName() == StringTable.GetString(1522676096))
        {
            ReadCameraData(attrib);
        }
    }

    /// <summary>
    /// In the field-list section, each Cad330 handle is appended as a string entry tagged Cad330.
    /// </summary>
    public override void VisitEntity27(CadFieldListEntity fieldList)
    {
        if (GetSectionName() == StringTable.GetString(1522674019) && bmig.GetEntityAttribute() == CadEntityAttribute.Cad330)
        {
            fieldList.GetFields().Add(CreateStringEntry(CadEntityAttribute.Cad330, bmig.GetRawValue()));
        }
    }

    /// <summary>
    /// In this section, X codes open points and their Y and Z codes complete them. Example: 11, 21,
    /// 31, 12, 22 yields one vertex with X, Y and Z, and one auxiliary point with X and Y.
    /// </summary>
    public override void VisitEntity29(CadSectionEntity2 section)
    {
        if (GetSectionName() == StringTable.GetString(1522674411))
        {
            CadEntityAttribute code = bmig.GetEntityAttribute();
            switch (code)
            {
                case CadEntityAttribute.Cad011:
                    CadPoint point11 = new CadPoint();
                    point11.SetX(bmig.AsDouble());
                    section.GetVertices().Add(point11);
                    break;
                // 021 and 031 write to the last vertex, so they must follow a 011. The same holds
                // for 022 and 032 after a 012.
                case CadEntityAttribute.Cad021:
                    section.GetVertices()[section.GetVertices().Count - 1].SetY(bmig.AsDouble());
                    break;
                case CadEntityAttribute.Cad031:
                    section.GetVertices()[section.GetVertices().Count - 1].SetZ(bmig.AsDouble());
                    break;
                case CadEntityAttribute.Cad012:
                    CadPoint point12 = new CadPoint();
                    point12.SetX(bmig.AsDouble());
                    section.GetAuxiliaryPoints().Add(point12);
                    break;
                case CadEntityAttribute.Cad022:
                    section.GetAuxiliaryPoints()[section.GetAuxiliaryPoints().Count - 1].SetY(bmig.AsDouble());
                    break;
                case CadEntityAttribute.Cad032:
                    section.GetAuxiliaryPoints()[section.GetAuxiliaryPoints().Count - 1].SetZ(bmig.AsDouble());
                    break;
            }
        }
    }

    /// <summary>
    /// In the viewport section, a 090 only sets the clipped flag and its number is not kept. Each
    /// 331 adds one frozen layer name.
    /// </summary>
    public override void VisitEntity30(CadViewport viewport)
    {
        if (GetSectionName() == StringTable.GetString(1522672912))
        {
            CadEntityAttribute code = bmig.GetEntityAttribute();
            switch (code)
            {
                case CadEntityAttribute.Cad090:
                    viewport.SetIsClipped(true);
                    break;
                case CadEntityAttribute.Cad331:
                    CadStringEntry layerName = new CadStringEntry();
                    layerName.twa(bmig);
                    viewport.GetFrozenLayerNames().Add(layerName);
                    break;
            }
        }
    }

    /// <summary>
    /// A 290 line fills the version flag first. Once that flag reports IsLocked, later 290 lines go
    /// to the extra version flag.
    /// </summary>
    public override void VisitEntity37(CadNavisworksModelDef model)
    {
        if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
        {
            if (model.GetVersionFlag().IsLocked())
            {
                model.GetExtraVersionFlag().twa(bmig);
            }
            else
            {
                model.GetVersionFlag().twa(bmig);
            }
        }
    }

    /// <summary>
    /// Uses the same two-slot rule as VisitEntity37 for the environment flags.
    /// </summary>
    public override void VisitEntity38(CadRenderEnvironmentObject environment)
    {
        if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
        {
            if (environment.GetFlagsValue().IsLocked())
            {
                environment.GetSecondaryFlags().twa(bmig);
            }
            else
            {
                environment.GetFlagsValue().twa(bmig);
            }
        }
    }

    /// <summary>
    /// Two sections, each read as a fixed sequence of optional fields. Each step consumes the
    /// current line only if its code is the one expected at that position, and then fetches the
    /// next line. A missing field is skipped, and the next step tests the same line. The first line
    /// that no step took is made pending.
    /// </summary>
    public override void VisitEntity35(CadRenderSettingsObject settings)
    {
        if (entryKey == StringTable.GetString(1522687632) && bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                settings.GetValue090A().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad001)
            {
                settings.GetText001A().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
            {
                settings.GetFlag290A().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
            {
                settings.GetFlag290B().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
            {
                settings.GetFlag290C().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
            {
                settings.GetFlag290D().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad001)
            {
                settings.GetText001B().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad001)
            {
                settings.GetText001C().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                settings.GetValue090B().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
            {
                settings.GetFlag290E().twa(bmig);
                bmig = currentContext.GetHeader();
            }

            // Reached only inside the first section; the stop line is handed on.
            m_nextDataLine = bmig;
        }
        // Second section. Its sequence is 090, 070, 090, 090, 070, 070, 040, 040, 290, read with
        // the same skip-if-absent rule.
        if (entryKey == StringTable.GetString(1522686415) && bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                settings.GetValue090C().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad070)
            {
                settings.GetShort070A().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                settings.GetValue090D().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                settings.GetValue090E().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad070)
            {
                settings.GetShort070B().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad070)
            {
                settings.GetShort070C().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad040)
            {
                settings.GetReal040A().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad040)
            {
                settings.GetReal040B().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
            {
                settings.GetFlag290A().twa(bmig);
                bmig = currentContext.GetHeader();
            }

            m_nextDataLine = bmig;
        }
    }

    /// <summary>
    /// In its section, reads up to nine optional fields in the order 090, 090, 090, 290, 001, 090,
    /// 090, 290, 290. Each is consumed only when its code matches, and the first unmatched line is
    /// made pending. Example: 090 then 001 fills the layer attribute and the style attribute, and
    /// the line after the 001 is tested against the remaining steps.
    /// </summary>
    public override void VisitEntity34(CadRenderSettings2 settings)
    {
        if (entryKey == StringTable.GetString(1522686319) && bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                settings.GetLayerAttribute().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                settings.GetLineTypeAttribute().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                settings.GetColorAttribute().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
            {
                settings.GetThicknessAttribute().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad001)
            {
                settings.GetStyleAttribute().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                settings.GetPlotStyleAttribute().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                settings.GetMaterialAttribute().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
            {
                settings.GetScaleAttribute().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
            {
                settings.GetTransparencyAttribute().twa(bmig);
                bmig = currentContext.GetHeader();
            }

            m_nextDataLine = bmig;
        }
    }

    /// <summary>
    /// Uses the same optional-sequence rule for the environment: 090, 290, 290, 280, 280, 280, 040,
    /// 040, 040, 040, 290, 001. Example: 290, 280, 040 with no leading 090 fill the fog flag, the
    /// fog mode and the near fog density. The line after the 040 is then tested against the
    /// remaining steps.
    /// </summary>
    public override void VisitEntity33(CadRenderEnvironment environment)
    {
        if (entryKey == StringTable.GetString(1522687627) && bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                environment.GetFormatVersion().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
            {
                environment.GetFogEnabled().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
            {
                environment.GetFogBackgroundEnabled().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad280)
            {
                environment.GetFogMode().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad280)
            {
                environment.GetFogDepthMode().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad280)
            {
                environment.GetToneMode().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad040)
            {
                environment.GetFogDensityNear().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad040)
            {
                environment.GetFogDensityFar().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad040)
            {
                environment.GetFogNearDistance().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad040)
            {
                environment.GetFogFarDistance().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
            {
                environment.GetImageEnabled().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad001)
            {
                environment.GetEnvironmentName().twa(bmig);
                bmig = currentContext.GetHeader();
            }

            m_nextDataLine = bmig;
        }
    }

    /// <summary>
    /// entryKey picks one of three sections. None of them reads ahead, so the pending line is
    /// untouched.
    /// </summary>
    public override void VisitEntity32(CadProxyObject proxy)
    {
        string sectionName = entryKey;
        if (sectionName == StringTable.GetString(1522676318))
        {
            switch (bmig.GetEntityAttribute())
            {
                // 310 and 311 lines with a raw value are merged through dery into the main and the
                // auxiliary binary store respectively.
                case CadEntityAttribute.Cad310:
                    if (bmig.GetRawValue() != null)
                    {
                        proxy.SetBinaryData(dery(proxy.GetBinaryData(), bmig));
                    }
                    break;
                case CadEntityAttribute.Cad311:
                    if (bmig.GetRawValue() != null)
                    {
                        proxy.GetAuxBinaryData().SetBinaryValue(dery(proxy.GetAuxBinaryData().GetBinaryValue(), bmig));
                    }
                    break;
                // The four handle codes share one list, and each entry is created with the line's
                // own attribute.
                case CadEntityAttribute.Cad330:
                case CadEntityAttribute.Cad340:
                case CadEntityAttribute.Cad350:
                case CadEntityAttribute.Cad360:
                    proxy.GetExtraEntries().Add(CreateStringEntry(bmig.GetEntityAttribute(), bmig.GetRawValue()));
                    break;
            }
        }
        else if (sectionName == StringTable.GetString(1522687581))
        {
            // Any line in this section, whatever its code, sets the flag.
            proxy.SetIsFlagged(true);
        }
        else if (sectionName == StringTable.GetString(1522676654))
        {
            // In the reactor section, every non-100 line becomes an aseg value.
            if (bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
            {
                CadObjectBase valueItem = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
                valueItem.twa(bmig);
                proxy.GetReactors().Add(valueItem);
            }
        }
    }

    /// <summary>
    /// Uses the same optional-sequence rule as VisitEntity35, and its first section uses the same
    /// StringTable entry as VisitEntity35's first section. The slots are filled in the order the
    /// checks appear, which is not their numeric order: Slot06 is tested before Slot05, and Slot09
    /// before Slot08.
    /// </summary>
    public override void VisitEntity36(CadEntityDefaults2 defaults)
    {
        if (entryKey == StringTable.GetString(1522687632) && bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            // Example: 090, 290, 001 fill Slot01, then Slot03, then Slot09. The line after the 001
            // is then tested against Slot08 and Slot04.
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                defaults.GetCode090Slot01().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad001)
            {
                defaults.GetCode001Slot02().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
            {
                defaults.GetCode290Slot03().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
            {
                defaults.GetCode290Slot06().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
            {
                defaults.GetCode290Slot05().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
            {
                defaults.GetCode290Slot07().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad001)
            {
                defaults.GetCode001Slot09().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad001)
            {
                defaults.GetCode001Slot08().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                defaults.GetCode090Slot04().twa(bmig);
                bmig = currentContext.GetHeader();
            }

            // The stop line of the first section is made pending.
            m_nextDataLine = bmig;
        }

        // Second section: a long fixed sequence ending at Slot53, in which each step consumes at
        // most one line.
        if (entryKey == StringTable.GetString(1522686383) && bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                defaults.GetCode090Slot10().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                defaults.GetCode090Slot11().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                defaults.GetCode090Slot12().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            // Example: four 090 lines in a row fill Slot10, Slot11 and Slot12. The fourth then
            // passes every step in between and lands in Slot22.
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad070)
            {
                defaults.GetCode070Slot13().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad040)
            {
                defaults.GetCode040Slot14().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad040)
            {
                defaults.GetCode040Slot15().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad040)
            {
                defaults.GetCode040Slot16().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad040)
            {
                defaults.GetCode040Slot17().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad040)
            {
                defaults.GetCode040Slot18().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad040)
            {
                defaults.GetCode040Slot19().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad070)
            {
                defaults.GetCode070Slot20().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
            {
                defaults.GetCode290Slot21().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
            {
                defaults.GetCode290Slot23().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                defaults.GetCode090Slot22().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                defaults.GetCode090Slot24().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                defaults.GetCode090Slot25().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
            {
                defaults.GetCode290Slot26().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                defaults.GetCode090Slot27().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
            {
                defaults.GetCode290Slot28().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad040)
            {
                defaults.GetCode040Slot29().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                defaults.GetCode090Slot30().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                defaults.GetCode090Slot31().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                defaults.GetCode090Slot32().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                defaults.GetCode090Slot33().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
            {
                defaults.GetCode290Slot34().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                defaults.GetCode090Slot35().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
            {
                defaults.GetCode290Slot36().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
            {
                defaults.GetCode290Slot37().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
            {
                defaults.GetCode290Slot38().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad040)
            {
                defaults.GetCode040Slot39().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad040)
            {
                defaults.GetCode040Slot40().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad040)
            {
                defaults.GetCode040Slot41().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad070)
            {
                defaults.GetCode070Slot42().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad070)
            {
                defaults.GetCode070Slot43().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad040)
            {
                defaults.GetCode040Slot44().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad070)
            {
                defaults.GetCode070Slot45().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad070)
            {
                defaults.GetCode070Slot46().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
            {
                defaults.GetCode290Slot47().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad001)
            {
                defaults.GetCode001Slot48().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                defaults.GetCode090Slot49().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad070)
            {
                defaults.GetCode070Slot50().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                defaults.GetCode090Slot51().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
            {
                defaults.GetCode290Slot52().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad040)
            {
                defaults.GetCode040Slot53().twa(bmig);
                bmig = currentContext.GetHeader();
            }

            // Whatever line the second sequence stopped on is made pending.
            m_nextDataLine = bmig;
        }
    }

    /// <summary>
    /// In the table section, the five handle codes each feed their own list.
    /// </summary>
    public override void VisitEntity39(CadTable table)
    {
        if (entryKey == StringTable.GetString(1522673076))
        {
            switch (bmig.GetEntityAttribute())
            {
                case CadEntityAttribute.Cad331:
                    table.GetItemsA().Add(CreateStringEntry(CadEntityAttribute.Cad331, bmig.GetRawValue()));
                    break;
                case CadEntityAttribute.Cad360:
                    table.GetItemsB().Add(CreateStringEntry(CadEntityAttribute.Cad360, bmig.GetRawValue()));
                    break;
                case CadEntityAttribute.Cad350:
                    table.GetItemsC().Add(CreateStringEntry(CadEntityAttribute.Cad350, bmig.GetRawValue()));
                    break;
                case CadEntityAttribute.Cad340:
                    table.GetItemsD().Add(CreateStringEntry(CadEntityAttribute.Cad340, bmig.GetRawValue()));
                    break;
                case CadEntityAttribute.Cad330:
                    table.GetItemsE().Add(CreateStringEntry(CadEntityAttribute.Cad330, bmig.GetRawValue()));
                    break;
                // A 092 starts a block that CadEntityStore.AssignEntities reads from this line.
                // The line it returns is made pending, and the store is appended.
                case CadEntityAttribute.Cad092:
                    CadEntityStore store = new CadEntityStore();
                    m_nextDataLine = store.AssignEntities(bmig, currentContext);
                    table.GetEntities().Add(store);
                    break;
            }
        }
    }

    /// <summary>
    /// Handles three codes in the spatial-filter section.
    /// </summary>
    public override void VisitEntity40(CadSpatialFilter filter)
    {
        if (entryKey == StringTable.GetString(1522675297))
        {
            switch (bmig.GetEntityAttribute())
            {
                // A 010 makes a clip point. X comes from this line and Y from the next line,
                // whatever its code. The line after that is read ahead and made pending.
                case CadEntityAttribute.Cad010:
                    CadPoint2D point = new CadPoint2D(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020);
                    point.SetX(bmig.AsDouble());
                    bmig = currentContext.GetHeader();
                    point.SetY(bmig.AsDouble());
                    m_nextDataLine = currentContext.GetHeader();

                    filter.GetClipPoints().Add(point);
                    break;
                // A 072 whose value is not 1 is ignored. When it is 1, the next line fills the
                // thickness and the line after it is made pending.
                case CadEntityAttribute.Cad072:
                    if (bmig.AsShort() != 1)
                        break;
                    bmig = currentContext.GetHeader();
                    filter.GetThickness().twa(bmig);
                    m_nextDataLine = currentContext.GetHeader();
                    break;
                // Each 040 appends one scale value; no line is read ahead.
                case CadEntityAttribute.Cad040:
                    CadDoubleProperty scale = new CadDoubleProperty(CadEntityAttribute.Cad040);
                    scale.SetValue(bmig.AsDouble());
                    filter.GetScaleList().Add(scale);
                    break;
            }
        }
    }

    public override void VisitEntity41(LightListEntity lights)
    {
        if (entryKey == StringTable.GetString(1522687696))
        {
            switch (bmig.GetEntityAttribute())
            {
                // The stored entries are tagged Cad330 and Cad340, not with the line's own 005 and
                // 001 attributes.
                case CadEntityAttribute.Cad005:
                    lights.GetPrimaryItems().Add(CreateStringEntry(CadEntityAttribute.Cad330, bmig.GetRawValue()));
                    break;
                case CadEntityAttribute.Cad001:
                    lights.GetSecondaryItems().Add(CreateStringEntry(CadEntityAttribute.Cad340, bmig.GetRawValue()));
                    break;
                // The first 90 fills the primary attribute. Only an immediately following second
                // 90 fills the secondary one, and the first line not used here is handed on.
                case CadEntityAttribute.Cad090:
                    lights.GetPrimaryAttribute().twa(bmig);
                    bmig = currentContext.GetHeader();

                    if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
                    {
                        lights.GetSecondaryAttribute().twa(bmig);
                        bmig = currentContext.GetHeader();
                    }
                    m_nextDataLine = bmig;
                    break;
            }
        }
    }

    /// <summary>
    /// In the group section, each 008 line is added as an object entry.
    /// </summary>
    public override void VisitEntity42(CadGroupEntity group)
    {
        if (entryKey == StringTable.GetString(1522686812) && bmig.GetEntityAttribute() == CadEntityAttribute.Cad008)
        {
            group.GetObjects().Add(CreateStringEntry(CadEntityAttribute.Cad008, bmig.GetRawValue()));
        }
    }

    /// <summary>
    /// Acts only in the image section; no line is read ahead, so the pending line is untouched.
    /// </summary>
    public override void VisitEntity43(EldeTixEntity image)
    {
        if (GetSectionName() == StringTable.GetString(1522676884))
        {
            switch (bmig.GetEntityAttribute())
            {
                // Each 14 starts a new point holding X. Its matching 24 then sets Y on that point.
                case CadEntityAttribute.Cad014:
                    CadPoint2D point = new CadPoint2D();
                    point.SetX(bmig.AsDouble());
                    image.GetClipVertices().Add(point);
                    break;
                // A 024 whose value is zero, meaning its magnitude is no larger than
                // double.Epsilon (the smallest positive double), is skipped, so that point keeps
                // the Y it was built with. Any other value, however small, is set. Example: 0.0 is
                // skipped, while 1e-300 is stored.
                case CadEntityAttribute.Cad024:
                    if (Math.Abs(bmig.AsDouble()) > double.Epsilon)
                        image.GetClipVertices()[image.GetClipVertices().Count - 1].SetY(bmig.AsDouble());
                    break;
            }
        }
    }

    /// <summary>
    /// In the graph section, every non-100 line object is appended to the node list as it is.
    /// </summary>
    public override void VisitEntity05(EvaluationGraphObject graph)
    {
        if (GetSectionName() == StringTable.GetString(1522687522) && bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            graph.GetGraphNodes().Add(bmig);
        }
    }

    /// <summary>
    /// Handles four codes, with no section check.
    /// </summary>
    public override void VisitEntity44(HatchEntity hatch)
    {
        switch (bmig.GetEntityAttribute())
        {
            // A 098 gives the row count. For each row, two more lines are read: X is taken only if
            // the first is 010, and Y only if the second is 020, and a point is added either way.
            // Nothing is made pending, so the last line read here is consumed. Example: 098 = 2
            // reads four lines and adds two points.
            case CadEntityAttribute.Cad098:
                hatch.SetRows(bmig.AsInt());
                for (int i = 0; i < hatch.GetRows(); i++)
                {
                    CadPoint2D point = new CadPoint2D();
                    bmig = currentContext.GetHeader();
                    if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad010)
                        point.SetX(bmig.AsDouble());
                    bmig = currentContext.GetHeader();
                    if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad020)
                        point.SetY(bmig.AsDouble());
                    hatch.GetItems().Add(point);
                }
                break;
            // A 091 gives a count of nested lists. The line after the count goes to the first
            // EntityReader, and each reader returns the line it stopped on for the next one. The
            // final line is made pending. With a count of 0, the line after the count is made
            // pending.
            case CadEntityAttribute.Cad091:
                {
                    int count = bmig.AsInt();
                    bmig = currentContext.GetHeader();
                    for (int j = 0; j < count; j++)
                    {
                        EntityReader reader = new EntityReader();
                        bmig = reader.ReadEntities(currentContext, bmig);
                        hatch.GetLists().Add(reader);
                    }

                    m_nextDataLine = bmig;
                }
                break;
            // A 078 reads GetStyle() entries. Each entry takes a fresh line and passes it, with
            // the context, to ctui on a new kpn, and that line is recorded as pending. When
            // GetStyle() is zero, nothing is read and the pending line is unchanged.
            case CadEntityAttribute.Cad078:
                for (int k = 0; k < hatch.GetStyle(); k++)
                {
                    kpn item = new kpn();
                    bmig = currentContext.GetHeader();
                    item.ctui(bmig, currentContext);
                    hatch.GetEntries().Add(item);
                    m_nextDataLine = bmig;
                }
                break;
            // A 463 hands the lines from here on to NullableAttributeCapture, and the stop line it
            // returns is made pending.
            case CadEntityAttribute.Cad463:
                NullableAttributeCapture capture = new NullableAttributeCapture();
                m_nextDataLine = capture.CaptureAttributes(bmig, currentContext);
                hatch.GetTables().Add(capture);
                break;
        }
    }

    /// <summary>
    /// In the section, scalar codes fill single properties, so a repeated code overwrites the
    /// earlier value. 331 and 360 handles append to lists.
    /// </summary>
    public override void VisitEntity45(CadEntity3 entity)
    {
        if (GetSectionName() == StringTable.GetString(1522672751))
        {
            switch (bmig.GetEntityAttribute())
            {
                case CadEntityAttribute.Cad001:
                    entity.GetHandle().twa(bmig);
                    break;
                case CadEntityAttribute.Cad096:
                    entity.GetScale().twa(bmig);
                    break;
                case CadEntityAttribute.Cad095:
                    entity.GetElevation().twa(bmig);
                    break;
                case CadEntityAttribute.Cad094:
                    entity.GetThickness().twa(bmig);
                    break;
                case CadEntityAttribute.Cad092:
                    entity.GetLineWeight().twa(bmig);
                    break;
                case CadEntityAttribute.Cad091:
                    entity.GetColorIndex().twa(bmig);
                    break;
                case CadEntityAttribute.Cad300:
                    entity.GetMaterial().twa(bmig);
                    break;
                case CadEntityAttribute.Cad331:
                    entity.GetChildHandles().Add(CreateStringEntry(bmig.GetEntityAttribute(), bmig.GetRawValue()));
                    break;
                case CadEntityAttribute.Cad360:
                    entity.GetVertexHandles().Add(CreateStringEntry(bmig.GetEntityAttribute(), bmig.GetRawValue()));
                    break;
                case CadEntityAttribute.Cad090:
                    entity.GetFlags().twa(bmig);
                    break;
                // 006 and 007 both start a CadEntityMap read from this line, and the line that
                // Resolve returns is made pending.
                case CadEntityAttribute.Cad006:
                case CadEntityAttribute.Cad007:
                    CadEntityMap map = new CadEntityMap();
                    m_nextDataLine = map.Resolve(bmig, currentContext);
                    entity.GetExtendedData().Add(map);
                    break;
            }
        }
    }

    /// <summary>
    /// Point codes read pairs, and the integer codes 097, 098 and 099 append one entry each without
    /// reading ahead.
    /// </summary>
    public override void VisitEntity46(GeoDataEntity geoData)
    {
        if (GetSectionName() == StringTable.GetString(1522674003))
        {
            CadPoint2D point;
            switch (bmig.GetEntityAttribute())
            {
                // 013 and 014 each read a pair. This line gives X and the next line gives Y,
                // whatever its code; the line after that is made pending. 013 pairs go to the
                // design points and 014 pairs to the source points.
                case CadEntityAttribute.Cad013:
                    point = new CadPoint2D(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023);
                    point.GetXSource().twa(bmig);
                    bmig = currentContext.GetHeader();
                    point.GetYSource().twa(bmig);
                    bmig = currentContext.GetHeader();
                    geoData.GetDesignPoints2D().Add(point);
                    m_nextDataLine = bmig;
                    break;
                case CadEntityAttribute.Cad014:
                    point = new CadPoint2D(CadEntityAttribute.Cad014, CadEntityAttribute.Cad024);
                    point.GetXSource().twa(bmig);
                    bmig = currentContext.GetHeader();
                    point.GetYSource().twa(bmig);
                    bmig = currentContext.GetHeader();
                    geoData.GetSourcePoints2D().Add(point);
                    m_nextDataLine = bmig;
                    break;
                case CadEntityAttribute.Cad097:
                    geoData.GetLabels().Add(CreateIntEntry(CadEntityAttribute.Cad097, bmig.AsInt()));
                    break;
                case CadEntityAttribute.Cad098:
                    geoData.GetDescriptions().Add(CreateIntEntry(CadEntityAttribute.Cad098, bmig.AsInt()));
                    break;
                case CadEntityAttribute.Cad099:
                    geoData.GetTags().Add(CreateIntEntry(CadEntityAttribute.Cad099, bmig.AsInt()));
                    break;
            }
        }
    }

    /// <summary>
    /// Uses the same section string and rules as the dictionaries; ReadNamedEntries does the work.
    /// </summary>
    public override void VisitEntity81(TextEntity text)
    {
        ReadNamedEntries(text);
    }

    /// <summary>
    /// In the dictionary section, 003 lines add names and 350 or 360 lines add handle values. Names
    /// and values go to two separate lists in file order, and 100 lines are ignored.
    /// </summary>
    public override void VisitEntity47(DictionaryObject dictionary)
    {
        if (GetSectionName() == StringTable.GetString(1522676276) && bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad003)
                dictionary.GetNames().Add(bmig.AsString());
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad350 || bmig.GetEntityAttribute() == CadEntityAttribute.Cad360)
            {
                CadStringEntry entry = (CadStringEntry)CadAttributeFactory.aseg(bmig.GetEntityAttribute());
                entry.twa(bmig);
                dictionary.GetValues().Add(entry);
            }
        }
    }

    /// <summary>
    /// Same named-entry handling as VisitEntity81.
    /// </summary>
    public override void VisitEntity48(DataDictionaryObject dictionary)
    {
        ReadNamedEntries(dictionary);
    }

    /// <summary>
    /// No section check: 008 strings, 360 handles and 090 integers each go to their own list.
    /// </summary>
    public override void VisitEntity49(CadLayerRecord layer)
    {
        switch (bmig.GetEntityAttribute())
        {
            case CadEntityAttribute.Cad008:
                layer.GetEntries().Add(CreateStringEntry(CadEntityAttribute.Cad008, bmig.GetRawValue()));
                break;
            case CadEntityAttribute.Cad360:
                layer.GetSubEntries().Add(CreateStringEntry(CadEntityAttribute.Cad360, bmig.GetRawValue()));
                break;
            case CadEntityAttribute.Cad090:
                layer.GetExtras().Add(CreateIntEntry(CadEntityAttribute.Cad090, bmig.AsInt()));
                break;
        }
    }

    /// <summary>
    /// In the id-buffer section, each 330 handle is appended.
    /// </summary>
    public override void VisitEntity50(CadIdBufferObject buffer)
    {
        if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad330 && GetSectionName() == StringTable.GetString(1522675560))
        {
            buffer.GetItems().Add(CreateStringEntry(CadEntityAttribute.Cad330, bmig.GetRawValue()));
        }
    }

    /// <summary>
    /// 002 and the binary codes are handled in every section; other codes only in the camera-data
    /// section.
    /// </summary>
    public override void VisitEntity78(XRecordEntity record)
    {
        switch (bmig.GetEntityAttribute())
        {
            // A 002 hands reading to EntityGroupReader with the context, this line and the section
            // name. The line it returns becomes both bmig and the pending line.
            case CadEntityAttribute.Cad002:
                EntityGroupReader entityWithHandle = new EntityGroupReader();
                bmig = entityWithHandle.ReadGroup(currentContext, bmig, entryKey);
                record.GetBlocks().Add(entityWithHandle);
                m_nextDataLine = bmig;
                break;
            // 310 and 311 lines are merged through dery into the payload and the extra payload
            // respectively.
            case CadEntityAttribute.Cad310:
                record.GetPayload().SetBinaryValue(dery(record.GetPayload().GetBinaryValue(), bmig));
                break;
            case CadEntityAttribute.Cad311:
                record.GetExtraPayload().SetBinaryValue(dery(record.GetExtraPayload().GetBinaryValue(), bmig));
                break;
            // In the camera-data section, any other line except 280 and 100 is appended as it is
            // to the child list.
            default:
                if (GetSectionName() == StringTable.GetString(1522676096) && bmig.GetEntityAttribute() != CadEntityAttribute.Cad280
                                                                          && bmig.GetEntityAttribute() != CadEntityAttribute.Cad100
                                                                          && bmig.GetEntityAttribute() != CadEntityAttribute.Cad310
                                                                          && bmig.GetEntityAttribute() != CadEntityAttribute.Cad311)
                {
                    record.GetChildren4().Add(bmig);
                }
                break;
        }
    }

    /// <summary>
    /// In the association section, each 001 starts a CadEntityReader4 read from this line. Its
    /// returned line is made pending, and the reader goes into the list from bqfv.
    /// </summary>
    public override void VisitEntity79(CadDimAssociation association)
    {
        if (GetSectionName() == StringTable.GetString(1522673050) && bmig.GetEntityAttribute() == CadEntityAttribute.Cad001)
        {
            CadEntityReader4 reader = new CadEntityReader4();
            m_nextDataLine = reader.ReadEntity(bmig, currentContext);
            association.bqfv().Add(reader);
        }
    }

    /// <summary>
    /// Adds one group per call in the break-data section.
    /// </summary>
    public override void VisitEntity80(CadBreakData breakData)
    {
        if (GetSectionName() == StringTable.GetString(1522686717))
        {
            // The current line is skipped rather than stored; collection starts with the line
            // after it.
            bmig = currentContext.GetHeader();
            List<CadObjectBase> items = new List<CadObjectBase>();
            // Every line up to a 000 or 100 attribute becomes an aseg value. Example: trigger,
            // 090, 330, 100 gives a group of two values with the 100 pending. If the next line is
            // already 000, an empty group is added.
            while (bmig.GetEntityAttribute() != CadEntityAttribute.Cad000 && bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
            {
                CadObjectBase value = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
                value.twa(bmig);
                items.Add(value);
                bmig = currentContext.GetHeader();
            }

            // The stop line was taken but not stored, so it is made pending.
            breakData.Groups().Add(items);
            m_nextDataLine = bmig;
        }
    }

    /// <summary>
    /// The cast requires aseg to return a CadStringEntry for the given attribute; otherwise it
    /// throws InvalidCastException.
    /// </summary>
    private CadStringEntry CreateStringEntry(CadEntityAttribute attribute, string value)
    {
        CadStringEntry entry = (CadStringEntry)CadAttributeFactory.aseg(attribute);
        entry.SetValue(value);
        return entry;
    }

    /// <summary>
    /// Same as CreateStringEntry, but for 32-bit integer entries; the cast needs aseg to return a
    /// CadInt32EntityProperty.
    /// </summary>
    private CadInt32EntityProperty CreateIntEntry(CadEntityAttribute attribute, int value)
    {
        CadInt32EntityProperty entry = (CadInt32EntityProperty)CadAttributeFactory.aseg(attribute);
        entry.SetValue(value);
        return entry;
    }

    /// <summary>
    /// A 001 starts a text run collected by ReadTextLines, and the line after the run is made
    /// pending.
    /// </summary>
    public override void VisitEntity01(Solid3DEntity solid)
    {
        if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad001)
        {
            m_nextDataLine = ReadTextLines(solid, bmig);
        }
    }

    /// <summary>
    /// One call may handle several blocks. Each block leaves its stop line in bmig, and the blocks
    /// below test that same line.
    /// </summary>
    public override void VisitEntity56(CadMeshEntity mesh)
    {
        // The first 092 fills LineTypeName2. A 092 met once that name reports IsLocked fills the
        // tag name instead, reads the following run of 090s as nested entities, and then returns
        // with the stop line pending.
        if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad092)
        {
            if (mesh.GetLineTypeName2().IsLocked())
            {
                mesh.GetTagName().twa(bmig);
                bmig = currentContext.GetHeader();
                while (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
                {
                    mesh.GetNestedEntities().Add(CreateIntEntry(CadEntityAttribute.Cad090, bmig.AsInt()));
                    bmig = currentContext.GetHeader();
                }

                m_nextDataLine = bmig;
                return;
            }
            else
                mesh.GetLineTypeName2().twa(bmig);
        }

        // A 010 opens a vertex with Y and Z at 0, and 020 and 030 then set them on the last
        // vertex, so they need a preceding 010.
        if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad010)
        {
            double x = bmig.AsDouble();
            mesh.GetVertices().Add(new CadPoint(x, 0d, 0d));
        }

        if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad020)
        {
            mesh.GetVertices()[mesh.GetVertices().Count - 1].SetY(bmig.AsDouble());
        }

        if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad030)
        {
            mesh.GetVertices()[mesh.GetVertices().Count - 1].SetZ(bmig.AsDouble());
        }

        // A 093 is followed by a run of 090 face sizes. Example: 093, 090, 090, 094, 090, 095,
        // 140, 008 fills two face sizes; the 094 block then adds one edge size and the 095 block
        // one point, leaving 008 pending, all in one call.
        if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad093)
        {
            mesh.GetTextStyleName().twa(bmig);
            bmig = currentContext.GetHeader();
            while (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                mesh.GetFaceSizes().Add(bmig.AsInt());
                bmig = currentContext.GetHeader();
            }

            m_nextDataLine = bmig;
        }

        // A 094 reads its run of 090 edge sizes in the same way.
        if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad094)
        {
            mesh.GetPlotStyleName2().twa(bmig);
            bmig = currentContext.GetHeader();
            while (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                mesh.GetEdgeSizes().Add(bmig.AsInt());
                bmig = currentContext.GetHeader();
            }

            m_nextDataLine = bmig;
        }

        // A 095 reads a run of 140 values as double properties. If that run stops on a 090, the
        // 090 block below takes it as the color name.
        if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad095)
        {
            mesh.GetMaterialName2().twa(bmig);
            bmig = currentContext.GetHeader();
            while (bmig.GetEntityAttribute() == CadEntityAttribute.Cad140)
            {
                CadDoubleProperty v1 = new CadDoubleProperty(CadEntityAttribute.Cad140);
                v1.twa(bmig);
                mesh.GetPoints().Add(v1);
                bmig = currentContext.GetHeader();
            }

            m_nextDataLine = bmig;
        }

        // A 090 fills the color name and is followed by a run of 091 values appended as
        // sub-entities. This block is reached either directly or from a 095 run that stopped on a
        // 090.
        if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
        {
            mesh.GetColorName().twa(bmig);
            bmig = currentContext.GetHeader();
            while (bmig.GetEntityAttribute() == CadEntityAttribute.Cad091)
            {
                CadInt32EntityProperty v = new CadInt32EntityProperty(CadEntityAttribute.Cad091);
                v.twa(bmig);
                mesh.GetSubEntities().Add(v);
                bmig = currentContext.GetHeader();
            }

            m_nextDataLine = bmig;
        }
    }

    /// <summary>
    /// Acts on a 100 line whose raw value equals one StringTable entry. A CadEntityReader2 named
    /// with that value and Cad100 is passed to AcceptPrimary on the object from cttp, and the
    /// reader's current group afterwards is made pending.
    /// </summary>
    public override void VisitEntity51(kpl entity)
    {
        if (bmig.GetCode() == 100 && bmig.GetRawValue() == StringTable.GetString(1522674309))
        {
            CadEntityReader2 reader = new CadEntityReader2(currentContext, bmig.GetRawValue(), CadEntityAttribute.Cad100);
            entity.cttp().AcceptPrimary(reader);
            m_nextDataLine = reader.CurrentGroup();
        }
    }

    /// <summary>
    /// In the dimension section, 331 and 441 handles go to two lists.
    /// </summary>
    public override void VisitEntity74(DimensionEntity2 dimension)
    {
        if (entryKey == StringTable.GetString(1522672091))
        {
            switch (bmig.GetEntityAttribute())
            {
                case CadEntityAttribute.Cad331:
                    dimension.GetHandleList().Add(CreateStringEntry(CadEntityAttribute.Cad331, bmig.GetRawValue()));
                    break;
                case CadEntityAttribute.Cad441:
                    dimension.GetHandleListB().Add(CreateStringEntry(CadEntityAttribute.Cad441, bmig.GetRawValue()));
                    break;
            }
        }
    }

    /// <summary>
    /// No section check, and each code appends one value to its list. 046, 044 and 045 also record
    /// the index of the last 074 entry seen, or -1 if there is none. Example: after two 074 lines,
    /// a 046 records index 1.
    /// </summary>
    public override void VisitEntity52(CadEntityRecord2 record)
    {
        switch (bmig.GetEntityAttribute())
        {
            case CadEntityAttribute.Cad049:
                CadDoubleProperty attribute = new CadDoubleProperty(CadEntityAttribute.Cad049);
                attribute.SetValue(bmig.AsDouble());
                record.GetAttributes().Add(attribute);
                break;
            case CadEntityAttribute.Cad074:
                CadShortEntry ancestor = new CadShortEntry(CadEntityAttribute.Cad074);
                ancestor.SetValue(bmig.AsShort());
                record.GetAncestors().Add(ancestor);
                break;
            case CadEntityAttribute.Cad075:
                CadShortEntry layer = new CadShortEntry(CadEntityAttribute.Cad075);
                layer.SetValue(bmig.AsShort());
                record.GetLayers().Add(layer);
                break;
            case CadEntityAttribute.Cad340:
                CadStringEntry block = new CadStringEntry(CadEntityAttribute.Cad340);
                block.SetValue(bmig.GetRawValue());
                record.GetBlocks2().Add(block);
                break;
            case CadEntityAttribute.Cad046:
                CadDoubleProperty controlPoint = new CadDoubleProperty(CadEntityAttribute.Cad046);
                controlPoint.SetValue(bmig.AsDouble());
                record.GetVertexIndices().Add(record.GetAncestors().Count - 1);
                record.GetControlPoints().Add(controlPoint);
                break;
            case CadEntityAttribute.Cad050:
                CadDoubleProperty tangent = new CadDoubleProperty(CadEntityAttribute.Cad050);
                tangent.SetValue(bmig.AsDouble());
                record.GetTangents().Add(tangent);
                break;
            case CadEntityAttribute.Cad044:
                CadDoubleProperty point = new CadDoubleProperty(CadEntityAttribute.Cad044);
                point.SetValue(bmig.AsDouble());
                record.GetFaceIndices().Add(record.GetAncestors().Count - 1);
                record.GetPoints().Add(point);
                break;
            case CadEntityAttribute.Cad045:
                CadDoubleProperty segment = new CadDoubleProperty(CadEntityAttribute.Cad045);
                segment.SetValue(bmig.AsDouble());
                record.GetEdgeIndices().Add(record.GetAncestors().Count - 1);
                record.GetSegments().Add(segment);
                break;
            case CadEntityAttribute.Cad009:
                CadStringEntry group = new CadStringEntry(CadEntityAttribute.Cad009);
                group.SetValue(bmig.GetRawValue());
                record.GetGroups().Add(group);
                break;
        }

        // Nothing is read ahead here, so the pending line is cleared after every call.
        m_nextDataLine = null;
    }

    /// <summary>
    /// Pending is cleared first; only the 066 case sets it again.
    /// </summary>
    public override void VisitEntity53(CadPolyline2 polyline)
    {
        m_nextDataLine = null;
        CadEntityAttribute attribute = (CadEntityAttribute)bmig.GetCode();
        switch (attribute)
        {
            // A 010 adds a vertex with Y at 0 and a fresh 042 property beside it, so the vertex
            // ids stay index-aligned with the vertices. A later 042 replaces the entry at the last
            // vertex's index.
            case CadEntityAttribute.Cad010:
                polyline.GetVertices().Add(new CadPoint2D(bmig.AsDouble(), 0d));
                polyline.GetVertexIds().Add(new CadDoubleProperty(CadEntityAttribute.Cad042));
                break;
            case CadEntityAttribute.Cad020:
                polyline.GetVertices()[polyline.GetVertices().Count - 1].SetY(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad040:
                CadDoubleProperty bulge = new CadDoubleProperty(CadEntityAttribute.Cad040);
                bulge.SetValue(bmig.AsDouble());
                polyline.GetBulges().Add(bulge);
                break;
            case CadEntityAttribute.Cad041:
                CadDoubleProperty width = new CadDoubleProperty(CadEntityAttribute.Cad041);
                width.SetValue(bmig.AsDouble());
                polyline.GetWidths().Add(width);
                break;
            // Needs a preceding 010, because it writes at the vertex count minus one.
            case CadEntityAttribute.Cad042:
                CadDoubleProperty vertexId = new CadDoubleProperty(CadEntityAttribute.Cad042);
                vertexId.SetValue(bmig.AsDouble());
                polyline.GetVertexIds()[polyline.GetVertices().Count - 1] = vertexId;
                break;
            case CadEntityAttribute.Cad043:
                polyline.SetConstantWidth(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad038:
                polyline.SetElevation(bmig.AsDouble());
                break;
            // A 066 runs a loop that stops on the terminator string or on a Cad000 attribute, and
            // the stop line is made pending.
            case CadEntityAttribute.Cad066:
                bool inside = false;
                while (bmig.GetRawValue() != StringTable.GetString(1522684958) && bmig.GetEntityAttribute() != CadEntityAttribute.Cad000)
                {
                    if (bmig.GetCode() == 0 && inside)
                        inside = false;

                    // A 66 whose value is not 1 ends the loop after one more line is read, so that
                    // next line becomes pending.
                    if (bmig.GetCode() == 66 && bmig.AsShort() != 1)
                    {
                        bmig = currentContext.GetHeader();
                        break;
                    }

                    // A VERTEX raw value switches the loop into vertex mode for the lines that
                    // follow.
                    if (bmig.GetRawValue() == CadConsts.CadEntityTypeName.VERTEX.ToString())
                        inside = true;

                    // Before vertex mode, each non-66 line is handled by re-entering this method
                    // on the same line; the 66 test keeps the recursion out of this loop. The
                    // recursion clears the pending line, which is set again after the loop.
                    if (!inside && bmig.GetCode() != 66)
                        VisitEntity53(polyline);

                    // Flags are set only outside vertex mode. Inside it, a 10 adds a vertex and
                    // raises the vertex count by one, and a 20 sets the last vertex's Y.
                    int code = bmig.GetCode();
                    if (code == 70 && !inside)
                        polyline.SetFlags((CadPolylineFlags)bmig.AsShort());
                    if (code == 10 && inside)
                    {
                        double x = bmig.AsDouble();
                        int count = polyline.GetVertexCount();
                        polyline.SetVertexCount(count + 1);
                        polyline.GetVertices().Add(new CadPoint2D(x, 0d));
                    }
                    if (code == 20 && inside)
                        polyline.GetVertices()[polyline.GetVertices().Count - 1].SetY(bmig.AsDouble());

                    bmig = currentContext.GetHeader();
                }

                m_nextDataLine = bmig;
                break;
        }
    }

    /// <summary>
    /// Pending is cleared on entry and set only at the end of the 066 case. Scalar codes overwrite
    /// their field on repeats.
    /// </summary>
    public override void VisitEntity67(PolylineEntry polyline)
    {
        m_nextDataLine = null;
        CadEntityAttribute attribute = (CadEntityAttribute)bmig.GetCode();
        switch (attribute)
        {
            case CadEntityAttribute.Cad030:
                polyline.SetZCoordinate(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad039:
                polyline.SetThickness(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad070:
                polyline.SetPolylineFlags((PolylineFlag)bmig.AsShort());
                break;
            case CadEntityAttribute.Cad040:
                polyline.SetStartWidth(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad041:
                polyline.SetEndWidth(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad071:
                polyline.SetMeshVertexCount(bmig.AsShort());
                break;
            case CadEntityAttribute.Cad072:
                polyline.SetMeshFaceCount(bmig.AsShort());
                break;
            case CadEntityAttribute.Cad073:
                polyline.SetSmoothMDensity(bmig.AsShort());
                break;
            case CadEntityAttribute.Cad074:
                polyline.SetSmoothNDensity(bmig.AsShort());
                break;
            case CadEntityAttribute.Cad075:
                polyline.SetCurveType(bmig.AsShort());
                break;
            // Vertices follow. Each VERTEX becomes a nested object, 1000 to 1071 lines are passed
            // on to the header's extended data reader, and anything else is handled as a polyline
            // field. The loop ends at the terminating string; a 66 other than 1 returns at once,
            // since then no vertices and no SEQEND follow.
            case CadEntityAttribute.Cad066:
                polyline.GetVerticesFollowFlag().twa(bmig);
                while (bmig.GetRawValue() != StringTable.GetString(1522684958))
                {
                    if (bmig.GetCode() == 66)
                    {
                        if (bmig.AsShort() != 1)
                            return;
                        bmig = currentContext.GetHeader();
                    }

                    // A VERTEX line starts a nested read through CadEntityReader2 with an empty
                    // name and Cad000. It reads into a native CadLorriVanntity or a plain
                    // CadVertex, depending on m_useNativeCadObjects.
                    if (bmig.GetRawValue() == CadConsts.CadEntityTypeName.VERTEX.ToString())
                    {
                        CadEntityReader2 vertexReader = new CadEntityReader2(currentContext, string.Empty, CadEntityAttribute.Cad000);
                        CadVertex vertex;
                        if (m_useNativeCadObjects)
                        {
                            vertex = new CadLorriVanntity();
                            vertex.AcceptSecondary(vertexReader);
                        }
                        else
                        {
                            vertex = new CadVertex();
                            vertex.AcceptPrimary(vertexReader);
                        }

                        // The reader's current group gives a name. If CadTypeRegistry has a
                        // handler for it, the handler copies the vertex, keeps reading with a
                        // reader named after it, and is stored as the child in place of the
                        // vertex.
                        bmig = vertexReader.CurrentGroup();
                        CadEntity5 child = CadTypeRegistry.GetNamedEntityHandler(bmig.AsString());
                        if (child != null)
                        {
                            child.CopyFrom(vertex);
                            vertexReader = new CadEntityReader2(currentContext, bmig.AsString(), CadEntityAttribute.Cad000);
                            child.AcceptPrimary(vertexReader);
                            bmig = vertexReader.CurrentGroup();
                        }
                        else
                        {
                            child = vertex;
                        }

                        polyline.GetChildren().Add(child);
                    }
                    else if ((int)bmig.GetEntityAttribute() >= 1000 && (int)bmig.GetEntityAttribute() <= 1071)
                    {
                        // The header's abav gets the context and this line, and returns the line
                        // to continue with.
                        bmig = polyline.GetHeader().abav(currentContext, bmig);
                    }
                    else
                    {
                        // A plain field line is applied by re-entering this method, and then the
                        // loop moves on one line.
                        VisitEntity67(polyline);
                        bmig = currentContext.GetHeader();
                    }
                }

                // A SEQEND is read and added after the vertices.
                CadEntityReader2 seqendReader = new CadEntityReader2(currentContext, string.Empty, CadEntityAttribute.Cad000);
                // Reached only when the loop ended on the terminator string. The SEQEND is filled
                // through a fresh reader, and that reader's current group is made pending.
                SeqendEntity seqend = new SeqendEntity();
                if (m_useNativeCadObjects)
                {
                    seqend.AcceptSecondary(seqendReader);
                }
                else
                {
                    seqend.AcceptPrimary(seqendReader);
                }

                bmig = seqendReader.CurrentGroup();
                polyline.GetChildren().Add(seqend);
                m_nextDataLine = bmig;
                break;
        }
    }

    /// <summary>
    /// Pending is cleared on entry, and scalar codes set insert fields, overwriting on repeats.
    /// </summary>
    public override void VisitEntity31(InsertEntity insert)
    {
        m_nextDataLine = null;
        CadEntityAttribute attribute = (CadEntityAttribute)bmig.GetCode();
        switch (attribute)
        {
            case CadEntityAttribute.Cad002:
                insert.SetBlockName(bmig.GetRawValue());
                break;
            case CadEntityAttribute.Cad010:
                insert.GetPosition().SetX(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad020:
                insert.GetPosition().SetY(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad030:
                insert.GetPosition().SetZ(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad041:
                insert.SetScaleX(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad042:
                insert.SetScaleY(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad043:
                insert.SetScaleZ(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad044:
                insert.SetColumnSpacing(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad045:
                insert.SetRowSpacing(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad050:
                insert.SetRotation(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad070:
                insert.SetColumnCount(bmig.AsShort());
                break;
            case CadEntityAttribute.Cad071:
                insert.SetRowCount(bmig.AsShort());
                break;
            case CadEntityAttribute.Cad210:
                insert.GetFill().SetX(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad220:
                insert.GetFill().SetY(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad230:
                insert.GetFill().SetZ(bmig.AsDouble());
                break;
            // attributesFollow keeps the last 66 value seen. A value other than 1 ends the loop at
            // once, with that 66 line still in bmig.
            case CadEntityAttribute.Cad066:
                short attributesFollow = 0;
                while (bmig.GetRawValue() != StringTable.GetString(1522684958))
                {
                    if (bmig.GetCode() == 66)
                    {
                        attributesFollow = bmig.AsShort();
                        if (attributesFollow != 1)
                            break;
                        bmig = currentContext.GetHeader();
                    }

                    // An ATTRIB line is read into a new CadAttribEntity through a fresh reader,
                    // primary or secondary per m_useNativeCadObjects. The loop resumes from the
                    // reader's current group.
                    if (bmig.GetRawValue() == CadConsts.CadEntityTypeName.ATTRIB.ToString())
                    {
                        CadEntityReader2 dataLine = new CadEntityReader2(currentContext, string.Empty, CadEntityAttribute.Cad000);
                        CadAttribEntity cadAttributeObject = new CadAttribEntity();

                        if (m_useNativeCadObjects)
                        {
                            cadAttributeObject.AcceptSecondary(dataLine);
                        }
                        else
                        {
                            cadAttributeObject.AcceptPrimary(dataLine);
                        }

                        bmig = dataLine.CurrentGroup();
                        insert.GetChildren().Add(cadAttributeObject);
                    }
                    else if ((int)bmig.GetEntityAttribute() >= 1000 && (int)bmig.GetEntityAttribute() <= 1071)
                        bmig = insert.GetHeader().abav(currentContext, bmig);
                    else
                    {
                        // Other lines, apart from the 1000 to 1071 range, are applied by
                        // re-entering this method and then stepping on one line.
                        VisitEntity31(insert);
                        bmig = currentContext.GetHeader();
                    }
                }

                // A SEQEND is read whenever the last 66 value was non-zero. Example: 66 = 1 leads
                // through the attributes to a SEQEND, while 66 = 0 breaks the loop with no SEQEND
                // and leaves the pending line null.
                if (attributesFollow != 0)
                {
                    CadEntityReader2 seqendLine = new CadEntityReader2(currentContext, string.Empty, CadEntityAttribute.Cad000);
                    SeqendEntity dataArc = new SeqendEntity();

                    if (m_useNativeCadObjects)
                    {
                        dataArc.AcceptSecondary(seqendLine);
                    }
                    else
                    {
                        dataArc.AcceptPrimary(seqendLine);
                    }

                    bmig = seqendLine.CurrentGroup();
                    insert.GetChildren().Add(dataArc);
                    m_nextDataLine = bmig;
                }
                break;
        }
    }

    /// <summary>
    /// In the MText section, a 050 adds one annotation chunk and a 003 run extends the text.
    /// </summary>
    public override void CollectText(MTextEntity text)
    {
        if (GetSectionName() == StringTable.GetString(1522673907))
        {
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad050)
            {
                CadDoubleProperty chunk = new CadDoubleProperty();
                chunk.SetValue(bmig.AsDouble());
                text.AnnotationChunks().Add(chunk);
            }
            // Every consecutive 003 line is appended both to ExtendedText and as a chunk entry,
            // and the first other line is made pending. Example: 003 'ab' then 003 'cd' add 'abcd'
            // to whatever ExtendedText already held.
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad003)
            {
                while (bmig.GetEntityAttribute() == CadEntityAttribute.Cad003)
                {
                    text.ExtendedText(text.ExtendedText() + bmig.AsString());
                    text.TextChunks().Add(CreateStringEntry(bmig.GetEntityAttribute(), bmig.GetRawValue()));
                    bmig = currentContext.GetHeader();
                }

                m_nextDataLine = bmig;
            }
        }
    }

    /// <summary>
    /// No section check. Scalar codes set mline fields, and segment codes work on the last segment.
    /// The pending line is null when every call ends.
    /// </summary>
    public override void VisitEntity66(CadMLine mline)
    {
        List<CadTableData> segments;
        switch (bmig.GetEntityAttribute())
        {
            case CadEntityAttribute.Cad002:
                mline.SetStyleName(bmig.AsString());
                break;
            case CadEntityAttribute.Cad010:
                mline.GetStartPoint().SetX(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad020:
                mline.GetStartPoint().SetY(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad030:
                mline.GetStartPoint().SetZ(bmig.AsDouble());
                break;
            // A 011 opens a new segment and sets X of its third-index point; 021 and 031 then set
            // Y and Z of that point.
            case CadEntityAttribute.Cad011:
                mline.GetLineSegments().Add(new CadTableData());
                mline.GetLineSegments()[mline.GetLineSegments().Count - 1].SetThirdIndex(new CadPoint(bmig.AsDouble(), 0d, 0d));
                break;
            case CadEntityAttribute.Cad021:
                mline.GetLineSegments()[mline.GetLineSegments().Count - 1].GetThirdIndex().SetY(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad031:
                mline.GetLineSegments()[mline.GetLineSegments().Count - 1].GetThirdIndex().SetZ(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad040:
                mline.SetScale(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad070:
                mline.SetJustification(bmig.AsShort());
                break;
            // 012 and 013 with their Y and Z codes, and 074, 041, 075 and 042, all write to the
            // last segment, so they need a preceding 011.
            case CadEntityAttribute.Cad012:
                mline.GetLineSegments()[mline.GetLineSegments().Count - 1].SetSecondIndex(new CadPoint(bmig.AsDouble(), 0d, 0d));
                break;
            case CadEntityAttribute.Cad022:
                mline.GetLineSegments()[mline.GetLineSegments().Count - 1].GetSecondIndex().SetY(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad032:
                mline.GetLineSegments()[mline.GetLineSegments().Count - 1].GetSecondIndex().SetZ(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad013:
                mline.GetLineSegments()[mline.GetLineSegments().Count - 1].SetFirstIndex(new CadPoint(bmig.AsDouble(), 0d, 0d));
                break;
            case CadEntityAttribute.Cad023:
                mline.GetLineSegments()[mline.GetLineSegments().Count - 1].GetFirstIndex().SetY(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad033:
                mline.GetLineSegments()[mline.GetLineSegments().Count - 1].GetFirstIndex().SetZ(bmig.AsDouble());
                break;
            // These four codes append to per-segment lists rather than replacing a value, so one
            // segment can hold any number of each.
            case CadEntityAttribute.Cad074:
                CadShortEntry shortTag = new CadShortEntry(CadEntityAttribute.Cad074);
                shortTag.twa(bmig.AsShort());
                segments = mline.GetLineSegments();
                segments[segments.Count - 1].GetShortTags().Add(shortTag);
                break;
            case CadEntityAttribute.Cad041:
                CadDoubleProperty doubleTag = new CadDoubleProperty(CadEntityAttribute.Cad041);
                doubleTag.twa(bmig.AsDouble());
                segments = mline.GetLineSegments();
                segments[segments.Count - 1].GetDoubleTags().Add(doubleTag);
                break;
            case CadEntityAttribute.Cad075:
                CadShortEntry shortValue = new CadShortEntry(CadEntityAttribute.Cad075);
                shortValue.twa(bmig.AsShort());
                segments = mline.GetLineSegments();
                segments[segments.Count - 1].GetShortValues().Add(shortValue);
                break;
            case CadEntityAttribute.Cad042:
                CadDoubleProperty doubleValue = new CadDoubleProperty(CadEntityAttribute.Cad042);
                doubleValue.twa(bmig.AsDouble());
                segments = mline.GetLineSegments();
                segments[segments.Count - 1].GetDoubleValues().Add(doubleValue);
                break;
            case CadEntityAttribute.Cad071:
                mline.SetLineCount(bmig.AsShort());
                break;
            // The short is wrapped in a CadShortEntry, and its GetValue52 result becomes the fill
            // flags.
            case CadEntityAttribute.Cad072:
                CadShortEntry fillFlags = new CadShortEntry();
                fillFlags.SetValue(bmig.AsShort());
                mline.SetFillFlags(fillFlags.GetValue52());
                break;
            case CadEntityAttribute.Cad340:
                mline.SetStyleHandle(bmig.AsString());
                break;
            default:
                m_nextDataLine = null;
                break;
        }

        m_nextDataLine = null;
    }

    /// <summary>
    /// A 001 starts a text run collected by ReadTextLines, and the line after the run is made
    /// pending.
    /// </summary>
    public override void VisitEntity57(PlaneSurfaceEntity surface)
    {
        if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad001)
        {
            m_nextDataLine = ReadTextLines(surface, bmig);
        }
    }

    /// <summary>
    /// Same text-run handling as VisitEntity01, with no section check.
    /// </summary>
    public override void VisitEntity58(CadRegion region)
    {
        if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad001)
        {
            m_nextDataLine = ReadTextLines(region, bmig);
        }
    }

    /// <summary>
    /// Same text-run handling as VisitEntity01.
    /// </summary>
    public override void VisitEntity59(jbt entity)
    {
        if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad001)
        {
            m_nextDataLine = ReadTextLines(entity, bmig);
        }
    }

    /// <summary>
    /// In the matching section, 310 lines with a raw value are merged through dery into the data
    /// read by apnn, and the result is stored back by apno.
    /// </summary>
    public override void VisitEntity60(czy entity)
    {
        if (bmig.GetCode() == 310 && entryKey == StringTable.GetString(1522675678) && bmig.GetRawValue() != null)
            entity.apno(dery(entity.apnn(), bmig));
    }

    /// <summary>
    /// In the OLE section, each 310 line with a raw value is merged into the frame data.
    /// </summary>
    public override void VisitEntity61(OleFrameEntity frame)
    {
        if (bmig.GetCode() == 310 && entryKey == StringTable.GetString(1522673853) && bmig.GetRawValue() != null)
            frame.SetData(dery(frame.GetData(), bmig));
    }

    /// <summary>
    /// Two section checks run on the same line, so either one can apply.
    /// </summary>
    public override void VisitEntity62(RevolvedSurfaceEntity surface)
    {
        if (entryKey == StringTable.GetString(1522674177))
        {
            switch (bmig.GetEntityAttribute())
            {
                // The first 090 goes to the subclass marker. Once that marker reports IsLocked,
                // later 090s go to the extended marker.
                case CadEntityAttribute.Cad090:
                    if (!surface.GetSubclassMarker().IsLocked())
                        surface.GetSubclassMarker().twa(bmig);
                    else
                        surface.GetExtendedSubclassMarker().twa(bmig);
                    break;
                // 310 chunks merge into the preview data, and 042 values append to the weight
                // list.
                case CadEntityAttribute.Cad310:
                    surface.GetPreviewData().SetBinaryValue(dery(surface.GetPreviewData().GetBinaryValue(), bmig));
                    break;
                case CadEntityAttribute.Cad042:
                    surface.GetWeights().Add(bmig.AsDouble());
                    break;
            }
        }

        // This text section is shared with VisitEntity64. A 001 starts a text run, and the line
        // after the run is made pending.
        if (entryKey == StringTable.GetString(1522676550) && bmig.GetEntityAttribute() == CadEntityAttribute.Cad001)
        {
            m_nextDataLine = ReadTextLines(surface, bmig);
        }
    }

    /// <summary>
    /// No section check: a 001 starts a text run, and each 040 adds one knot value.
    /// </summary>
    public override void VisitEntity63(CadLoftedSurface surface)
    {
        switch (bmig.GetEntityAttribute())
        {
            case CadEntityAttribute.Cad001:
                m_nextDataLine = ReadTextLines(surface, bmig);
                break;
            case CadEntityAttribute.Cad040:
                CadDoubleProperty knot = new CadDoubleProperty(CadEntityAttribute.Cad040);
                knot.twa(bmig);
                surface.KnotValues().Add(knot);
                break;
        }
    }

    /// <summary>
    /// Same pattern as VisitEntity62. A 090 goes to the normal vector until that reports IsLocked,
    /// then to the origin vector; 310 merges payload bytes, and 040, 046 and 047 fill three double
    /// lists.
    /// </summary>
    public override void VisitEntity64(CadExtrudedSurface surface)
    {
        if (entryKey == StringTable.GetString(1522675337))
        {
            switch (bmig.GetEntityAttribute())
            {
                case CadEntityAttribute.Cad090:
                    if (!surface.GetNormalVector().IsLocked())
                        surface.GetNormalVector().twa(bmig);
                    else
                        surface.GetOriginVector().twa(bmig);
                    break;
                case CadEntityAttribute.Cad310:
                    surface.GetPayload().SetBinaryValue(dery(surface.GetPayload().GetBinaryValue(), bmig));
                    break;
                case CadEntityAttribute.Cad040:
                    surface.GetKnotValues().Add(bmig.AsDouble());
                    break;
                case CadEntityAttribute.Cad046:
                    surface.GetControlWeights().Add(bmig.AsDouble());
                    break;
                case CadEntityAttribute.Cad047:
                    surface.GetFitValues().Add(bmig.AsDouble());
                    break;
            }
        }

        if (entryKey == StringTable.GetString(1522676550) && bmig.GetEntityAttribute() == CadEntityAttribute.Cad001)
        {
            m_nextDataLine = ReadTextLines(surface, bmig);
        }
    }

    /// <summary>
    /// No section check; the pending line is cleared first.
    /// </summary>
    public override void VisitEntity65(DefaultEntity entity)
    {
        m_nextDataLine = null;
        switch ((CadEntityAttribute)bmig.GetCode())
        {
            // 090 and 091 each read a fixed run of lines. This line and the next go to two
            // properties, and the third line is merged as binary data whatever its code. The
            // fourth line is read ahead and made pending.
            case CadEntityAttribute.Cad090:
                entity.btsi().twa(bmig);
                bmig = currentContext.GetHeader();
                entity.btte().twa(bmig);
                bmig = currentContext.GetHeader();
                entity.bttc().SetBinaryValue(dery(entity.bttc().GetBinaryValue(), bmig));
                m_nextDataLine = currentContext.GetHeader();
                break;
            case CadEntityAttribute.Cad091:
                entity.btsg().twa(bmig);
                bmig = currentContext.GetHeader();
                entity.btsm().twa(bmig);
                bmig = currentContext.GetHeader();
                entity.btsk().SetBinaryValue(dery(entity.btsk().GetBinaryValue(), bmig));
                m_nextDataLine = currentContext.GetHeader();
                break;
            // A 001 starts a text run, and the line after it is made pending.
            case CadEntityAttribute.Cad001:
                m_nextDataLine = ReadTextLines(entity, bmig);
                break;
            case CadEntityAttribute.Cad040:
                entity.btti().Add(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad041:
                entity.btsq().Add(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad046:
                entity.bttk().Add(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad047:
                entity.btss().Add(bmig.AsDouble());
                break;
        }
    }

    /// <summary>
    /// In the group section, each 340 adds an extra text attribute.
    /// </summary>
    public override void VisitEntity69(GroupEntity group)
    {
        if (entryKey == StringTable.GetString(1522673937) && bmig.GetEntityAttribute() == CadEntityAttribute.Cad340)
        {
            group.GetExtraTextAttributes().Add(CreateStringEntry(CadEntityAttribute.Cad340, bmig.GetRawValue()));
        }
    }

    /// <summary>
    /// Reads spline point runs. The final check hands on the last line read unless it is null or
    /// EqualsValue reports that it matches bmig. bmig itself is not advanced in this method.
    /// </summary>
    public override void VisitEntity70(SplineEntity spline)
    {
        CadEntityValue curLine = null;
        int attr = bmig.GetCode();
        switch (attr)
        {
            // A 010 starts a run of points, and each 10 needs a 20 straight after it or
            // DxfImageException is thrown. After that, a 0 ends the call with that line pending, a
            // 30 sets Z, another 10 starts the next point, and any other code throws.
            case 10:
                curLine = bmig;
                while (curLine.GetCode() == 10)
                {
                    double x = curLine.AsDouble();
                    curLine = currentContext.GetHeader();
                    if (curLine.GetCode() != 20)
                    {
                        throw new DxfImageException(StringTable.GetString(1522684941));
                    }

                    double y = curLine.AsDouble();
                    curLine = currentContext.GetHeader();

                    CadPoint point = new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020,
                        CadEntityAttribute.Cad030);
                    point.SetX(x);
                    point.SetY(y);

                    spline.GetDashPoints().Add(point);

                    // Example: 10 1, 20 2, 30 3, 10 4, 20 5, 0 gives the points (1,2,3) and (4,5)
                    // with no Z set on the second, and returns with the 0 line pending.
                    switch (curLine.GetCode())
                    {
                        case 0:
                            m_nextDataLine = curLine;
                            return;
                        case 30:
                            point.SetZ(curLine.AsDouble());
                            break;
                        case 10:
                            continue;
                        default:
                            throw new DxfImageException(StringTable.GetString(1522684941));
                    }

                    // After a Z, the next line is read. A 41 there adds a weight, and only a 10
                    // keeps the loop going.
                    curLine = currentContext.GetHeader();
                    if (curLine.GetEntityAttribute() == CadEntityAttribute.Cad041)
                    {
                        double weight = curLine.AsDouble();
                        spline.GetWeights2().Add(weight);
                    }
                }

                break;
            // A 011 reads a fixed group: 21 and 31 must follow in that order, or DxfImageException
            // is thrown.
            case 11:
                curLine = bmig;
                double c1 = curLine.AsDouble();
                curLine = currentContext.GetHeader();

                if (curLine.GetCode() != 21)
                {
                    throw new DxfImageException(StringTable.GetString(1522685160));
                }

                double c2 = curLine.AsDouble();
                curLine = currentContext.GetHeader();

                if (curLine.GetCode() != 31)
                {
                    throw new DxfImageException(StringTable.GetString(1522685160));
                }

                double c4 = curLine.AsDouble();

                CadPoint point1 = new CadPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021,
                    CadEntityAttribute.Cad031);
                point1.SetX(c1);
                point1.SetY(c2);
                point1.SetZ(c4);
                spline.GetPoints().Add(point1);

                // curLine becomes null, so the 31 line counts as consumed and no line is handed
                // on.
                curLine = null;
                break;
            // For a 040, the list is created with GetJoinStyle() as its initial capacity, which
            // sets no limit, and every consecutive 40 value is appended. Example: 40 0.5, 40 0.25,
            // 72 gives two lengths and hands on the 72 line.
            case 40:
                spline.SetDashLengths(new List<double>((int)spline.GetJoinStyle()));
                curLine = bmig;
                spline.GetDashLengths().Add(curLine.AsDouble());
                do
                {
                    curLine = currentContext.GetHeader();
                    if (curLine.GetCode() == 40)
                    {
                        spline.GetDashLengths().Add(curLine.AsDouble());
                    }
                } while (curLine.GetEntityAttribute() == CadEntityAttribute.Cad040);

                break;
        }

        if (curLine != null && !curLine.EqualsValue(bmig))
        {
            m_nextDataLine = curLine;
        }
    }

    /// <summary>
    /// Pending is cleared first. In the section, 140, 141 and 142 each append one value to their
    /// own list.
    /// </summary>
    public override void CollectHyperlink(cvq hyperlink)
    {
        m_nextDataLine = null;
        CadEntityAttribute attribute = (CadEntityAttribute)bmig.GetCode();
        if (GetSectionName() == StringTable.GetString(1522676222))
        {
            switch (attribute)
            {
                case CadEntityAttribute.Cad140:
                    CadDoubleProperty brightness = new CadDoubleProperty(CadEntityAttribute.Cad140);
                    brightness.twa(bmig);
                    hyperlink.aogj().Add(brightness);
                    break;
                case CadEntityAttribute.Cad141:
                    CadDoubleProperty contrast = new CadDoubleProperty(CadEntityAttribute.Cad141);
                    contrast.twa(bmig);
                    hyperlink.aohr().Add(contrast);
                    break;
                case CadEntityAttribute.Cad142:
                    CadDoubleProperty fade = new CadDoubleProperty(CadEntityAttribute.Cad142);
                    fade.twa(bmig);
                    hyperlink.aohs().Add(fade);
                    break;
                // A run of code-7 lines is collected only while the target list is empty, so a
                // second run is ignored. Each line is built by the two-argument aseg and must come
                // back as a CadStringEntry. The stop line is made pending.
                case CadEntityAttribute.Cad007:
                    if (hyperlink.aohn().Count == 0)
                    {
                        while (bmig.GetCode() == 7)
                        {
                            CadObjectBase value = CadAttributeFactory.aseg(bmig.GetCode(), bmig);
                            hyperlink.aohn().Add((CadStringEntry)value);
                            bmig = currentContext.GetHeader();
                        }

                        m_nextDataLine = bmig;
                    }
                    break;
                // Each 171 hands the lines from here on to a CadEntityHandlers, which returns the
                // line after its block. The loop repeats while that line is another 171, and the
                // first other line is made pending.
                case CadEntityAttribute.Cad171:
                    while (bmig.GetEntityAttribute() == CadEntityAttribute.Cad171)
                    {
                        CadEntityHandlers clip = new CadEntityHandlers();
                        bmig = clip.DispatchEntities(bmig, currentContext);
                        hyperlink.aogh().Add(clip);
                    }

                    m_nextDataLine = bmig;
                    break;
                default:
                    m_nextDataLine = null;
                    break;
            }
        }
    }

    /// <summary>
    /// Pending is cleared first, and there is no section check.
    /// </summary>
    public override void VisitEntity28(CadWipeoutEntity wipeout)
    {
        m_nextDataLine = null;
        switch ((CadEntityAttribute)bmig.GetCode())
        {
            // Each 014 replaces the clip origin with a new point holding X.
            case CadEntityAttribute.Cad014:
                wipeout.SetClipOrigin(new CadPoint2D(CadEntityAttribute.Cad014, CadEntityAttribute.Cad024));
                wipeout.GetClipOrigin().GetXSource().twa(bmig.AsDouble());
                break;
            // A 024 completes the current origin and appends it to the point list; with no origin
            // yet, it is ignored. Example: 14, 24, 14, 24 adds two separate points.
            case CadEntityAttribute.Cad024:
                if (wipeout.GetClipOrigin() != null)
                {
                    wipeout.GetClipOrigin().GetYSource().twa(bmig.AsDouble());
                    wipeout.GetPoints().Add(wipeout.GetClipOrigin());
                }
                break;
        }
    }

    /// <summary>
    /// Pending is cleared first. A 010 opens a vertex that 020 and 030 complete, so those need a
    /// preceding 010; 041 and 040 set the text width and height.
    /// </summary>
    public override void VisitEntity72(DefaultHandler3 handler)
    {
        m_nextDataLine = null;
        CadEntityAttribute attribute = (CadEntityAttribute)bmig.GetCode();
        switch (attribute)
        {
            case CadEntityAttribute.Cad010:
                CadPoint vertex = new CadPoint();
                vertex.SetX(bmig.AsDouble());
                handler.GetVertices().Add(vertex);
                break;
            case CadEntityAttribute.Cad020:
                handler.GetVertices()[handler.GetVertices().Count - 1].SetY(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad030:
                handler.GetVertices()[handler.GetVertices().Count - 1].SetZ(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad041:
                handler.SetTextWidth(bmig.AsDouble());
                break;
            case CadEntityAttribute.Cad040:
                handler.SetTextHeight(bmig.AsDouble());
                break;
        }
    }

    /// <summary>
    /// Pending is cleared first. A 302 line starts a leader-line block, and nothing from the 302
    /// line itself is stored.
    /// </summary>
    public override void CollectTextFrame(CadMultiLeader leader)
    {
        m_nextDataLine = null;
        if (bmig.GetCode() == 302)
        {
            LeaderLines lines = new LeaderLines();
            // Each pass fetches a line before the switch, so the 304 line is fetched, matches no
            // case and ends the loop; it becomes pending. Repeated codes overwrite the same field.
            while (bmig.GetCode() != 304)
            {
                bmig = currentContext.GetHeader();
                switch ((CadEntityAttribute)bmig.GetCode())
                {
                    case CadEntityAttribute.Cad290:
                        lines.cetc(bmig.AsBool());
                        break;
                    case CadEntityAttribute.Cad291:
                        lines.ceta(bmig.AsBool());
                        break;
                    case CadEntityAttribute.Cad010:
                        lines.cetj().SetX(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad020:
                        lines.cetj().SetY(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad030:
                        lines.cetj().SetZ(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad011:
                        lines.ceth().SetX(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad021:
                        lines.ceth().SetY(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad031:
                        lines.ceth().SetZ(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad012:
                        lines.cetf().SetX(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad022:
                        lines.cetf().SetY(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad032:
                        lines.cetf().SetZ(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad013:
                        lines.cetd().SetX(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad023:
                        lines.cetd().SetY(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad033:
                        lines.cetd().SetZ(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad090:
                        lines.ceto(bmig.AsInt());
                        break;
                    case CadEntityAttribute.Cad040:
                        lines.cetq(bmig.AsDouble());
                        break;
                }
            }

            leader.SetLeaderLines(lines);
            m_nextDataLine = bmig;
        }
    }

    /// <summary>
    /// Pending is cleared first. A 300 line opens a context block that is read in stages, and a
    /// separate check at the end handles 330 lines.
    /// </summary>
    public override void CollectDocument(MultiLeaderEntity document)
    {
        const int contextEndCode = 305;
        m_nextDataLine = null;
        if (bmig.GetCode() == 300)
        {
            CadMultiLeader leader = new CadMultiLeader();
            // Lines are fetched until a 302 or 301 code. Each code fills one leader field and
            // repeated codes overwrite, except 047, which appends a leader length.
            while (bmig.GetCode() != 302 && bmig.GetCode() != 301)
            {
                bmig = currentContext.GetHeader();
                switch ((CadEntityAttribute)bmig.GetCode())
                {
                    case CadEntityAttribute.Cad040:
                        leader.SetContentScale(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad010:
                        leader.ContentPosition().SetX(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad020:
                        leader.ContentPosition().SetY(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad030:
                        leader.ContentPosition().SetZ(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad041:
                        leader.SetArrowheadSize(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad140:
                        leader.SetLandingScale(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad145:
                        leader.SetArrowSize(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad290:
                        leader.SetHasMText(bmig.AsBool());
                        break;
                    case CadEntityAttribute.Cad304:
                        leader.CustomDataTag().SetValue(bmig.GetRawValue());
                        break;
                    case CadEntityAttribute.Cad011:
                        leader.ArrowPoint().SetX(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad021:
                        leader.ArrowPoint().SetY(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad031:
                        leader.ArrowPoint().SetZ(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad340:
                        leader.TextStyleHandle().SetValue(bmig.GetRawValue());
                        break;
                    case CadEntityAttribute.Cad012:
                        leader.TextPoint().SetX(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad022:
                        leader.TextPoint().SetY(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad032:
                        leader.TextPoint().SetZ(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad013:
                        leader.LandingPoint().SetX(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad023:
                        leader.LandingPoint().SetY(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad033:
                        leader.LandingPoint().SetZ(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad042:
                        leader.TextGap().SetValue(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad043:
                        leader.TextHeight().SetValue(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad044:
                        leader.SegmentPadding().SetValue(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad045:
                        leader.ScaleFactor().SetValue(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad170:
                        leader.ContentType().SetValue(bmig.AsShort());
                        break;
                    case CadEntityAttribute.Cad090:
                        leader.LeaderVersion().SetValue(bmig.AsInt());
                        break;
                    case CadEntityAttribute.Cad171:
                        leader.TextAttachmentType().SetValue(bmig.AsShort());
                        break;
                    case CadEntityAttribute.Cad172:
                        leader.BlockContentConnection().SetValue(bmig.AsShort());
                        break;
                    case CadEntityAttribute.Cad091:
                        leader.AnnotationColor().SetValue(bmig.AsInt());
                        break;
                    case CadEntityAttribute.Cad141:
                        leader.LeaderBreakSize().SetValue(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad092:
                        leader.BlockColor().SetValue(bmig.AsInt());
                        break;
                    case CadEntityAttribute.Cad291:
                        leader.IsTextDirectionSet().SetValue(bmig.AsBool());
                        break;
                    case CadEntityAttribute.Cad292:
                        leader.IsTextFrameEnabled().SetValue(bmig.AsBool());
                        break;
                    case CadEntityAttribute.Cad173:
                        leader.ArrowHeadType().SetValue(bmig.AsShort());
                        break;
                    case CadEntityAttribute.Cad293:
                        leader.IsBlockAttached().SetValue(bmig.AsBool());
                        break;
                    case CadEntityAttribute.Cad142:
                        leader.LandingLength().SetValue(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad143:
                        leader.BlockScale().SetValue(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad294:
                        leader.IsLandingEnabled().SetValue(bmig.AsBool());
                        break;
                    case CadEntityAttribute.Cad144:
                        leader.LandingDistance().twa(bmig);
                        break;
                    case CadEntityAttribute.Cad295:
                        leader.IsDoglegEnabled().SetValue(bmig.AsBool());
                        break;
                    case CadEntityAttribute.Cad296:
                        leader.IsTextFrame().twa(bmig);
                        break;
                    case CadEntityAttribute.Cad341:
                        leader.StyleHandle().twa(bmig);
                        break;
                    case CadEntityAttribute.Cad014:
                        leader.ConnectionPoint().SetX(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad024:
                        leader.ConnectionPoint().SetY(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad034:
                        leader.ConnectionPoint().SetZ(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad015:
                        leader.DoglegPoint().SetX(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad025:
                        leader.DoglegPoint().SetY(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad035:
                        leader.DoglegPoint().SetZ(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad016:
                        leader.ContentPoint().SetX(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad046:
                        leader.DoglegLength().twa(bmig);
                        break;
                    case CadEntityAttribute.Cad093:
                        leader.LeaderColor().twa(bmig);
                        break;
                    case CadEntityAttribute.Cad047:
                        CadDoubleProperty length = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad047);
                        length.twa(bmig);
                        leader.LeaderLengths().Add(length);
                        break;
                    case CadEntityAttribute.Cad110:
                        leader.FirstLeaderPoint().SetX(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad120:
                        leader.FirstLeaderPoint().SetY(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad130:
                        leader.FirstLeaderPoint().SetZ(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad111:
                        leader.SecondLeaderPoint().SetX(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad121:
                        leader.SecondLeaderPoint().SetY(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad131:
                        leader.SecondLeaderPoint().SetZ(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad112:
                        leader.ThirdLeaderPoint().SetX(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad122:
                        leader.ThirdLeaderPoint().SetY(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad132:
                        leader.ThirdLeaderPoint().SetZ(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad297:
                        leader.SetIsAnnotative(bmig.AsBool());
                        break;
                    case CadEntityAttribute.Cad174:
                        leader.SetLeaderTypeFlag(bmig.AsShort());
                        break;
                    case CadEntityAttribute.Cad175:
                        leader.SetLeaderLineWeightType(bmig.AsShort());
                        break;
                    case CadEntityAttribute.Cad176:
                        leader.SetTextAlignmentType(bmig.AsShort());
                        break;
                    case CadEntityAttribute.Cad177:
                        leader.SetTextAngleType(bmig.AsShort());
                        break;
                    case CadEntityAttribute.Cad026:
                        leader.ContentPoint().SetY(bmig.AsDouble());
                        break;
                    case CadEntityAttribute.Cad036:
                        leader.ContentPoint().SetZ(bmig.AsDouble());
                        break;
                }
            }

            // The leader is handed to the document whichever code ended the first stage.
            document.xql(leader);
            // On a 302, CollectTextFrame reads up to the 304 line, and only then is the leader
            // line read.
            if (bmig.GetCode() == 302)
            {
                CollectTextFrame(leader);
                if (bmig.GetCode() == 304)
                {
                    gwt leaderLine = new gwt();
                    // Lines are fetched until code 305. 011 and 012 each install a new point
                    // before setting X, while 010 appends a vertex that 020 and 030 complete.
                    // Codes without a case, other than 305, are kept as generic values.
                    while (bmig.GetCode() != contextEndCode)
                    {
                        bmig = currentContext.GetHeader();
                        switch ((CadEntityAttribute)bmig.GetCode())
                        {
                            case CadEntityAttribute.Cad010:
                                CadPoint vertex = new CadPoint();
                                vertex.SetX(bmig.AsDouble());
                                leaderLine.buoh().Add(vertex);
                                break;
                            case CadEntityAttribute.Cad020:
                                leaderLine.buoh()[leaderLine.buoh().Count - 1].SetY(bmig.AsDouble());
                                break;
                            case CadEntityAttribute.Cad030:
                                leaderLine.buoh()[leaderLine.buoh().Count - 1].SetZ(bmig.AsDouble());
                                break;
                            case CadEntityAttribute.Cad011:
                                leaderLine.buoe(new CadPoint());
                                leaderLine.buod().SetX(bmig.AsDouble());
                                break;
                            case CadEntityAttribute.Cad021:
                                leaderLine.buod().SetY(bmig.AsDouble());
                                break;
                            case CadEntityAttribute.Cad031:
                                leaderLine.buod().SetZ(bmig.AsDouble());
                                break;
                            case CadEntityAttribute.Cad012:
                                leaderLine.buoa(new CadPoint());
                                leaderLine.bunz().SetX(bmig.AsDouble());
                                break;
                            case CadEntityAttribute.Cad022:
                                leaderLine.bunz().SetY(bmig.AsDouble());
                                break;
                            case CadEntityAttribute.Cad032:
                                leaderLine.bunz().SetZ(bmig.AsDouble());
                                break;
                            case CadEntityAttribute.Cad090:
                                CadInt32EntityProperty firstIndex = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad090, AttributeDataKind.Int32);
                                firstIndex.twa(bmig);
                                leaderLine.buoc(firstIndex);
                                break;
                            case CadEntityAttribute.Cad091:
                                CadInt32EntityProperty secondIndex = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad091, AttributeDataKind.Int32);
                                secondIndex.twa(bmig);
                                leaderLine.buog(secondIndex);
                                break;
                            default:
                                if (bmig.GetCode() != contextEndCode)
                                {
                                    CadObjectBase extra = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
                                    extra.twa(bmig);
                                    leaderLine.bunx().Add(extra);
                                }
                                break;
                        }
                    }

                    // The line after the 305 is read. An optional 271 fills the leader-lines
                    // property, and an optional 303 then opens a loop.
                    bmig = currentContext.GetHeader();
                    if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad271)
                    {
                        document.xqk().LeaderLines().cesx().twa(bmig);
                        bmig = currentContext.GetHeader();
                    }

                    // The 303 line itself is not stored. Lines are fetched until a 301, with 272
                    // and 273 filling the two block records.
                    if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad303)
                    {
                        while (bmig.GetEntityAttribute() != CadEntityAttribute.Cad301)
                        {
                            bmig = currentContext.GetHeader();
                            switch (bmig.GetEntityAttribute())
                            {
                                case CadEntityAttribute.Cad272:
                                    document.xqk().PrimaryBlockRecord().twa(bmig);
                                    break;
                                case CadEntityAttribute.Cad273:
                                    document.xqk().SecondaryBlockRecord().twa(bmig);
                                    break;
                            }
                        }
                    }

                    // The stop line is made pending: the 301 after a 303 block, or otherwise
                    // whatever followed the 305 and the optional 271.
                    m_nextDataLine = bmig;

                    document.xqk().LeaderLines().cetm(leaderLine);
                }
            }
        }

        // This check runs on whatever line the block above left in bmig. A 330 in the section
        // starts a CadAttributeStore read from that line, and its returned line is made pending.
        if (entryKey == StringTable.GetString(1522674060) && bmig.GetEntityAttribute() == CadEntityAttribute.Cad330)
        {
            CadAttributeStore store = new CadAttributeStore();
            m_nextDataLine = store.ApplyAttributes(bmig, currentContext);
            document.Leaders().Add(store);
        }
    }

    /// <summary>
    /// In the section, every non-100 line becomes a value stored together with its attribute as the
    /// key of the pair.
    /// </summary>
    public override void VisitEntity82(EntityAttributeTable table)
    {
        if (GetSectionName() == StringTable.GetString(1522686040) && bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            CadObjectBase valueObject = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
            valueObject.twa(bmig);
            table.GetEntries().Add(new KeyValuePair<CadEntityAttribute, CadObjectBase>(bmig.GetEntityAttribute(), valueObject));
        }
    }

    /// <summary>
    /// After the id-buffer step, a value is built for every non-100 line and stored in one of three
    /// lists according to the section; in other sections it is discarded.
    /// </summary>
    public override void VisitEntity88(BlockPointParameter parameter)
    {
        ReadIdBufferItems(parameter);
        if (bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            CadObjectBase valueObject = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
            valueObject.twa(bmig);
            string sectionName = GetSectionName();
            if (sectionName == StringTable.GetString(1522675826))
            {
                parameter.GetFirstList().Add(valueObject);
            }
            else if (sectionName == StringTable.GetString(1522686561))
            {
                parameter.GetSecondList().Add(valueObject);
            }
            else if (sectionName == StringTable.GetString(1522686533))
            {
                parameter.GetReferences().Add(valueObject);
            }
        }
    }

    /// <summary>
    /// Same as VisitEntity88, but with one section feeding the grip list.
    /// </summary>
    public override void VisitEntity87(CadBlockAlignmentGrip grip)
    {
        ReadIdBufferItems(grip);
        if (bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            CadObjectBase valueObject = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
            valueObject.twa(bmig);
            if (GetSectionName() == StringTable.GetString(1522686948))
            {
                grip.GetGrips().Add(valueObject);
            }
        }
    }

    /// <summary>
    /// Same as VisitEntity88, with two sections feeding the extra entries or GetChildren2.
    /// </summary>
    public override void VisitEntity85(CadBlockAlignmentObject alignment)
    {
        ReadIdBufferItems(alignment);
        if (bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            CadObjectBase valueObject = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
            valueObject.twa(bmig);
            string sectionName = GetSectionName();
            if (sectionName == StringTable.GetString(1522686840))
            {
                alignment.GetExtraEntries().Add(valueObject);
            }
            else if (sectionName == StringTable.GetString(1522686196))
            {
                alignment.GetChildren2().Add(valueObject);
            }
        }
    }

    /// <summary>
    /// Same as VisitEntity85, except that in the second section, values whose attribute is 305 or
    /// 306 are built but not stored.
    /// </summary>
    public override void VisitEntity86(CadInsertEntity insert)
    {
        ReadIdBufferItems(insert);
        if (bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            CadObjectBase valueObject = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
            valueObject.twa(bmig);
            string sectionName = GetSectionName();
            if (sectionName == StringTable.GetString(1522686840))
            {
                insert.GetExtraEntries().Add(valueObject);
            }
            else if (sectionName == StringTable.GetString(1522675919))
            {
                if (valueObject.GetAttribute() != CadEntityAttribute.Cad305 && valueObject.GetAttribute() != CadEntityAttribute.Cad306)
                {
                    insert.Items().Add(valueObject);
                }
            }
        }
    }

    /// <summary>
    /// Same as VisitEntity88, with only its first two sections.
    /// </summary>
    public override void VisitEntity84(CadBlockBasePoint basePoint)
    {
        ReadIdBufferItems(basePoint);
        if (bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            CadObjectBase valueObject = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
            valueObject.twa(bmig);
            string sectionName = GetSectionName();
            if (sectionName == StringTable.GetString(1522675826))
            {
                basePoint.GetFirstList().Add(valueObject);
            }
            else if (sectionName == StringTable.GetString(1522686561))
            {
                basePoint.GetSecondList().Add(valueObject);
            }
        }
    }

    /// <summary>
    /// Same as VisitEntity88; here the third section feeds the parameter list.
    /// </summary>
    public override void VisitEntity83(CadBlockVisibility visibility)
    {
        ReadIdBufferItems(visibility);
        if (bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            CadObjectBase valueObject = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
            valueObject.twa(bmig);
            string sectionName = GetSectionName();
            if (sectionName == StringTable.GetString(1522675826))
            {
                visibility.GetFirstList().Add(valueObject);
            }
            else if (sectionName == StringTable.GetString(1522686561))
            {
                visibility.GetSecondList().Add(valueObject);
            }
            else if (sectionName == StringTable.GetString(1522686523))
            {
                visibility.GetParameters().Add(valueObject);
            }
        }
    }

    /// <summary>
    /// In the section, every non-100 line becomes a value in the entry list.
    /// </summary>
    public override void VisitEntity89(MLeaderContextDataObject context)
    {
        if (bmig.GetEntityAttribute() != CadEntityAttribute.Cad100 && GetSectionName() == StringTable.GetString(1522672890))
        {
            CadObjectBase valueObject = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
            valueObject.twa(bmig);
            context.GetEntries().Add(valueObject);
        }
    }

    /// <summary>
    /// After the id-buffer step, non-100 values go to the extra entries or to the entries,
    /// according to the section.
    /// </summary>
    public override void VisitEntity90(BlockParameterObject parameter)
    {
        ReadIdBufferItems(parameter);
        if (bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            CadObjectBase valueObject = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
            valueObject.twa(bmig);
            string sectionName = GetSectionName();
            if (sectionName == StringTable.GetString(1522686840))
            {
                parameter.GetExtraEntries().Add(valueObject);
            }
            else if (sectionName == StringTable.GetString(1522686107))
            {
                parameter.GetEntries().Add(valueObject);
            }
        }
    }

    /// <summary>
    /// The grip and arrow visitors from here to VisitEntity96 run only the id-buffer step.
    /// </summary>
    public override void VisitEntity92(CadBlockVisibilityGripObject grip)
    {
        ReadIdBufferItems(grip);
    }

    public override void VisitEntity93(BlockRotationGrip grip)
    {
        ReadIdBufferItems(grip);
    }

    public override void VisitEntity94(BlockGripLocationEntity grip)
    {
        ReadIdBufferItems(grip);
    }

    public override void VisitEntity95(ArrowElement arrow)
    {
        ReadIdBufferItems(arrow);
    }

    public override void VisitEntity96(BlockLinearGrip grip)
    {
        ReadIdBufferItems(grip);
    }

    /// <summary>
    /// In the history section, every non-100 line is kept as a value.
    /// </summary>
    public override void VisitEntity97(CadHistoryClassObject history)
    {
        if (GetSectionName() == StringTable.GetString(1522687652) && bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            CadObjectBase valueObject = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
            valueObject.twa(bmig);
            history.GetEntries().Add(valueObject);
        }
    }

    /// <summary>
    /// In the list's section, every non-100 line is kept as a value.
    /// </summary>
    public override void VisitEntity98(VisitableEntryList list)
    {
        if (GetSectionName() == StringTable.GetString(1522686276) && bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            CadObjectBase valueObject = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
            valueObject.twa(bmig);
            list.GetEntries().Add(valueObject);
        }
    }

    /// <summary>
    /// After the id-buffer step, non-100 lines become faces or edges according to the section. The
    /// value is built only when one of the two sections matches.
    /// </summary>
    public override void VisitEntity99(PyramidClassObject pyramid)
    {
        ReadIdBufferItems(pyramid);
        if (bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            string keyCode = GetSectionName();
            CadObjectBase newValueObject;
            if (keyCode == StringTable.GetString(1522686221))
            {
                newValueObject = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
                newValueObject.twa(bmig);
                pyramid.GetFaces().Add(newValueObject);
            }
            else if (keyCode == StringTable.GetString(1522686419))
            {
                newValueObject = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
                newValueObject.twa(bmig);
                pyramid.GetEdges().Add(newValueObject);
            }
        }
    }

    /// <summary>
    /// After the id-buffer step, non-100 lines in the extra-entries section are kept.
    /// </summary>
    public override void VisitEntity91(BlockFlipParameters parameters)
    {
        ReadIdBufferItems(parameters);
        if (bmig.GetEntityAttribute() != CadEntityAttribute.Cad100 && GetSectionName() == StringTable.GetString(1522686840))
        {
            CadObjectBase valueObject = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
            valueObject.twa(bmig);
            parameters.GetExtraEntries().Add(valueObject);
        }
    }

    /// <summary>
    /// After the id-buffer step, non-100 lines in its section become block records.
    /// </summary>
    public override void VisitCadFlipGripRecord(CadFlipGripRecord record)
    {
        ReadIdBufferItems(record);
        if (GetSectionName() == StringTable.GetString(1522686909) && bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            CadObjectBase valueObject = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
            valueObject.twa(bmig);
            record.BlockRecords().Add(valueObject);
        }
    }

    /// <summary>
    /// Two sections feed the secondary and the primary link lists, and only the first matching
    /// branch runs.
    /// </summary>
    public override void VisitEntity101(AssocNetworkEntity network)
    {
        if (GetSectionName() == StringTable.GetString(1522687518) && bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            CadObjectBase valueObject = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
            valueObject.twa(bmig);
            network.GetSecondaryLinks().Add(valueObject);
        }
        else if (GetSectionName() == StringTable.GetString(1522686468) && bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            CadObjectBase message = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
            message.twa(bmig);
            network.GetPrimaryLinks().Add(message);
        }
    }

    /// <summary>
    /// Reads a long fixed sequence of optional fields in the material section, each taken only when
    /// its code is the one expected at that point. Six runs of repeated codes (043, 047, 049, 142,
    /// 144 and 147) are collected into lists. A code that appears at two or three points, such as
    /// 270, 271, 272 or 043, goes to the first slot the line reaches.
    /// </summary>
    public override void VisitEntity102(CadMaterialObject material)
    {
        if (entryKey == StringTable.GetString(1522687584) && bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            // Example: 001, 070, 043, 043, 044 fill Attribute001 and Attribute070, skip the steps
            // in between, and put both 043 values in SubEntityList1. They then fill Attribute044,
            // and the next line is tested from Attribute076 on.
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad001)
            {
                material.GetAttribute001().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad002)
            {
                material.GetAttribute002().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad070)
            {
                material.GetAttribute070().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad040)
            {
                material.GetAttribute040().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                material.GetAttribute090().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad071)
            {
                material.GetAttribute071().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad041)
            {
                material.GetAttribute041().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad091)
            {
                material.GetAttribute091().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad042)
            {
                material.GetAttribute042().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad072)
            {
                material.GetAttribute072().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad003)
            {
                material.GetAttribute003().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad073)
            {
                material.GetAttribute073().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad074)
            {
                material.GetAttribute074().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad075)
            {
                material.GetAttribute075().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            // Every consecutive 043 here is collected. A single 043 reached much later, after the
            // 075 alternate, fills Attribute043 instead.
            while (bmig.GetEntityAttribute() == CadEntityAttribute.Cad043)
            {
                CadDoubleProperty value = (CadDoubleProperty)CadAttributeFactory.aseg(bmig.GetEntityAttribute());
                value.twa(bmig);
                material.GetSubEntityList1().Add(value);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad044)
            {
                material.GetAttribute044().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad076)
            {
                material.GetAttribute076().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad045)
            {
                material.GetAttribute045().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad092)
            {
                material.GetAttribute092().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad046)
            {
                material.GetAttribute046().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad077)
            {
                material.GetAttribute077().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad004)
            {
                material.GetAttribute004().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad078)
            {
                material.GetAttribute078().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad079)
            {
                material.GetAttribute079().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad170)
            {
                material.GetAttribute170().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            while (bmig.GetEntityAttribute() == CadEntityAttribute.Cad047)
            {
                CadDoubleProperty value = (CadDoubleProperty)CadAttributeFactory.aseg(bmig.GetEntityAttribute());
                value.twa(bmig);
                material.GetSubEntityList2().Add(value);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad048)
            {
                material.GetAttribute048().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad171)
            {
                material.GetAttribute171().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad006)
            {
                material.GetAttribute006().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad172)
            {
                material.GetAttribute172().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad173)
            {
                material.GetAttribute173().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad174)
            {
                material.GetAttribute174().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            while (bmig.GetEntityAttribute() == CadEntityAttribute.Cad049)
            {
                CadDoubleProperty value = (CadDoubleProperty)CadAttributeFactory.aseg(bmig.GetEntityAttribute());
                value.twa(bmig);
                material.GetSubEntityList3().Add(value);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad140)
            {
                material.GetAttribute140().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad141)
            {
                material.GetAttribute141().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad175)
            {
                material.GetAttribute175().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad007)
            {
                material.GetAttribute007().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad176)
            {
                material.GetAttribute176().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad177)
            {
                material.GetAttribute177().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad178)
            {
                material.GetAttribute178().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            while (bmig.GetEntityAttribute() == CadEntityAttribute.Cad142)
            {
                CadDoubleProperty value = (CadDoubleProperty)CadAttributeFactory.aseg(bmig.GetEntityAttribute());
                value.twa(bmig);
                material.GetSubEntityList4().Add(value);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad143)
            {
                material.GetAttribute143().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad179)
            {
                material.GetAttribute179().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad008)
            {
                material.GetAttribute008().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            // The first 270 met at this point fills Attribute270. A 270 reached only after the 460
            // group goes to the Alt slot, and one reached after 430 goes to Alt2.
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad270)
            {
                material.GetAttribute270().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad271)
            {
                material.GetAttribute271().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad272)
            {
                material.GetAttribute272().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            while (bmig.GetEntityAttribute() == CadEntityAttribute.Cad144)
            {
                CadDoubleProperty value = (CadDoubleProperty)CadAttributeFactory.aseg(bmig.GetEntityAttribute());
                value.twa(bmig);
                material.GetSubEntityList5().Add(value);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad145)
            {
                material.GetAttribute145().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad146)
            {
                material.GetAttribute146().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad273)
            {
                material.GetAttribute273().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad009)
            {
                material.GetAttribute009().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad274)
            {
                material.GetAttribute274().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad275)
            {
                material.GetAttribute275().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad276)
            {
                material.GetAttribute276().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            while (bmig.GetEntityAttribute() == CadEntityAttribute.Cad147)
            {
                CadDoubleProperty value = (CadDoubleProperty)CadAttributeFactory.aseg(bmig.GetEntityAttribute());
                value.twa(bmig);
                material.GetSubEntityList6().Add(value);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad460)
            {
                material.GetAttribute460().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad461)
            {
                material.GetAttribute461().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad462)
            {
                material.GetAttribute462().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad463)
            {
                material.GetAttribute463().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad290)
            {
                material.GetAttribute290().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad464)
            {
                material.GetAttribute464().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad270)
            {
                material.GetAttribute270Alt().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad271)
            {
                material.GetAttribute271Alt().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad465)
            {
                material.GetAttribute465().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad042)
            {
                material.GetAttribute042Alt().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad072)
            {
                material.GetAttribute072Alt().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad003)
            {
                material.GetAttribute003Alt().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad073)
            {
                material.GetAttribute073Alt().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad074)
            {
                material.GetAttribute074Alt().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad075)
            {
                material.GetAttribute075Alt().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad043)
            {
                material.GetAttribute043().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad293)
            {
                material.GetAttribute293().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad272)
            {
                material.GetAttribute272Alt().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad273)
            {
                material.GetAttribute273Alt().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad300)
            {
                material.GetAttribute300().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad291)
            {
                material.GetAttribute291().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad271)
            {
                material.GetAttribute271Alt2().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad469)
            {
                material.GetAttribute469().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad301)
            {
                material.GetAttribute301().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad292)
            {
                material.GetAttribute292().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad062)
            {
                material.GetAttribute062().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad420)
            {
                material.GetAttribute420().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad430)
            {
                material.GetAttribute430().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad270)
            {
                material.GetAttribute270Alt2().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad148)
            {
                material.GetAttribute148().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad090)
            {
                material.GetAttribute090Alt().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad468)
            {
                material.GetAttribute468().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad093)
            {
                material.GetAttribute093().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad094)
            {
                material.GetAttribute094().twa(bmig);
                bmig = currentContext.GetHeader();
            }
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad282)
            {
                material.GetAttribute282().twa(bmig);
                bmig = currentContext.GetHeader();
            }

            // The first line that none of the steps took is made pending.
            m_nextDataLine = bmig;
        }
    }

    /// <summary>
    /// Acts on a 071 in the style section. The 071 line's own value is not stored, and reading
    /// starts with the next line.
    /// </summary>
    public override void VisitEntity103(CadMlineStyle style)
    {
        if (GetSectionName() == StringTable.GetString(1522672655) && bmig.GetEntityAttribute() != CadEntityAttribute.Cad100
            && bmig.GetEntityAttribute() == CadEntityAttribute.Cad071)
        {
            bmig = currentContext.GetHeader();
            // Each 049 opens one set, optionally followed by a 062 and then a 006. Example: 049,
            // 062, 006, 049, 062, 100 gives two sets, the second without a third attribute, and
            // leaves the 100 pending.
            while (bmig.GetEntityAttribute() == CadEntityAttribute.Cad049)
            {
                CadAttributeSet value = new CadAttributeSet();
                value.GetFirstAttribute().twa(bmig);
                bmig = currentContext.GetHeader();
                if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad062)
                {
                    value.GetSecondAttribute().twa(bmig);
                    bmig = currentContext.GetHeader();
                }

                if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad006)
                {
                    value.GetThirdAttribute().twa(bmig);
                    bmig = currentContext.GetHeader();
                }

                style.GetEntities().Add(value);
            }

            m_nextDataLine = bmig;
        }
    }

    /// <summary>
    /// In the section, each non-100 line is stored as a value paired with its attribute.
    /// </summary>
    public override void VisitEntity106(CadSectionViewStyle style)
    {
        if (GetSectionName() == StringTable.GetString(1522686055) && bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            CadObjectBase valueItem = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
            valueItem.twa(bmig);
            style.GetPairs().Add(
                new KeyValuePair<CadEntityAttribute, CadObjectBase>(bmig.GetEntityAttribute(), valueItem));
        }
    }

    /// <summary>
    /// Handles two codes in the table-style section.
    /// </summary>
    public override void VisitEntity107(CadTableStyle style)
    {
        if (GetSectionName() == StringTable.GetString(1522673620) && bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            CadEntityAttribute attribute = bmig.GetEntityAttribute();
            if (attribute == CadEntityAttribute.Cad007)
            {
                // Each 007 begins one entry that CadEntityAttributeMap.ReadEntity reads from this
                // line. It returns the following line, and the loop repeats while that line is
                // another 007. The first other line is made pending.
                while (bmig.GetEntityAttribute() == CadEntityAttribute.Cad007)
                {
                    CadEntityAttributeMap entry = new CadEntityAttributeMap();
                    bmig = entry.ReadEntity(bmig, currentContext);
                    style.GetStyleEntries().Add(entry);
                }

                m_nextDataLine = bmig;
            }
            else if (attribute == CadEntityAttribute.Cad280 && !style.GetOwnerHandle().IsLocked())
            {
                // A 280 fills the flags only while the owner handle does not report IsLocked.
                style.GetFlags().twa(bmig);
            }
        }
    }

    /// <summary>
    /// Same pairing of attribute and value as VisitEntity106.
    /// </summary>
    public override void VisitEntity108(CadVisualStyle style)
    {
        if (GetSectionName() == StringTable.GetString(1522672909) && bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            CadObjectBase valueItem = CadAttributeFactory.aseg(bmig.GetEntityAttribute());
            valueItem.twa(bmig);
            style.GetAttributeEntries().Add(
                new KeyValuePair<CadEntityAttribute, CadObjectBase>(bmig.GetEntityAttribute(), valueItem));
        }
    }

    /// <summary>
    /// A 300 line whose raw value is CELLSTYLE starts a nested record. bmig is first moved past the
    /// marker line, and this parser is then handed to the record's AcceptPrimary, so the record
    /// reads on from the shared bmig.
    /// </summary>
    public override void VisitEntity109(CadCellStyleMap map)
    {
        if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad300
            && bmig.GetRawValue() == CadConsts.CadObjectTypeName.CELLSTYLE.ToString())
        {
            CadEntityRecord cellStyle = new CadEntityRecord();
            bmig = currentContext.GetHeader();
            cellStyle.AcceptPrimary(this);
            map.aofj().Add(cellStyle);
        }
    }

    /// <summary>
    /// Reads record lines until a 309 attribute. The for header fetches the next line after every
    /// pass, including passes that end in continue.
    /// </summary>
    public override void VisitEntity110(CadEntityRecord record)
    {
        for (; bmig.GetEntityAttribute() != CadEntityAttribute.Cad309; bmig = currentContext.GetHeader())
        {
            // A 001 starting with TABLEFORMAT opens a nested table format read through this
            // parser. When the nested read leaves bmig on a 309, continue runs the for increment,
            // which fetches the line after it, so that 309 does not end this loop.
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad001
                && bmig.GetRawValue().StartsWith(CadConsts.CadObjectTypeName.TABLEFORMAT.ToString()))
            {
                record.SetLayer(new CadTableFormat());
                bmig = currentContext.GetHeader();
                record.GetLayer().AcceptPrimary(this);
                continue;
            }

            // Every other line goes to the base-class ApplyEntityAttribute with the record and the
            // line's attribute.
            ApplyEntityAttribute(record, bmig.GetEntityAttribute());
        }
    }

    /// <summary>
    /// Reads a table format until a 309 attribute, and hands nested CONTENTFORMAT, MARGIN and
    /// GRIDFORMAT blocks back to this parser.
    /// </summary>
    public override void VisitEntity114(CadTableFormat format)
    {
        // Clears the section name, so overrides that test entryKey stop matching until it is set
        // again.
        entryKey = string.Empty;
        while (bmig.GetEntityAttribute() != CadEntityAttribute.Cad309)
        {
            // The TABLEFORMAT marker line is skipped.
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad001
                && bmig.GetRawValue().StartsWith(CadConsts.CadObjectTypeName.TABLEFORMAT.ToString()))
            {
                bmig = currentContext.GetHeader();
                continue;
            }

            // Each nested block starts after its marker line and is read through this parser. The
            // fetch at the end of the loop then steps past the line where the nested read stopped.
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad300
                && bmig.GetRawValue().StartsWith(CadConsts.CadObjectTypeName.CONTENTFORMAT.ToString()))
            {
                format.SetDictionary(new CadSymbolEntry());
                bmig = currentContext.GetHeader();
                format.GetDictionary().AcceptPrimary(this);
            }
            else if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad301
                     && bmig.GetRawValue().StartsWith(CadConsts.CadObjectTypeName.MARGIN.ToString()))
            {
                format.SetOwner(new CellMarginObject());
                bmig = currentContext.GetHeader();
                format.GetOwner().AcceptPrimary(this);
            }
            else if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad302
                     && bmig.GetRawValue().StartsWith(CadConsts.CadObjectTypeName.GRIDFORMAT.ToString()))
            {
                // Grid formats are appended to the row list, so several can follow one another,
                // while the content format and the margin each replace a single value.
                GridFormatObject grid = new GridFormatObject();
                bmig = currentContext.GetHeader();
                grid.AcceptPrimary(this);
                format.GetRows().Add(grid);
            }
            else
            {
                ApplyEntityAttribute(format, bmig.GetEntityAttribute());
            }

            bmig = currentContext.GetHeader();
        }
    }

    /// <summary>
    /// Reads a content format until a 309 attribute. The CONTENTFORMAT marker is skipped, and every
    /// other line goes to ApplyEntityAttribute. The 309 line is left in bmig.
    /// </summary>
    public override void VisitEntity112(CadSymbolEntry entry)
    {
        while (bmig.GetEntityAttribute() != CadEntityAttribute.Cad309)
        {
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad001
                && bmig.GetRawValue().StartsWith(CadConsts.CadObjectTypeName.CONTENTFORMAT.ToString()))
            {
                bmig = currentContext.GetHeader();
                continue;
            }

            ApplyEntityAttribute(entry, bmig.GetEntityAttribute());
            bmig = currentContext.GetHeader();
        }
    }

    /// <summary>
    /// Reads a margin until a 309 attribute. Only 040 lines are kept, as line objects in the margin
    /// list, and the CELLMARGIN marker is skipped.
    /// </summary>
    public override void VisitEntity111(CellMarginObject margin)
    {
        while (bmig.GetEntityAttribute() != CadEntityAttribute.Cad309)
        {
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad001
                && bmig.GetRawValue().StartsWith(CadConsts.CadObjectTypeName.CELLMARGIN.ToString()))
            {
                bmig = currentContext.GetHeader();
                continue;
            }

            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad040)
            {
                margin.GetMargins().Add(bmig);
            }

            bmig = currentContext.GetHeader();
        }
    }

    /// <summary>
    /// Reads a grid format until a 309 attribute, skipping the GRIDFORMAT marker and passing every
    /// other line to ApplyEntityAttribute.
    /// </summary>
    public override void bmin(GridFormatObject grid)
    {
        while (bmig.GetEntityAttribute() != CadEntityAttribute.Cad309)
        {
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad001
                && bmig.GetRawValue().StartsWith(CadConsts.CadObjectTypeName.GRIDFORMAT.ToString()))
            {
                bmig = currentContext.GetHeader();
                continue;
            }

            ApplyEntityAttribute(grid, bmig.GetEntityAttribute());
            bmig = currentContext.GetHeader();
        }
    }

    /// <summary>
    /// Appends each consecutive 001 or 003 line as a string entry tagged with its own attribute,
    /// and returns the first other line. It works on the nextLine parameter and leaves bmig
    /// unchanged; callers store the result as pending. Example: 001, 003, 003, 070 appends three
    /// entries and returns the 070 line.
    /// </summary>
    private CadEntityValue ReadTextLines(CadSectionBase cadObjectInstance, CadEntityValue nextLine)
    {
        while (nextLine.GetEntityAttribute() == CadEntityAttribute.Cad001 || nextLine.GetEntityAttribute() == CadEntityAttribute.Cad003)
        {
            cadObjectInstance.AppendEntity(CreateStringEntry(nextLine.GetEntityAttribute(), nextLine.GetRawValue()));
            nextLine = currentContext.GetHeader();
        }

        return nextLine;
    }

    /// <summary>
    /// Camera data: a 070 opens up to three consecutive 070 lines for the direction, scale and
    /// offset, and the stop line is made pending.
    /// </summary>
    private void ReadCameraData(CadEntityBase entity)
    {
        switch (bmig.GetEntityAttribute())
        {
            case CadEntityAttribute.Cad070:
                entity.GetDirection().twa(bmig);
                bmig = currentContext.GetHeader();
                if (CadEntityAttribute.Cad070 == bmig.GetEntityAttribute())
                {
                    entity.GetScale().twa(bmig);
                    bmig = currentContext.GetHeader();
                }

                if (CadEntityAttribute.Cad070 == bmig.GetEntityAttribute())
                {
                    entity.GetOffset().twa(bmig);
                    bmig = currentContext.GetHeader();
                }

                m_nextDataLine = bmig;
                break;
            // A 340 appends a reactor handle without reading ahead.
            case CadEntityAttribute.Cad340:
                entity.GetReactorList().Add(CreateStringEntry(CadEntityAttribute.Cad340, bmig.GetRawValue()));
                break;
        }
    }

    /// <summary>
    /// Reads an embedded MText through a fresh reader, primary or secondary per
    /// m_useNativeCadObjects. The reader's current group is made pending, and bmig is not changed.
    /// </summary>
    private MTextEntity ReadMText()
    {
        MTextEntity item = new MTextEntity();
        CadEntityReader2 dataLine = new CadEntityReader2(currentContext, string.Empty, CadEntityAttribute.Cad000);

        if (m_useNativeCadObjects)
        {
            item.AcceptSecondary(dataLine);
        }
        else
        {
            item.AcceptPrimary(dataLine);
        }

        m_nextDataLine = dataLine.CurrentGroup();
        return item;
    }

    /// <summary>
    /// Shared by VisitEntity81 and VisitEntity48, with the same logic as VisitEntity47: in the
    /// dictionary section, 003 names and 350 or 360 handle values go to two lists.
    /// </summary>
    private void ReadNamedEntries(NamedEntityBase entity)
    {
        if (GetSectionName() == StringTable.GetString(1522676276) && bmig.GetEntityAttribute() != CadEntityAttribute.Cad100)
        {
            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad003)
            {
                entity.GetNames().Add(bmig.AsString());
            }

            if (bmig.GetEntityAttribute() == CadEntityAttribute.Cad350 || bmig.GetEntityAttribute() == CadEntityAttribute.Cad360)
            {
                CadStringEntry entry = (CadStringEntry)CadAttributeFactory.aseg(bmig.GetEntityAttribute());
                entry.twa(bmig);
                entity.GetValues().Add(entry);
            }
        }
    }

    /// <summary>
    /// Stores the size line through twa on sizeValue, then merges each following chunkCode line
    /// into data through dery. It returns the first other line, which also stays in bmig. Example:
    /// 092, 310, 310, 330 merges two chunks and returns the 330 line. With no chunk lines, the line
    /// right after the size is returned.
    /// </summary>
    private CadEntityValue ReadBinaryChunks(CadObjectBase sizeValue, CadBinaryEntry data, CadEntityAttribute chunkCode)
    {
        sizeValue.twa(bmig);
        bmig = currentContext.GetHeader();
        while (bmig.GetEntityAttribute() == chunkCode)
        {
            data.SetBinaryValue(dery(data.GetBinaryValue(), bmig));
            bmig = currentContext.GetHeader();
        }

        return bmig;
    }
}
