/*
 * Writes CAD records (block faces and edges, render settings and environments, entity defaults,
 * materials, table and cell styles) into a StreamContainer as group-code/value pairs. Each method
 * reads its object's getters in a fixed order. It sends each value through WriteValue, which is
 * given only the object, or through WriteCodeValue, which is given the code text and the formatted
 * value. Marker pairs taken from StringTable are placed between runs of values. Most methods
 * finish with WriteExtendedData for the object's header, and the order of calls is exactly the
 * order the pairs appear in the container.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;
using CadConsts = SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

internal sealed partial class CadDxfWriter : IFinalizable
{
    /// <summary>
    /// Output order: the extension data comes first, then a marker pair, then every face, then two
    /// marker pairs back to back, then every edge, then the extended data for the header. All three
    /// markers share the code text from string 1522881431 and differ only in their value string.
    /// </summary>
    private void WriteBlockTable(PyramidClassObject pyramid, SelneNo.StreamContainer container)
    {
        this.WriteExtensionData(pyramid, container);
        this.WriteCodeValue(container, StringTable.GetString(1522881431), StringTable.GetString(1522686221), CadConsts.CadAcadVersion.NONE, 3, 1);
        foreach (CadObjectBase face in pyramid.GetFaces())
        {
            // The attribute's enum integer is written as the group code text, so each attribute
            // enum value must equal the numeric code wanted in the output. FormatValue turns the
            // object into the value text.
            this.WriteCodeValue(container, ((int)face.GetAttribute()).ToString(), this.FormatValue(face), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        // These two markers close the face run and open the edge run. With no faces or no edges
        // they still appear, with nothing between them and their neighbours.
        this.WriteCodeValue(container, StringTable.GetString(1522881431), StringTable.GetString(1522686437), CadConsts.CadAcadVersion.NONE, 3, 1);
        this.WriteCodeValue(container, StringTable.GetString(1522881431), StringTable.GetString(1522686419), CadConsts.CadAcadVersion.NONE, 3, 1);
        foreach (CadObjectBase edge in pyramid.GetEdges())
        {
            this.WriteCodeValue(container, ((int)edge.GetAttribute()).ToString(), this.FormatValue(edge), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        // Extended data is written last, so anything the header adds follows all face and edge
        // pairs.
        this.WriteExtendedData(container, pyramid.GetHeader());
    }
    /// <summary>
    /// Each entry is written with its attribute's integer as the code, followed by the header's
    /// extended data. An empty list produces only the extended data.
    /// </summary>
    private void WriteSymbolTable(VisitableEntryList list, SelneNo.StreamContainer container)
    {
        foreach (CadObjectBase entry in list.GetEntries())
        {
            this.WriteCodeValue(container, ((int)entry.GetAttribute()).ToString(), this.FormatValue(entry), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        this.WriteExtendedData(container, list.GetHeader());
    }
    /// <summary>
    /// Writes ten values, one marker pair, then nine more values, then the header's extended data.
    /// A reader matches the values by position, so inserting, removing or reordering any WriteValue
    /// call shifts everything after it.
    /// </summary>
    private void WriteHeaderVariables(CadRenderSettingsObject settings, SelneNo.StreamContainer container)
    {
        this.WriteValue(container, settings.GetValue090A());
        this.WriteValue(container, settings.GetText001A());
        this.WriteValue(container, settings.GetFlag290A());
        this.WriteValue(container, settings.GetFlag290B());
        this.WriteValue(container, settings.GetFlag290C());
        this.WriteValue(container, settings.GetFlag290D());
        this.WriteValue(container, settings.GetText001B());
        this.WriteValue(container, settings.GetText001C());
        this.WriteValue(container, settings.GetValue090B());
        this.WriteValue(container, settings.GetFlag290E());
        // This marker separates the first group of ten values from the second group of nine.
        this.WriteCodeValue(container, StringTable.GetString(1522881431), StringTable.GetString(1522686415), CadConsts.CadAcadVersion.NONE, 3, 1);
        this.WriteValue(container, settings.GetValue090C());
        this.WriteValue(container, settings.GetShort070A());
        this.WriteValue(container, settings.GetValue090D());
        this.WriteValue(container, settings.GetValue090E());
        this.WriteValue(container, settings.GetShort070B());
        this.WriteValue(container, settings.GetShort070C());
        this.WriteValue(container, settings.GetReal040A());
        this.WriteValue(container, settings.GetReal040B());
        this.WriteValue(container, settings.GetFlag290A());
        this.WriteExtendedData(container, settings.GetHeader());
    }
    /// <summary>
    /// Nine attributes in a fixed sequence, then the header's extended data. Any reordering changes
    /// the output.
    /// </summary>
    private void WriteLineTypeTable(CadRenderSettings2 settings, SelneNo.StreamContainer container)
    {
        this.WriteValue(container, settings.GetLayerAttribute());
        this.WriteValue(container, settings.GetLineTypeAttribute());
        this.WriteValue(container, settings.GetColorAttribute());
        this.WriteValue(container, settings.GetThicknessAttribute());
        this.WriteValue(container, settings.GetStyleAttribute());
        this.WriteValue(container, settings.GetPlotStyleAttribute());
        this.WriteValue(container, settings.GetMaterialAttribute());
        this.WriteValue(container, settings.GetScaleAttribute());
        this.WriteValue(container, settings.GetTransparencyAttribute());
        this.WriteExtendedData(container, settings.GetHeader());
    }
    /// <summary>
    /// Writes the environment's values in the order they appear here, ending with the name string
    /// and then the header's extended data.
    /// </summary>
    private void WriteTextStyleTable(CadRenderEnvironment environment, SelneNo.StreamContainer container)
    {
        this.WriteValue(container, environment.GetFormatVersion());
        this.WriteValue(container, environment.GetFogEnabled());
        this.WriteValue(container, environment.GetFogBackgroundEnabled());
        this.WriteValue(container, environment.GetFogMode());
        this.WriteValue(container, environment.GetFogDepthMode());
        this.WriteValue(container, environment.GetToneMode());
        this.WriteValue(container, environment.GetFogDensityNear());
        this.WriteValue(container, environment.GetFogDensityFar());
        this.WriteValue(container, environment.GetFogNearDistance());
        this.WriteValue(container, environment.GetFogFarDistance());
        this.WriteValue(container, environment.GetImageEnabled());
        this.WriteValue(container, environment.GetEnvironmentName());
        this.WriteExtendedData(container, environment.GetHeader());
    }
    /// <summary>
    /// The slot numbers in the getter names do not follow the write order: 06 comes before 05, 09
    /// before 08, and 23 before 22. The output follows this call sequence and not the slot
    /// numbering, so keep the sequence when editing. A single marker pair splits the run after the
    /// ninth value.
    /// </summary>
    private void WriteDimensionStyles(CadEntityDefaults2 defaults, SelneNo.StreamContainer container)
    {
        this.WriteValue(container, defaults.GetCode090Slot01());
        this.WriteValue(container, defaults.GetCode001Slot02());
        this.WriteValue(container, defaults.GetCode290Slot03());
        this.WriteValue(container, defaults.GetCode290Slot06());
        this.WriteValue(container, defaults.GetCode290Slot05());
        this.WriteValue(container, defaults.GetCode290Slot07());
        this.WriteValue(container, defaults.GetCode001Slot09());
        this.WriteValue(container, defaults.GetCode001Slot08());
        this.WriteValue(container, defaults.GetCode090Slot04());
        // The marker comes after the first nine values (slots 01 to 09). Everything from slot 10
        // onward follows it.
        this.WriteCodeValue(container, StringTable.GetString(1522881431), StringTable.GetString(1522686383), CadConsts.CadAcadVersion.NONE, 3, 1);
        this.WriteValue(container, defaults.GetCode090Slot10());
        this.WriteValue(container, defaults.GetCode090Slot11());
        this.WriteValue(container, defaults.GetCode090Slot12());
        this.WriteValue(container, defaults.GetCode070Slot13());
        this.WriteValue(container, defaults.GetCode040Slot14());
        this.WriteValue(container, defaults.GetCode040Slot15());
        this.WriteValue(container, defaults.GetCode040Slot16());
        this.WriteValue(container, defaults.GetCode040Slot17());
        this.WriteValue(container, defaults.GetCode040Slot18());
        this.WriteValue(container, defaults.GetCode040Slot19());
        this.WriteValue(container, defaults.GetCode070Slot20());
        this.WriteValue(container, defaults.GetCode290Slot21());
        this.WriteValue(container, defaults.GetCode290Slot23());
        this.WriteValue(container, defaults.GetCode090Slot22());
        this.WriteValue(container, defaults.GetCode090Slot24());
        this.WriteValue(container, defaults.GetCode090Slot25());
        this.WriteValue(container, defaults.GetCode290Slot26());
        this.WriteValue(container, defaults.GetCode090Slot27());
        this.WriteValue(container, defaults.GetCode290Slot28());
        this.WriteValue(container, defaults.GetCode040Slot29());
        this.WriteValue(container, defaults.GetCode090Slot30());
        this.WriteValue(container, defaults.GetCode090Slot31());
        this.WriteValue(container, defaults.GetCode090Slot32());
        this.WriteValue(container, defaults.GetCode090Slot33());
        this.WriteValue(container, defaults.GetCode290Slot34());
        this.WriteValue(container, defaults.GetCode090Slot35());
        this.WriteValue(container, defaults.GetCode290Slot36());
        this.WriteValue(container, defaults.GetCode290Slot37());
        this.WriteValue(container, defaults.GetCode290Slot38());
        this.WriteValue(container, defaults.GetCode040Slot39());
        this.WriteValue(container, defaults.GetCode040Slot40());
        this.WriteValue(container, defaults.GetCode040Slot41());
        this.WriteValue(container, defaults.GetCode070Slot42());
        this.WriteValue(container, defaults.GetCode070Slot43());
        this.WriteValue(container, defaults.GetCode040Slot44());
        this.WriteValue(container, defaults.GetCode070Slot45());
        this.WriteValue(container, defaults.GetCode070Slot46());
        this.WriteValue(container, defaults.GetCode290Slot47());
        this.WriteValue(container, defaults.GetCode001Slot48());
        this.WriteValue(container, defaults.GetCode090Slot49());
        this.WriteValue(container, defaults.GetCode070Slot50());
        this.WriteValue(container, defaults.GetCode090Slot51());
        this.WriteValue(container, defaults.GetCode290Slot52());
        this.WriteValue(container, defaults.GetCode040Slot53());
        this.WriteExtendedData(container, defaults.GetHeader());
    }
    /// <summary>
    /// Six values in a fixed order, then the header's extended data.
    /// </summary>
    private void WriteUcsTable(CadRenderEnvironmentObject environment, SelneNo.StreamContainer container)
    {
        this.WriteValue(container, environment.GetEntityHandle());
        this.WriteValue(container, environment.GetFlagsValue());
        this.WriteValue(container, environment.GetLineTypeName());
        this.WriteValue(container, environment.GetExtraDataValue());
        this.WriteValue(container, environment.GetSecondaryFlags());
        this.WriteValue(container, environment.GetTransparencyValue());
        this.WriteExtendedData(container, environment.GetHeader());
    }
    /// <summary>
    /// Each point is written as three separate values, X then Y then Z. The primary point comes
    /// before the secondary point, and they sit between the version flag and the extra version
    /// flag.
    /// </summary>
    private void WriteViewportTable(CadNavisworksModelDef model, SelneNo.StreamContainer container)
    {
        this.WriteValue(container, model.GetOwnerHandle());
        this.WriteValue(container, model.GetVersionFlag());
        this.WriteValue(container, model.GetPrimaryPoint().GetX());
        this.WriteValue(container, model.GetPrimaryPoint().GetY());
        this.WriteValue(container, model.GetPrimaryPoint().GetZ());
        this.WriteValue(container, model.GetSecondaryPoint().GetX());
        this.WriteValue(container, model.GetSecondaryPoint().GetY());
        this.WriteValue(container, model.GetSecondaryPoint().GetZ());
        this.WriteValue(container, model.GetExtraVersionFlag());
        this.WriteExtendedData(container, model.GetHeader());
    }
    /// <summary>
    /// Writes a table style's cell styles as nested blocks. Each block opens with a type name on
    /// code 300, 301 or 302 plus a code-1 marker, and closes with a code-309 marker. Both markers
    /// come from format string 1522869986 applied to the type name and to entry 1522686345 (open)
    /// or 1522686077 (close). Unlike most writers here, no WriteExtendedData call follows.
    /// </summary>
    private void WriteTableStyles(CadCellStyleMap styleMap, string name, SelneNo.StreamContainer container)
    {
        // The style map's code-90 value is read from its entity table under the key from string
        // 1522676398. It is written before the count check, so it appears even when there are no
        // cell styles.
        this.WriteCodeValue(container, 90.ToString(), this.FormatValue(styleMap.EntityTable[StringTable.GetString(1522676398)][CadEntityAttribute.Cad090]), CadConsts.CadAcadVersion.NONE, 3, 1);
        // With zero cell styles, the method writes only the code-90 pair above.
        if (styleMap.GetCellStyles().Count > 0)
        {
            // Both variables are declared once and reused. typeName is reassigned before each
            // block so that its ToString text becomes that block's type name.
            int index;
            CadObjectTypeName typeName;
            foreach (CadEntityRecord cellStyle in styleMap.GetCellStyles())
            {
                typeName = CadObjectTypeName.CELLSTYLE;
                this.WriteCodeValue(container, 300.ToString(), typeName.ToString(), CadConsts.CadAcadVersion.NONE, 3, 1);
                // Without a layer, the whole table-format section (content format, margin and grid
                // formats) is skipped, and only the cell style's own marker, values and close
                // follow the code-300 line.
                if (cellStyle.GetLayer() != null)
                {
                    this.WriteCodeValue(container, 1.ToString(), string.Format(StringTable.GetString(1522869986), CadObjectTypeName.TABLEFORMAT, StringTable.GetString(1522686345)), CadConsts.CadAcadVersion.NONE, 3, 1);
                    // Unlike the other WriteCodeValue calls in this method, the code-90 value of
                    // each nested block (here and at the content and grid formats) passes 6 as the
                    // last argument.
                    this.WriteCodeValue(container, 90.ToString(), this.FormatValue(cellStyle.GetLayer().EntityTable[string.Empty][CadEntityAttribute.Cad090]), CadConsts.CadAcadVersion.NONE, 3, 6);
                    this.WriteAttributeGroup(container, cellStyle.GetLayer().EntityTable, string.Empty, true, new CadEntityAttribute[]
					{
						CadEntityAttribute.Cad170,
						CadEntityAttribute.Cad091,
						CadEntityAttribute.Cad092,
						CadEntityAttribute.Cad062,
						CadEntityAttribute.Cad093
					}, null, null);
                    // The content format is a block nested inside the table format. It opens with
                    // code 300 and is closed by its own 309 before the layer's Cad171 value is
                    // written.
                    if (cellStyle.GetLayer().GetContentFormat() != null)
                    {
                        typeName = CadObjectTypeName.CONTENTFORMAT;
                        this.WriteCodeValue(container, 300.ToString(), typeName.ToString(), CadConsts.CadAcadVersion.NONE, 3, 1);
                        this.WriteCodeValue(container, 1.ToString(), string.Format(StringTable.GetString(1522869986), CadObjectTypeName.CONTENTFORMAT, StringTable.GetString(1522686345)), CadConsts.CadAcadVersion.NONE, 3, 1);
                        this.WriteCodeValue(container, 90.ToString(), this.FormatValue(cellStyle.GetLayer().GetContentFormat().EntityTable[string.Empty][CadEntityAttribute.Cad090]), CadConsts.CadAcadVersion.NONE, 3, 6);
                        this.WriteAttributeGroup(container, cellStyle.GetLayer().GetContentFormat().EntityTable, string.Empty, true, new CadEntityAttribute[]
						{
							CadEntityAttribute.Cad090,
							CadEntityAttribute.Cad091,
							CadEntityAttribute.Cad092,
							CadEntityAttribute.Cad093,
							CadEntityAttribute.Cad300,
							CadEntityAttribute.Cad040,
							CadEntityAttribute.Cad140,
							CadEntityAttribute.Cad094,
							CadEntityAttribute.Cad062,
							CadEntityAttribute.Cad340,
							CadEntityAttribute.Cad144
						}, null, null);
                        this.WriteCodeValue(container, 309.ToString(), string.Format(StringTable.GetString(1522869986), CadObjectTypeName.CONTENTFORMAT, StringTable.GetString(1522686077)), CadConsts.CadAcadVersion.NONE, 3, 1);
                    }
                    // Cad171 is written on its own so that it falls between the content-format
                    // block and the margin block. The same applies to Cad094 after the margin.
                    this.WriteAttributeGroup(container, cellStyle.GetLayer().EntityTable, string.Empty, true, new CadEntityAttribute[]
					{
						CadEntityAttribute.Cad171
					}, null, null);
                    // The margin opens with type name MARGIN on code 301, but its open and close
                    // markers are built from CELLMARGIN. Each margin value carries its own code
                    // from GetCode and is written as its string form.
                    if (cellStyle.GetLayer().GetCellMargin() != null)
                    {
                        typeName = CadObjectTypeName.MARGIN;
                        this.WriteCodeValue(container, 301.ToString(), typeName.ToString(), CadConsts.CadAcadVersion.NONE, 3, 1);
                        this.WriteCodeValue(container, 1.ToString(), string.Format(StringTable.GetString(1522869986), CadObjectTypeName.CELLMARGIN, StringTable.GetString(1522686345)), CadConsts.CadAcadVersion.NONE, 3, 1);
                        foreach (CadEntityValue value in cellStyle.GetLayer().GetCellMargin().GetValues())
                        {
                            this.WriteCodeValue(container, value.GetCode().ToString(), value.AsString(), CadConsts.CadAcadVersion.NONE, 3, 1);
                        }
                        this.WriteCodeValue(container, 309.ToString(), string.Format(StringTable.GetString(1522869986), CadObjectTypeName.CELLMARGIN, StringTable.GetString(1522686077)), CadConsts.CadAcadVersion.NONE, 3, 1);
                    }
                    this.WriteAttributeGroup(container, cellStyle.GetLayer().EntityTable, string.Empty, true, new CadEntityAttribute[]
					{
						CadEntityAttribute.Cad094
					}, null, null);
                    // The code-95 value that precedes each grid format begins at 1 and is doubled
                    // after each one. For three grid formats the emitted values are 1, 2 and 4.
                    CadInt32EntityProperty gridFlag = new CadInt32EntityProperty();
                    gridFlag.SetValue(1);
                    // The index loop reads the grid-format list on every pass. With an empty list,
                    // no code-95 or GRIDFORMAT blocks are written and the table format closes
                    // right after Cad094.
                    for (index = 0; index < cellStyle.GetLayer().GetGridFormats().Count; index++)
                    {
                        this.WriteCodeValue(container, 95.ToString(), this.FormatValue(gridFlag), CadConsts.CadAcadVersion.NONE, 3, 1);
                        GridFormatObject gridFormat = cellStyle.GetLayer().GetGridFormats()[index];
                        typeName = CadObjectTypeName.GRIDFORMAT;
                        this.WriteCodeValue(container, 302.ToString(), typeName.ToString(), CadConsts.CadAcadVersion.NONE, 3, 1);
                        this.WriteCodeValue(container, 1.ToString(), string.Format(StringTable.GetString(1522869986), CadObjectTypeName.GRIDFORMAT, StringTable.GetString(1522686345)), CadConsts.CadAcadVersion.NONE, 3, 1);
                        this.WriteCodeValue(container, 90.ToString(), this.FormatValue(gridFormat.EntityTable[string.Empty][CadEntityAttribute.Cad090]), CadConsts.CadAcadVersion.NONE, 3, 6);
                        this.WriteAttributeGroup(container, gridFormat.EntityTable, string.Empty, true, new CadEntityAttribute[]
						{
							CadEntityAttribute.Cad091,
							CadEntityAttribute.Cad062,
							CadEntityAttribute.Cad092,
							CadEntityAttribute.Cad340,
							CadEntityAttribute.Cad093,
							CadEntityAttribute.Cad040
						}, null, null);
                        this.WriteCodeValue(container, 309.ToString(), string.Format(StringTable.GetString(1522869986), CadObjectTypeName.GRIDFORMAT, StringTable.GetString(1522686077)), CadConsts.CadAcadVersion.NONE, 3, 1);
                        // The doubling happens after the grid format's 309, so the next
                        // iteration's code-95 line carries the new value.
                        gridFlag.SetValue(gridFlag.GetValue52() * 2);
                    }
                    // The table format's close follows every grid format, so the table-format
                    // block contains the content format, the margin and all grid formats.
                    this.WriteCodeValue(container, 309.ToString(), string.Format(StringTable.GetString(1522869986), CadObjectTypeName.TABLEFORMAT, StringTable.GetString(1522686077)), CadConsts.CadAcadVersion.NONE, 3, 1);
                }
                // The cell style's own open marker comes after its layer's table-format block, not
                // directly after the code-300 line. Its 90, 91 and 300 values and its 309 close
                // follow it.
                this.WriteCodeValue(container, 1.ToString(), string.Format(StringTable.GetString(1522869986), CadObjectTypeName.CELLSTYLE, StringTable.GetString(1522686345)), CadConsts.CadAcadVersion.NONE, 3, 1);
                this.WriteCodeValue(container, 90.ToString(), this.FormatValue(cellStyle.EntityTable[string.Empty][CadEntityAttribute.Cad090]), CadConsts.CadAcadVersion.NONE, 3, 1);
                this.WriteAttributeGroup(container, cellStyle.EntityTable, string.Empty, true, new CadEntityAttribute[]
				{
					CadEntityAttribute.Cad091,
					CadEntityAttribute.Cad300
				}, null, null);
                this.WriteCodeValue(container, 309.ToString(), string.Format(StringTable.GetString(1522869986), CadObjectTypeName.CELLSTYLE, StringTable.GetString(1522686077)), CadConsts.CadAcadVersion.NONE, 3, 1);
            }
        }
    }
    /// <summary>
    /// Writes every value stored under the given key of the entity table, and then the header's
    /// extended data. WriteValue receives only the value object, so no code is passed here.
    /// </summary>
    private void WriteDictionaryEntry(MLeaderStyleEntity entity, string key, SelneNo.StreamContainer container)
    {
        foreach (KeyValuePair<CadEntityAttribute, CadObjectBase> keyValuePair in entity.EntityTable[key])
        {
            this.WriteValue(container, keyValuePair.Value);
        }
        this.WriteExtendedData(container, entity.GetHeader());
    }
    /// <summary>
    /// Each attribute entry is written with its enum integer as the code, followed by the header's
    /// extended data.
    /// </summary>
    private void WriteExtensionDictionary(CadVisualStyle style, SelneNo.StreamContainer container)
    {
        foreach (KeyValuePair<CadEntityAttribute, CadObjectBase> entry in style.GetAttributeEntries())
        {
            this.WriteCodeValue(container, ((int)entry.Key).ToString(), this.FormatValue(entry.Value), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        this.WriteExtendedData(container, style.GetHeader());
    }
    /// <summary>
    /// First writes the values under the given key, then a marker pair, then the style's pairs with
    /// their enum integers as codes, and finally the extended data.
    /// </summary>
    private void WriteTableEntryObject(CadSectionViewStyle style, string key, SelneNo.StreamContainer container)
    {
        foreach (KeyValuePair<CadEntityAttribute, CadObjectBase> keyValuePair in style.EntityTable[key])
        {
            this.WriteValue(container, keyValuePair.Value);
        }
        // The key parameter is reused to hold the marker value. Strings are passed by value, so
        // the caller's argument is not changed.
        key = StringTable.GetString(1522686055);
        this.WriteCodeValue(container, StringTable.GetString(1522881431), key, CadConsts.CadAcadVersion.NONE, 3, 1);
        foreach (KeyValuePair<CadEntityAttribute, CadObjectBase> keyValuePair in style.GetPairs())
        {
            this.WriteCodeValue(container, ((int)keyValuePair.Key).ToString(), this.FormatValue(keyValuePair.Value), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        this.WriteExtendedData(container, style.GetHeader());
    }
    /// <summary>
    /// Four values with explicit codes 90, 70, 71 and 72, in that order, then the header's extended
    /// data.
    /// </summary>
    private void WriteViewportData(RasterVariablesRecord record, SelneNo.StreamContainer container)
    {
        this.WriteCodeValue(container, 90.ToString(), this.FormatValue(record.GetVersion()), CadConsts.CadAcadVersion.NONE, 3, 1);
        this.WriteCodeValue(container, 70.ToString(), this.FormatValue(record.GetDisplayFlags()), CadConsts.CadAcadVersion.NONE, 3, 1);
        this.WriteCodeValue(container, 71.ToString(), this.FormatValue(record.GetImageFlags()), CadConsts.CadAcadVersion.NONE, 3, 1);
        this.WriteCodeValue(container, 72.ToString(), this.FormatValue(record.GetClipFlags()), CadConsts.CadAcadVersion.NONE, 3, 1);
        this.WriteExtendedData(container, record.GetHeader());
    }
    /// <summary>
    /// Same shape as WriteDictionaryEntry: every value under the key, then the header's extended
    /// data.
    /// </summary>
    private void WriteBlockRecord(CadEntity8 entity, string key, SelneNo.StreamContainer container)
    {
        foreach (KeyValuePair<CadEntityAttribute, CadObjectBase> keyValuePair in entity.EntityTable[key])
        {
            this.WriteValue(container, keyValuePair.Value);
        }
        this.WriteExtendedData(container, entity.GetHeader());
    }
    /// <summary>
    /// Writes a long fixed sequence of material attributes, with six sub-entity lists interleaved
    /// at fixed points. Each list element is written with its attribute integer as the code and the
    /// formatted result of GetValue52 as the value. An empty list adds nothing, and the fixed
    /// attributes around it stay in place.
    /// </summary>
    private void WriteLayerTable(CadMaterialObject material, SelneNo.StreamContainer container)
    {
        this.WriteValue(container, material.GetAttribute001());
        this.WriteValue(container, material.GetAttribute002());
        this.WriteValue(container, material.GetAttribute070());
        this.WriteValue(container, material.GetAttribute040());
        this.WriteValue(container, material.GetAttribute090());
        this.WriteValue(container, material.GetAttribute071());
        this.WriteValue(container, material.GetAttribute041());
        this.WriteValue(container, material.GetAttribute091());
        this.WriteValue(container, material.GetAttribute042());
        this.WriteValue(container, material.GetAttribute072());
        this.WriteValue(container, material.GetAttribute003());
        this.WriteValue(container, material.GetAttribute073());
        this.WriteValue(container, material.GetAttribute074());
        this.WriteValue(container, material.GetAttribute075());
        // The first sub-entity list comes after the Attribute075 value and before Attribute044.
        foreach (CadDoubleProperty property in material.GetSubEntityList1())
        {
            this.WriteCodeValue(container, ((int)property.GetAttribute()).ToString(), this.FormatValue(property.GetValue52()), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        this.WriteValue(container, material.GetAttribute044());
        this.WriteValue(container, material.GetAttribute076());
        this.WriteValue(container, material.GetAttribute045());
        this.WriteValue(container, material.GetAttribute092());
        this.WriteValue(container, material.GetAttribute046());
        this.WriteValue(container, material.GetAttribute077());
        this.WriteValue(container, material.GetAttribute004());
        this.WriteValue(container, material.GetAttribute078());
        this.WriteValue(container, material.GetAttribute079());
        this.WriteValue(container, material.GetAttribute170());
        foreach (CadDoubleProperty property in material.GetSubEntityList2())
        {
            this.WriteCodeValue(container, ((int)property.GetAttribute()).ToString(), this.FormatValue(property.GetValue52()), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        this.WriteValue(container, material.GetAttribute048());
        this.WriteValue(container, material.GetAttribute171());
        this.WriteValue(container, material.GetAttribute006());
        this.WriteValue(container, material.GetAttribute172());
        this.WriteValue(container, material.GetAttribute173());
        this.WriteValue(container, material.GetAttribute174());
        this.WriteValue(container, material.GetAttribute174());
        foreach (CadDoubleProperty property in material.GetSubEntityList3())
        {
            this.WriteCodeValue(container, ((int)property.GetAttribute()).ToString(), this.FormatValue(property.GetValue52()), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        this.WriteValue(container, material.GetAttribute140());
        this.WriteValue(container, material.GetAttribute141());
        this.WriteValue(container, material.GetAttribute175());
        this.WriteValue(container, material.GetAttribute007());
        this.WriteValue(container, material.GetAttribute176());
        this.WriteValue(container, material.GetAttribute177());
        this.WriteValue(container, material.GetAttribute178());
        foreach (CadDoubleProperty property in material.GetSubEntityList4())
        {
            this.WriteCodeValue(container, ((int)property.GetAttribute()).ToString(), this.FormatValue(property.GetValue52()), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        this.WriteValue(container, material.GetAttribute143());
        this.WriteValue(container, material.GetAttribute179());
        this.WriteValue(container, material.GetAttribute008());
        this.WriteValue(container, material.GetAttribute270());
        this.WriteValue(container, material.GetAttribute271());
        this.WriteValue(container, material.GetAttribute272());
        foreach (CadDoubleProperty property in material.GetSubEntityList5())
        {
            this.WriteCodeValue(container, ((int)property.GetAttribute()).ToString(), this.FormatValue(property.GetValue52()), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        this.WriteValue(container, material.GetAttribute145());
        this.WriteValue(container, material.GetAttribute146());
        this.WriteValue(container, material.GetAttribute273());
        this.WriteValue(container, material.GetAttribute009());
        this.WriteValue(container, material.GetAttribute274());
        this.WriteValue(container, material.GetAttribute275());
        foreach (CadDoubleProperty property in material.GetSubEntityList6())
        {
            this.WriteCodeValue(container, ((int)property.GetAttribute()).ToString(), this.FormatValue(property.GetValue52()), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        this.WriteValue(container, material.GetAttribute460());
        this.WriteValue(container, material.GetAttribute461());
        this.WriteValue(container, material.GetAttribute462());
        this.WriteValue(container, material.GetAttribute463());
        this.WriteValue(container, material.GetAttribute290());
        this.WriteValue(container, material.GetAttribute464());
        this.WriteValue(container, material.GetAttribute270Alt());
        this.WriteValue(container, material.GetAttribute271Alt());
        this.WriteValue(container, material.GetAttribute465());
        this.WriteValue(container, material.GetAttribute042Alt());
        this.WriteValue(container, material.GetAttribute072Alt());
        this.WriteValue(container, material.GetAttribute003Alt());
        this.WriteValue(container, material.GetAttribute073Alt());
        this.WriteValue(container, material.GetAttribute074Alt());
        this.WriteValue(container, material.GetAttribute075Alt());
        this.WriteValue(container, material.GetAttribute043());
        this.WriteValue(container, material.GetAttribute293());
        this.WriteValue(container, material.GetAttribute272Alt());
        this.WriteValue(container, material.GetAttribute272Alt());
        this.WriteValue(container, material.GetAttribute273Alt());
        this.WriteValue(container, material.GetAttribute300());
        this.WriteValue(container, material.GetAttribute291());
        this.WriteValue(container, material.GetAttribute271Alt2());
        this.WriteValue(container, material.GetAttribute469());
        this.WriteValue(container, material.GetAttribute301());
        this.WriteValue(container, material.GetAttribute292());
        this.WriteValue(container, material.GetAttribute062());
        this.WriteValue(container, material.GetAttribute420());
        this.WriteValue(container, material.GetAttribute430());
        this.WriteValue(container, material.GetAttribute270Alt2());
        this.WriteValue(container, material.GetAttribute148());
        this.WriteValue(container, material.GetAttribute090Alt());
        this.WriteValue(container, material.GetAttribute468());
        this.WriteValue(container, material.GetAttribute093());
        this.WriteValue(container, material.GetAttribute094());
        this.WriteValue(container, material.GetAttribute282());
        this.WriteExtendedData(container, material.GetHeader());
    }
    /// <summary>
    /// The first three pairs use explicit codes 70, 3 and 290, all read from the entity table under
    /// the key from string 1522675204. A marker pair follows, then every entry with its enum
    /// integer as the code, then the extended data.
    /// </summary>
    private void WriteTableStyleHeader(EntityAttributeTable table, SelneNo.StreamContainer container)
    {
        this.WriteCodeValue(container, 70.ToString(), this.FormatValue(table.EntityTable[StringTable.GetString(1522675204)][CadEntityAttribute.Cad070]), CadConsts.CadAcadVersion.NONE, 3, 1);
        this.WriteCodeValue(container, 3.ToString(), this.FormatValue(table.EntityTable[StringTable.GetString(1522675204)][CadEntityAttribute.Cad003]), CadConsts.CadAcadVersion.NONE, 3, 1);
        this.WriteCodeValue(container, 290.ToString(), this.FormatValue(table.EntityTable[StringTable.GetString(1522675204)][CadEntityAttribute.Cad290]), CadConsts.CadAcadVersion.NONE, 3, 1);
        // The marker separates the three fixed header values from the variable-length entry list
        // that follows.
        this.WriteCodeValue(container, StringTable.GetString(1522881431), StringTable.GetString(1522686040), CadConsts.CadAcadVersion.NONE, 3, 1);
        foreach (KeyValuePair<CadEntityAttribute, CadObjectBase> keyValuePair in table.GetEntries())
        {
            this.WriteCodeValue(container, ((int)keyValuePair.Key).ToString(), this.FormatValue(keyValuePair.Value), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        this.WriteExtendedData(container, table.GetHeader());
    }
}
