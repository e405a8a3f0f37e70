/*
 * Part of CadDxfWriter: it turns a range of CAD object types into ordered group-code/value pairs
 * on a SelneNo.StreamContainer. Most methods follow the same shape. They call a shared prefix
 * writer (WriteTableRecord, WriteCommonEntityData, WriteVertexList, WriteLayerTableRecord,
 * WriteObjectHeader and others), then write a subclass marker, then that type's own values, and
 * most finish with WriteExtendedData on the entity's header. Because pairs go out in call order,
 * reordering any call changes the output layout. WriteInsertEntity also passes each child back
 * through WriteEntity, so nested objects come out after their parent's data.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

    internal sealed partial class CadDxfWriter : IFinalizable
    {
        /// <summary>
        /// Writes everything WriteTableRecord writes, then a code-100 "AcDbBlockTableRecord"
        /// marker, then one pair per entry. Unlike most methods here it does not call
        /// WriteExtendedData, so the entries are the last pairs it writes.
        /// </summary>
        private void WriteBlockRecordWithEntities(BlockParameterObject cadEntity, SelneNo.StreamContainer streamContainer)
        {
            WriteTableRecord(cadEntity, streamContainer);
            WriteGroupCode(streamContainer, (100).ToString(), "AcDbBlockTableRecord", CadAcadVersion.NONE, 3, ((short)(1)));
            foreach (CadObjectBase ent in cadEntity.GetEntries())
            {
                // The group code is the entry's attribute enum cast to int and written in decimal,
                // so an attribute whose value is 330 gives the code "330". If GetEntries is empty,
                // the marker is the last pair written.
                WriteGroupCode(streamContainer, ((int)(ent.GetAttribute())).ToString(), FormatValue(ent), CadAcadVersion.NONE, 3, ((short)(1)));
            }
        }

        /// <summary>
        /// Shared prefix for WriteBlockRecordWithEntities and WriteMText. In order it writes: the
        /// symbol-table entry, the "AcDbBlockBegin" marker, codes 280 and 281, an "AcDbEntity"
        /// marker, the header's section-1 items, then the extra entries.
        /// </summary>
        private void WriteTableRecord(CadEntityBase2 cadEntity, SelneNo.StreamContainer streamContainer)
        {
            WriteSymbolTableEntry(cadEntity, streamContainer);
            WriteGroupCode(streamContainer, (100).ToString(), "AcDbBlockBegin", CadAcadVersion.NONE, 3, ((short)(1)));
            // Codes 280 and 281 take GetValue52 from the primary and secondary attribute objects,
            // so both getters must return objects for these calls to run.
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad280, FormatValue(cadEntity.GetPrimaryAttribute().GetValue52()), "AcDbBlockBegin");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad281, FormatValue(cadEntity.GetSecondaryAttribute().GetValue52()), "AcDbBlockBegin");
            WriteGroupCode(streamContainer, (100).ToString(), "AcDbEntity", CadAcadVersion.NONE, 3, ((short)(1)));
            // Header section index 1 is written here. WriteMultiline and WriteMText read index 2
            // instead. These items go out through GetRawValue without passing through FormatValue.
            foreach (CadEntityValue entity in cadEntity.GetHeader().GetSections()[1].GetItems())
            {
                WriteGroupCode(streamContainer, ((int)(entity.GetEntityAttribute())).ToString(), entity.GetRawValue(), CadAcadVersion.NONE, 3, ((short)(1)));
            }

            // Extra entries always follow the section-1 items, each keyed by its own attribute
            // number, as in WriteBlockRecordWithEntities.
            foreach (CadObjectBase ent in cadEntity.GetExtraEntries())
            {
                WriteGroupCode(streamContainer, ((int)(ent.GetAttribute())).ToString(), FormatValue(ent), CadAcadVersion.NONE, 3, ((short)(1)));
            }
        }

        /// <summary>
        /// Writes the entity's value under Cad040 in the "AcDbBlockEnd" subclass, then one fixed
        /// pair, then the header's extended data.
        /// </summary>
        private void WriteTextStyle(CadDoubleEntity cadEntity, SelneNo.StreamContainer streamContainer)
        {
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad040, FormatValue(cadEntity.GetValue()), "AcDbBlockEnd");
            WriteGroupCode(streamContainer, "AcDbEntity", "AcDbEntity", CadAcadVersion.NONE, 3, ((short)(1)));
            WriteExtendedData(streamContainer, cadEntity.GetHeader());
        }

        /// <summary>
        /// Writes the primary and secondary attributes first, then the paired item lists, then the
        /// extended data.
        /// </summary>
        private void WriteHatch(LightListEntity cadEntity, SelneNo.StreamContainer streamContainer)
        {
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad090, FormatValue((CadObjectBase)cadEntity.GetPrimaryAttribute()), "AcDbFace");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad090, FormatValue((CadObjectBase)cadEntity.GetSecondaryAttribute()), "AcDbFace");
            // The loop count is the secondary attribute's GetValue52. For example, a value of 3
            // runs i = 0, 1, 2 and emits 5/1 pairs three times, six pairs in all. A value of 0 or
            // less writes no pairs. Both item lists must hold at least that many elements.
            for (int i = 0; i <= (cadEntity.GetSecondaryAttribute().GetValue52() - 1); i++)
            {
                // Code 5 always comes from the primary list and code 1 from the secondary list at
                // the same index, keeping each pair together in the output.
                WriteGroupCode(streamContainer, (5).ToString(), cadEntity.GetPrimaryItems()[i].GetValue52(), CadAcadVersion.NONE, 3, ((short)(1)));
                WriteGroupCode(streamContainer, (1).ToString(), cadEntity.GetSecondaryItems()[i].GetValue52(), CadAcadVersion.NONE, 3, ((short)(1)));
            }

            WriteExtendedData(streamContainer, cadEntity.GetHeader());
        }

        /// <summary>
        /// A Layout is first passed to WriteCommonEntityData, so all of its plot-setting codes come
        /// before the "AcDbDimension" marker and the layout-specific values below.
        /// </summary>
        private void WriteDimension(Layout cadEntity, SelneNo.StreamContainer streamContainer)
        {
            WriteCommonEntityData(cadEntity, streamContainer);
            WriteGroupCode(streamContainer, "AcDbEntity", "AcDbDimension", CadAcadVersion.NONE, 3, ((short)(1)));
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad001, cadEntity.GetLayoutName(), "AcDbDimension");
            // Layout type and tab order are integers. The type is cast to short so the short
            // overload of FormatValue formats it.
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad070, FormatValue((short)cadEntity.GetLayoutType()), "AcDbDimension");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad071, FormatValue(cadEntity.GetTabOrder()), "AcDbDimension");
            // Limits are two-dimensional. Min X/Y go to codes 10/20 and max X/Y to 11/21, and no Z
            // is written for either.
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad010, FormatValue(cadEntity.GetLimitsMin().GetX()), "AcDbDimension");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad020, FormatValue(cadEntity.GetLimitsMin().GetY()), "AcDbDimension");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad011, FormatValue(cadEntity.GetLimitsMax().GetX()), "AcDbDimension");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad021, FormatValue(cadEntity.GetLimitsMax().GetY()), "AcDbDimension");
            // Extents carry Z as well: min at 12/22/32 and max at 14/24/34.
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad012, FormatValue(cadEntity.GetExtentsMin().GetX()), "AcDbDimension");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad022, FormatValue(cadEntity.GetExtentsMin().GetY()), "AcDbDimension");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad032, FormatValue(cadEntity.GetExtentsMin().GetZ()), "AcDbDimension");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad014, FormatValue(cadEntity.GetExtentsMax().GetX()), "AcDbDimension");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad024, FormatValue(cadEntity.GetExtentsMax().GetY()), "AcDbDimension");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad034, FormatValue(cadEntity.GetExtentsMax().GetZ()), "AcDbDimension");
            // Each point is split into separate X, Y and Z codes. Readers rebuild the point from
            // the code triple, so the three calls for a point must stay on matching codes.
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad015, FormatValue(cadEntity.GetViewportCenter().GetX()), "AcDbDimension");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad025, FormatValue(cadEntity.GetViewportCenter().GetY()), "AcDbDimension");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad035, FormatValue(cadEntity.GetViewportCenter().GetZ()), "AcDbDimension");
            // Code 146 sits between the viewport center and the insertion point. Output follows
            // call order rather than code number.
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad146, FormatValue(cadEntity.GetZoomScale()), "AcDbDimension");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad013, FormatValue(cadEntity.GetInsertionPoint().GetX()), "AcDbDimension");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad023, FormatValue(cadEntity.GetInsertionPoint().GetY()), "AcDbDimension");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad033, FormatValue(cadEntity.GetInsertionPoint().GetZ()), "AcDbDimension");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad016, FormatValue(cadEntity.GetViewportPoint().GetX()), "AcDbDimension");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad026, FormatValue(cadEntity.GetViewportPoint().GetY()), "AcDbDimension");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad036, FormatValue(cadEntity.GetViewportPoint().GetZ()), "AcDbDimension");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad017, FormatValue(cadEntity.GetOriginPoint().GetX()), "AcDbDimension");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad027, FormatValue(cadEntity.GetOriginPoint().GetY()), "AcDbDimension");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad037, FormatValue(cadEntity.GetOriginPoint().GetZ()), "AcDbDimension");
            // Print-style mode is cast to short before formatting, like the layout type above.
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad076, FormatValue((short)cadEntity.GetPrintStyleMode()), "AcDbDimension");
            // Block name, printer config, media name, plot style table and view name are passed to
            // WriteAttribute without FormatValue.
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad330, cadEntity.GetBlockName(), "AcDbDimension");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad331, cadEntity.GetPrinterConfig(), "AcDbDimension");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad345, cadEntity.GetMediaName(), "AcDbDimension");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad346, cadEntity.GetPlotStyleTable(), "AcDbDimension");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad333, cadEntity.GetViewName(), "AcDbDimension");
            WriteExtendedData(streamContainer, cadEntity.GetHeader());
        }

        /// <summary>
        /// Writes only the shared plot-setting block and the extended data, with no subclass marker
        /// of its own.
        /// </summary>
        private void WriteEntityBody(CadEntity9 cadEntity, SelneNo.StreamContainer streamContainer)
        {
            WriteCommonEntityData(cadEntity, streamContainer);
            WriteExtendedData(streamContainer, cadEntity.GetHeader());
        }

        /// <summary>
        /// Shared by WriteDimension and WriteEntityBody. Every value here is written under the
        /// "AcDbAssocDependency" subclass name, in a fixed order that does not follow code number.
        /// </summary>
        private void WriteCommonEntityData(CadEntity9 cadEntity, SelneNo.StreamContainer streamContainer)
        {
            // The four text fields use codes 1, 2, 4 and 6, passed through unformatted.
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad001, cadEntity.GetPageSetupName(), "AcDbAssocDependency");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad002, cadEntity.GetCanonicalMediaName(), "AcDbAssocDependency");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad004, cadEntity.GetPlotDeviceName(), "AcDbAssocDependency");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad006, cadEntity.GetPrinterName(), "AcDbAssocDependency");
            // Margins go left, bottom, right, top onto codes 40 to 43, in that order.
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad040, FormatValue(cadEntity.GetMarginLeft()), "AcDbAssocDependency");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad041, FormatValue(cadEntity.GetMarginBottom()), "AcDbAssocDependency");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad042, FormatValue(cadEntity.GetMarginRight()), "AcDbAssocDependency");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad043, FormatValue(cadEntity.GetMarginTop()), "AcDbAssocDependency");
            // Each two-dimensional value splits into consecutive codes: plot style info into 44/45
            // and paper margins into 46/47.
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad044, FormatValue(cadEntity.GetPlotStyleInfo().GetX()), "AcDbAssocDependency");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad045, FormatValue(cadEntity.GetPlotStyleInfo().GetY()), "AcDbAssocDependency");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad046, FormatValue(cadEntity.GetPaperMargins().GetX()), "AcDbAssocDependency");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad047, FormatValue(cadEntity.GetPaperMargins().GetY()), "AcDbAssocDependency");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad048, FormatValue(cadEntity.GetPlotWindowLowerLeft().GetX()), "AcDbAssocDependency");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad049, FormatValue(cadEntity.GetPlotWindowLowerLeft().GetY()), "AcDbAssocDependency");
            // Codes 48 and 49 hold the lower-left window corner and 140 and 141 the upper-right
            // one.
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad140, FormatValue(cadEntity.GetPlotWindowUpperRight().GetX()), "AcDbAssocDependency");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad141, FormatValue(cadEntity.GetPlotWindowUpperRight().GetY()), "AcDbAssocDependency");
            // The numerator is written before the denominator, which matches the code order 142
            // then 143.
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad142, FormatValue(cadEntity.GetCustomScaleNumerator()), "AcDbAssocDependency");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad143, FormatValue(cadEntity.GetCustomScaleDenominator()), "AcDbAssocDependency");
            // Paper size, orientation, units and shade plot are cast to short, so they are written
            // as integers under codes 70, 72, 73 and 74.
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad070, FormatValue((short)cadEntity.GetPaperSize()), "AcDbAssocDependency");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad072, FormatValue((short)cadEntity.GetPlotOrientation()), "AcDbAssocDependency");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad073, FormatValue((short)cadEntity.GetPaperUnits()), "AcDbAssocDependency");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad074, FormatValue((short)cadEntity.GetShadePlot()), "AcDbAssocDependency");
            // The style sheet string under code 7 sits between codes 74 and 75. The order of these
            // calls defines the output order.
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad007, cadEntity.GetStyleSheet(), "AcDbAssocDependency");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad075, FormatValue((short)cadEntity.GetUnitsType()), "AcDbAssocDependency");
            // The scale factor (147) sits between units type (75) and scale type (76). Plot type
            // (77) and rotation (78) follow.
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad147, FormatValue(cadEntity.GetScaleFactor()), "AcDbAssocDependency");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad076, FormatValue((short)cadEntity.GetScaleType()), "AcDbAssocDependency");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad077, FormatValue((short)cadEntity.GetPlotType()), "AcDbAssocDependency");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad078, FormatValue(cadEntity.GetPlotRotation()), "AcDbAssocDependency");
            // The plot viewport's X and Y go to codes 148 and 149. The settings name under code
            // 333 closes the block.
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad148, FormatValue(cadEntity.GetPlotViewport().GetX()), "AcDbAssocDependency");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad149, FormatValue(cadEntity.GetPlotViewport().GetY()), "AcDbAssocDependency");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad333, cadEntity.GetPlotSettingsName(), "AcDbAssocDependency");
        }

        /// <summary>
        /// Writes one fixed pair, then one code-8 pair per object, then the extended data. An empty
        /// object list leaves only the fixed pair and the extended data.
        /// </summary>
        private void WriteGroupEntity(CadGroupEntity cadEntity, SelneNo.StreamContainer streamContainer)
        {
            WriteGroupCode(streamContainer, "AcDbEntity", "AcDbDictionary", CadAcadVersion.NONE, 3, ((short)(1)));
            foreach (CadStringEntry el in cadEntity.GetObjects())
            {
                WriteGroupCode(streamContainer, (8).ToString(), el.GetValue52(), CadAcadVersion.NONE, 3, ((short)(1)));
            }

            WriteExtendedData(streamContainer, cadEntity.GetHeader());
        }

        /// <summary>
        /// Writes the version under code 90 and the owner handle under code 330, both tagged
        /// "AcDbLayout", then the header's extended data.
        /// </summary>
        private void WriteReferenceEntity(ImageDefReactor cadEntity, SelneNo.StreamContainer streamContainer)
        {
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad090, FormatValue(cadEntity.GetVersion()), "AcDbLayout");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad330, cadEntity.GetOwnerHandle(), "AcDbLayout");
            WriteExtendedData(streamContainer, cadEntity.GetHeader());
        }

        /// <summary>
        /// Writes the text (300), flags (70) and size (71), then one code-340 pair per extra text
        /// attribute, then the extended data.
        /// </summary>
        private void WriteTextEntity(GroupEntity cadEntity, SelneNo.StreamContainer streamContainer)
        {
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad300, cadEntity.GetText(), "AcDbPlotSettings");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad070, FormatValue(cadEntity.GetFlags()), "AcDbPlotSettings");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad071, FormatValue(cadEntity.GetSize()), "AcDbPlotSettings");
            foreach (CadStringEntry el in cadEntity.GetExtraTextAttributes())
            {
                WriteGroupCode(streamContainer, (340).ToString(), el.GetValue52(), CadAcadVersion.NONE, 3, ((short)(1)));
            }

            WriteExtendedData(streamContainer, cadEntity.GetHeader());
        }

        /// <summary>
        /// Writes the flags and name directly with WriteGroupCode under codes 280 and 1. Unlike its
        /// neighbours, it does not pass through the entity table or a subclass name.
        /// </summary>
        private void WriteAttributeDefinition(DictionaryVariableEntity cadEntity, SelneNo.StreamContainer streamContainer)
        {
            WriteGroupCode(streamContainer, (280).ToString(), FormatValue(cadEntity.GetFlags()), CadAcadVersion.NONE, 3, ((short)(1)));
            WriteGroupCode(streamContainer, (1).ToString(), cadEntity.GetName(), CadAcadVersion.NONE, 3, ((short)(1)));
            WriteExtendedData(streamContainer, cadEntity.GetHeader());
        }

        /// <summary>
        /// Writes the vertex list and this entity's extended data first, then each child through
        /// WriteEntity. Each child's full output therefore follows the parent's extended data.
        /// Nested children repeat this through the same recursion.
        /// </summary>
        private void WriteInsertEntity(DictionaryObject cadEntity, SelneNo.StreamContainer streamContainer)
        {
            WriteVertexList(cadEntity, streamContainer);
            WriteExtendedData(streamContainer, cadEntity.GetHeader());
            foreach (CadEntity8 att in cadEntity.GetChildren())
            {
                WriteEntity(att, streamContainer);
            }
        }

        /// <summary>
        /// Writes the vertex list, then one fixed "AcDbViewport" pair, then the extended data.
        /// </summary>
        private void WriteCircle(DataDictionaryObject cadEntity, SelneNo.StreamContainer streamContainer)
        {
            WriteVertexList(cadEntity, streamContainer);
            WriteGroupCode(streamContainer, "AcDbEntity", "AcDbViewport", CadAcadVersion.NONE, 3, ((short)(1)));
            WriteExtendedData(streamContainer, cadEntity.GetHeader());
        }

        /// <summary>
        /// Writes the vertex list, the "AcDbPolyline" pair, the text under code 340, then the
        /// extended data.
        /// </summary>
        private void WriteArc(TextEntity cadEntity, SelneNo.StreamContainer streamContainer)
        {
            WriteVertexList(cadEntity, streamContainer);
            WriteGroupCode(streamContainer, "AcDbEntity", "AcDbPolyline", CadAcadVersion.NONE, 3, ((short)(1)));
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad340, cadEntity.GetText(), "AcDbPolyline");
            WriteExtendedData(streamContainer, cadEntity.GetHeader());
        }

        /// <summary>
        /// Shared by WriteInsertEntity, WriteCircle and WriteArc. It writes codes 280 and 281, then
        /// walks the names and values in parallel by index.
        /// </summary>
        private void WriteVertexList(NamedEntityBase cadEntity, SelneNo.StreamContainer streamContainer)
        {
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad280, FormatValue(cadEntity.GetColorIndex()), "AcDbPlotSettings");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad281, FormatValue(cadEntity.GetLineWeightIndex()), "AcDbPlotSettings");
            for (int i = 0; i <= (cadEntity.GetNames().Count - 1); i++)
            {
                // Names equal to "AcDbClientObject" (an exact, case-sensitive match) are skipped,
                // along with the value at the same index. For example, names [A,
                // "AcDbClientObject", B] with values [v0] give: 3/A, then v0 under its own code,
                // then 3/B. B gets no value because the values count 1 is not greater than 2.
                if ((cadEntity.GetNames()[i] != "AcDbClientObject"))
                {
                    WriteGroupCode(streamContainer, (3).ToString(), cadEntity.GetNames()[i], CadAcadVersion.NONE, 3, ((short)(1)));
                    // The values list may be shorter than the names list. A name past its end is
                    // written alone, with no value pair.
                    if ((cadEntity.GetValues().Count > i))
                    {
                        // The value's attribute enum, cast to int, becomes the group code. The
                        // value itself is formatted through the CadObjectBase overload of
                        // FormatValue.
                        WriteGroupCode(streamContainer, ((int)cadEntity.GetValues()[i].GetAttribute()).ToString(), FormatValue((CadObjectBase)cadEntity.GetValues()[i]), CadAcadVersion.NONE, 3, ((short)(1)));
                    }
                }
            }
        }

        private void WriteDictionaryEntry(CadBlockRepresentationData cadEntity, SelneNo.StreamContainer streamContainer)
        {
            // Codes 70 and 340 are read from the entity's own table under "AcDbSpatialFilter",
            // then written back through WriteAttribute with the same table and subclass. The table
            // must already hold both entries.
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad070, FormatValue(cadEntity.EntityTable["AcDbSpatialFilter"][CadEntityAttribute.Cad070]), "AcDbSpatialFilter");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad340, FormatValue(cadEntity.EntityTable["AcDbSpatialFilter"][CadEntityAttribute.Cad340]), "AcDbSpatialFilter");
            WriteExtendedData(streamContainer, cadEntity.GetHeader());
        }

        private void WriteDimensionStyle(BlockGripLocationEntity cadEntity, SelneNo.StreamContainer streamContainer)
        {
            // Writes the extension data first, then the "AcDbProxyEntity" marker. Codes 91 and 300
            // are then read from the entity table under that subclass, so the table must hold
            // them.
            WriteExtensionData(cadEntity, streamContainer);
            WriteGroupCode(streamContainer, (100).ToString(), "AcDbProxyEntity", CadAcadVersion.NONE, 3, ((short)(1)));
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad091, FormatValue(cadEntity.EntityTable["AcDbProxyEntity"][CadEntityAttribute.Cad091]), "AcDbProxyEntity");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad300, FormatValue(cadEntity.EntityTable["AcDbProxyEntity"][CadEntityAttribute.Cad300]), "AcDbProxyEntity");
            WriteExtendedData(streamContainer, cadEntity.GetHeader());
        }

        private void WriteMultiline(CadBlockBasePoint cadEntity, SelneNo.StreamContainer streamContainer)
        {
            // Writes the table record header, an "AcDbLayerTableRecord" marker and the header's
            // section-2 items as raw values. No extended data follows.
            WriteTableRecordHeader(cadEntity, streamContainer);
            WriteGroupCode(streamContainer, (100).ToString(), "AcDbLayerTableRecord", CadAcadVersion.NONE, 3, ((short)(1)));
            foreach (CadEntityValue entity in cadEntity.GetHeader().GetSections()[2].GetItems())
            {
                WriteGroupCode(streamContainer, ((int)(entity.GetEntityAttribute())).ToString(), entity.GetRawValue(), CadAcadVersion.NONE, 3, ((short)(1)));
            }
        }

        private void WriteSolid(CadBlockAlignmentGrip cadEntity, SelneNo.StreamContainer streamContainer)
        {
            // Uses the layer table record prefix, then writes each grip with its own attribute
            // number as the code, then the extended data.
            WriteLayerTableRecord(cadEntity, streamContainer);
            WriteGroupCode(streamContainer, (100).ToString(), "AcDbBlockReference", CadAcadVersion.NONE, 3, ((short)(1)));
            foreach (CadObjectBase ent in cadEntity.GetGrips())
            {
                WriteGroupCode(streamContainer, ((int)(ent.GetAttribute())).ToString(), FormatValue(ent), CadAcadVersion.NONE, 3, ((short)(1)));
            }

            WriteExtendedData(streamContainer, cadEntity.GetHeader());
        }

        private void WriteViewport(BlockFlipState cadEntity, SelneNo.StreamContainer streamContainer)
        {
            // Same pattern as WriteSolid, but uses WriteObjectHeader as the prefix and writes the
            // items from GetItems4.
            WriteObjectHeader(cadEntity, streamContainer);
            WriteGroupCode(streamContainer, (100).ToString(), "AcDbBlockTableRecord", CadAcadVersion.NONE, 3, ((short)(1)));
            foreach (CadObjectBase ent in cadEntity.GetItems4())
            {
                WriteGroupCode(streamContainer, ((int)(ent.GetAttribute())).ToString(), FormatValue(ent), CadAcadVersion.NONE, 3, ((short)(1)));
            }

            WriteExtendedData(streamContainer, cadEntity.GetHeader());
        }

        private void WriteRay(CadFlipGripRecord cadEntity, SelneNo.StreamContainer streamContainer)
        {
            // Same pattern as WriteSolid, but writes the objects returned by BlockRecords after
            // the "AcDbAttributeDefinition" marker.
            WriteLayerTableRecord(cadEntity, streamContainer);
            WriteGroupCode(streamContainer, (100).ToString(), "AcDbAttributeDefinition", CadAcadVersion.NONE, 3, ((short)(1)));
            foreach (CadObjectBase ent in cadEntity.BlockRecords())
            {
                WriteGroupCode(streamContainer, ((int)(ent.GetAttribute())).ToString(), FormatValue(ent), CadAcadVersion.NONE, 3, ((short)(1)));
            }

            WriteExtendedData(streamContainer, cadEntity.GetHeader());
        }

        private void WriteXline(CadBlockVisibilityGripObject cadEntity, SelneNo.StreamContainer streamContainer)
        {
            // Writes only the layer table record prefix and its marker: no items and no extended
            // data.
            WriteLayerTableRecord(cadEntity, streamContainer);
            WriteGroupCode(streamContainer, (100).ToString(), "AcDbAttribute", CadAcadVersion.NONE, 3, ((short)(1)));
        }

        private void WriteSpline(ArrowElement cadEntity, SelneNo.StreamContainer streamContainer)
        {
            // Writes the layer table record prefix, the "AcDbMText" marker and the extended data,
            // with nothing type-specific in between.
            WriteLayerTableRecord(cadEntity, streamContainer);
            WriteGroupCode(streamContainer, (100).ToString(), "AcDbMText", CadAcadVersion.NONE, 3, ((short)(1)));
            WriteExtendedData(streamContainer, cadEntity.GetHeader());
        }

        private void WriteMText(BlockFlipParameters cadEntity, SelneNo.StreamContainer streamContainer)
        {
            // Through WriteTableRecord this writes the section-1 items. The loop below adds
            // section 2, so both sections appear, with the values from GetAttribute305 to
            // GetAttribute308 between them.
            WriteTableRecord(cadEntity, streamContainer);
            WriteGroupCode(streamContainer, (100).ToString(), "AcDbLine", CadAcadVersion.NONE, 3, ((short)(1)));
            // WriteValue receives only the stream and the value object, with no group code or
            // subclass name.
            WriteValue(streamContainer, cadEntity.GetAttribute305());
            WriteValue(streamContainer, cadEntity.GetAttribute306());
            WriteValue(streamContainer, cadEntity.GetAttribute307());
            WriteValue(streamContainer, cadEntity.GetAttribute308());
            foreach (CadEntityValue entity in cadEntity.GetHeader().GetSections()[2].GetItems())
            {
                WriteGroupCode(streamContainer, ((int)(entity.GetEntityAttribute())).ToString(), entity.GetRawValue(), CadAcadVersion.NONE, 3, ((short)(1)));
            }

            // Two more values follow the section-2 items, then the extended data. Their position
            // after the loop is part of the output order.
            WriteValue(streamContainer, cadEntity.GetAttribute309());
            WriteValue(streamContainer, cadEntity.GetAttribute096());
            WriteExtendedData(streamContainer, cadEntity.GetHeader());
        }

        private void WriteFace(BlockLinearGrip cadEntity, SelneNo.StreamContainer streamContainer)
        {
            // Writes the layer table record prefix, the "AcDbText" marker, then the three grips
            // under codes 140, 141 and 142 in order. No extended data follows.
            WriteLayerTableRecord(cadEntity, streamContainer);
            WriteGroupCode(streamContainer, (100).ToString(), "AcDbText", CadAcadVersion.NONE, 3, ((short)(1)));
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad140, FormatValue(cadEntity.GetFirstGrip()), "AcDbText");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad141, FormatValue(cadEntity.GetSecondGrip()), "AcDbText");
            WriteAttribute(cadEntity.EntityTable, streamContainer, CadEntityAttribute.Cad142, FormatValue(cadEntity.GetThirdGrip()), "AcDbText");
        }
    }
