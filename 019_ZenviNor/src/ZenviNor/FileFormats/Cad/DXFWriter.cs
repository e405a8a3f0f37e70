/*
 * Serializes one non-graphical CAD object as DXF group-code/value pairs into a shared stream
 * container. Every object gets the same header first: type name under group 0, handle under group
 * 5, its application-code groups, and its owner under group 330. A first switch on the object's
 * type name then picks a subclass-marker value, which is written under group 100 when it is
 * non-empty. A second switch on the same type name casts the object to its concrete class and
 * hands it, with the same stream container, to a type-specific writer for the body. Pairs are
 * appended in call order, so the header, the marker and the body must come in that sequence.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;
using ZenviNor.FileFormats.Cad.CadObjects.DimAssoc;
using ZenviNor.FileFormats.Cad.CadObjects.Field;
using ZenviNor.FileFormats.Cad.CadObjects.Section;
using ZenviNor.FileFormats.Cad.CadObjects.SunStudy;
using ZenviNor.FileFormats.Cad.CadObjects.UnderlayDefinition;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextDataClasses;
using ZenviNor.FileFormats.Cad.CadObjects.PersSubentManager;
using ZenviNor.FileFormats.Cad.CadObjects.DataTable;
using ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject;
using ZenviNor.FileFormats.Cad.Dwg.PageAndSection.Writer;

namespace ZenviNor.FileFormats.Cad
{
    public partial class DxfWriter : ICadWriter
    {
        #region internal

        /// <summary>
        /// Writes one object record into streamContainer as header pairs, an optional group-100
        /// marker and a type-specific body. Both switches key on obj.TypeName and must be kept in
        /// step. A type with no case in the first switch throws CadException before any marker or
        /// body is written, though its header pairs are already in the stream. A type accepted by
        /// the first switch needs a matching case in the second. The casts in the second switch are
        /// direct casts, so an object whose runtime class does not match its TypeName throws
        /// InvalidCastException partway through the record.
        /// </summary>
        private void WriteObject(CadBaseObject obj, StreamContainer streamContainer)
        {
            // In DXF, group 0 starts a new object, so this pair must come first. The enum member's
            // ToString() supplies the name that appears in the file, for example "DICTIONARY" or
            // "XRECORD".
            WriteKeyValueToStream(streamContainer, "0", obj.TypeName.ToString());
            // Group 5 carries the object's handle, which other records can refer to, such as the
            // group-330 owner pointers written by other objects.
            WriteKeyValueToStream(streamContainer, "5", obj.ObjectHandle);
            // Application-code groups are written after the handle and before the owner pointer,
            // so they sit inside the common header ahead of any subclass data.
            WriteApplicationCodesContainer(obj.ApplicationCodesContainer, string.Empty, streamContainer);

            // Group 330 holds the soft-pointer handle of the owning object. It goes through
            // WriteToStreamIfSet rather than WriteKeyValueToStream, unlike the 0 and 5 pairs
            // above.
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad330, obj.SoftOwner);

            // Starts empty. Types that leave it empty, the placeholder, object-pointer and
            // table-content cases, get no group-100 pair from this method.
            string code = string.Empty;

            // Chooses only the value written under group 100 just after the header; the record's
            // body is written by the second switch. Several types map to the same marker, such as
            // all the dynamic-block grips, actions and parameters.
            switch (obj.TypeName)
            {
                // The three dictionary variants share one case. Each still gets its own body
                // writer in the second switch.
                case CadObjectTypeName.ACDBDICTIONARYWDFLT:
                case CadObjectTypeName.DICTIONARY:
                case CadObjectTypeName.ACMDATADICTIONARY:
                    code = "100";
                    break;
                // For the cases that assign the literal "100", the pair written below is group 100
                // with value "100". Any further subclass markers for these types come from their
                // body writers.
                case CadObjectTypeName.XRECORD:
                    code = "100";
                    break;
                case CadObjectTypeName.ACDBDETAILVIEWSTYLE:
                    code = "100";
                    break;
                // LAYOUT and PLOTSETTINGS both open with the AcDbPlotSettings marker. For LAYOUT,
                // WriteCadLayout writes the rest of the record.
                case CadObjectTypeName.LAYOUT:
                    code = "AcDbPlotSettings";
                    break;
                case CadObjectTypeName.PLOTSETTINGS:
                    code = "AcDbPlotSettings";
                    break;
                case CadObjectTypeName.MATERIAL:
                    code = "100";
                    break;
                // MLEADERSTYLE is one of three types whose chosen marker is also passed into the
                // body writer. The others are SCALE and CELLSTYLEMAP.
                case CadObjectTypeName.MLEADERSTYLE:
                    code = "AcDbMLeaderStyle";
                    break;
                case CadObjectTypeName.MLINESTYLE:
                    code = "100";
                    break;
                case CadObjectTypeName.SCALE:
                    code = "100";
                    break;
                case CadObjectTypeName.ACDBSECTIONVIEWSTYLE:
                    code = "100";
                    break;
                // The reactor and the image definition it belongs with get different markers:
                // AcDbRasterImageDefReactor here and AcDbRasterImageDef under IMAGEDEF.
                case CadObjectTypeName.IMAGEDEF_REACTOR:
                    code = "AcDbRasterImageDefReactor";
                    break;
                case CadObjectTypeName.TABLESTYLE:
                    code = "100";
                    break;
                case CadObjectTypeName.VISUALSTYLE:
                    code = "100";
                    break;
                case CadObjectTypeName.DICTIONARYVAR:
                    code = "100";
                    break;
                case CadObjectTypeName.CELLSTYLEMAP:
                    code = "100";
                    break;
                case CadObjectTypeName.RASTERVARIABLES:
                    code = "AcDbRasterVariables";
                    break;
                case CadObjectTypeName.SORTENTSTABLE:
                    code = "AcDbSortentsTable";
                    break;
                case CadObjectTypeName.ACAD_PROXY_OBJECT:
                    code = "100";
                    break;
                case CadObjectTypeName.ACMDATAENTRYBLOCK:
                    code = "100";
                    break;
                case CadObjectTypeName.ACAMGFILTERDAT:
                    code = "AcDbMatchGeoPropertyFilterDat";
                    break;
                case CadObjectTypeName.LAYER_INDEX:
                    code = "100";
                    break;
                case CadObjectTypeName.IDBUFFER:
                    code = "AcDbIdBuffer";
                    break;
                case CadObjectTypeName.IMAGEDEF:
                    code = "AcDbRasterImageDef";
                    break;
                case CadObjectTypeName.ACDBASSOCPERSSUBENTMANAGER:
                    code = "100";
                    break;
                case CadObjectTypeName.ACDBPERSSUBENTMANAGER:
                    code = "100";
                    break;
                case CadObjectTypeName.FIELDLIST:
                    code = "100";
                    break;
                case CadObjectTypeName.FIELD:
                    code = "100";
                    break;
                case CadObjectTypeName.GROUP:
                    code = "100";
                    break;
                case CadObjectTypeName.ACAD_EVALUATION_GRAPH:
                    code = "AcDbEvalGraph";
                    break;
                case CadObjectTypeName.ACDB_DYNAMICBLOCKPURGEPREVENTER_VERSION:
                    code = "100";
                    break;
                case CadObjectTypeName.DIMASSOC:
                    code = "100";
                    break;
                case CadObjectTypeName.BREAKDATA:
                    code = "100";
                    break;
                case CadObjectTypeName.ACDBASSOCNETWORK:
                    code = "100";
                    break;
                case CadObjectTypeName.DBCOLOR:
                    code = "100";
                    break;
                // Twenty dynamic-block types share the AcDbBlockAction marker: the pyramid class
                // and every grip, action, parameter and grip-location type listed here. Each one
                // still has its own case in the second switch.
                case CadObjectTypeName.ACSH_PYRAMID_CLASS:
                case CadObjectTypeName.BLOCKVISIBILITYGRIP:
                case CadObjectTypeName.BLOCKFLIPGRIP:
                case CadObjectTypeName.BLOCKLINEARGRIP:
                case CadObjectTypeName.BLOCKXYGRIP:
                case CadObjectTypeName.BLOCKALIGNMENTGRIP:
                case CadObjectTypeName.BLOCKSTRETCHACTION:
                case CadObjectTypeName.BLOCKSCALEACTION:
                case CadObjectTypeName.BLOCKFLIPACTION:
                case CadObjectTypeName.BLOCKMOVEACTION:
                case CadObjectTypeName.BLOCKGRIPLOCATIONCOMPONENT:
                case CadObjectTypeName.BLOCKROTATIONGRIP:
                case CadObjectTypeName.BLOCKPOINTPARAMETER:
                case CadObjectTypeName.BLOCKVISIBILITYPARAMETER:
                case CadObjectTypeName.BLOCKBASEPOINTPARAMETER:
                case CadObjectTypeName.BLOCKALIGNMENTPARAMETER:
                case CadObjectTypeName.BLOCKROTATIONPARAMETER:
                case CadObjectTypeName.BLOCKROTATEACTION:
                case CadObjectTypeName.BLOCKLINEARPARAMETER:
                case CadObjectTypeName.BLOCKFLIPPARAMETER:
                    code = "AcDbBlockAction";
                    break;
                case CadObjectTypeName.ACDB_BLOCKREPRESENTATION_DATA:
                    code = "AcDbBlockRepresentationXData";
                    break;
                case CadObjectTypeName.LAYER_FILTER:
                    code = "AcDbLayerFilter";
                    break;
                case CadObjectTypeName.LIGHTLIST:
                    code = "AcDbLightList";
                    break;
                case CadObjectTypeName.SPATIAL_INDEX:
                    code = "100";
                    break;
                // The three object-context-data classes share the AcDbObjectContextData marker
                // before their individual body writers run.
                case CadObjectTypeName.ACDB_ALDIMOBJECTCONTEXTDATA_CLASS:
                case CadObjectTypeName.ACDB_MTEXTOBJECTCONTEXTDATA_CLASS:
                case CadObjectTypeName.ACDB_MLEADEROBJECTCONTEXTDATA_CLASS:
                    code = "AcDbObjectContextData";
                    break;
                // The DGN, DWF and PDF underlay definitions and the generic underlay definition
                // share this marker. They also share one body writer in the second switch.
                case CadObjectTypeName.DGNDEFINITION:
                case CadObjectTypeName.DWFDEFINITION:
                case CadObjectTypeName.PDFDEFINITION:
                case CadObjectTypeName.UNDERLAYDEFINITION:
                    code = "AcDbUnderlayDefinition";
                    break;
                case CadObjectTypeName.WIPEOUTVARIABLES:
                    code = "AcDbWipeoutVariables";
                    break;
                case CadObjectTypeName.VBA_PROJECT:
                    code = "AcDbVbaProject";
                    break;
                case CadObjectTypeName.SUNSTUDY:
                    code = "AcDbSunStudy";
                    break;
                case CadObjectTypeName.SECTIONMANAGER:
                    code = "AcDbSectionManager";
                    break;
                case CadObjectTypeName.SECTIONSETTINGS:
                    code = "AcDbSectionSettings";
                    break;
                case CadObjectTypeName.GEODATA:
                    code = "AcDbGeoData";
                    break;
                // SPATIAL_FILTER is written with the same marker value as LAYER_FILTER.
                case CadObjectTypeName.SPATIAL_FILTER:
                    code = "AcDbLayerFilter";
                    break;
                case CadObjectTypeName.DATATABLE:
                    code = "AcDbDataTable";
                    break;
                case CadObjectTypeName.SUN:
                    code = "AcDbSun";
                    break;
                case CadObjectTypeName.TABLEGEOMETRY:
                    code = "100";
                    break;
                case CadObjectTypeName.ACSH_HISTORY_CLASS:
                    code = "AcDbAcshHistoryClass";
                    break;
                case CadObjectTypeName.ACDBNAVISWORKSMODELDEF:
                    code = "AcDbNavisworksModelDefBase";
                    break;
                case CadObjectTypeName.RAPIDRTRENDERENVIRONMENT:
                    code = "AcDbRenderEntry";
                    break;
                case CadObjectTypeName.MENTALRAYRENDERSETTINGS:
                    code = "AcDbMentalRayRenderSettings";
                    break;
                case CadObjectTypeName.RENDERENVIRONMENT:
                    code = "AcDbRenderEnvironment";
                    break;
                case CadObjectTypeName.RENDERGLOBAL:
                    code = "AcDbRenderGlobal";
                    break;
                // RAPIDRTRENDERSETTINGS is written with the same marker value as
                // MENTALRAYRENDERSETTINGS, although each has its own body writer.
                case CadObjectTypeName.RAPIDRTRENDERSETTINGS:
                    code = "AcDbMentalRayRenderSettings";
                    break;
                case CadObjectTypeName.SKYLIGHT_BACKGROUND:
                    code = "AcDbSkyLightBackground";
                    break;
                // These three types leave code empty, so the check below skips the group-100 pair
                // and the record goes straight from the header to the body.
                case CadObjectTypeName.ACDBPLACEHOLDER:
                case CadObjectTypeName.OBJECT_PTR:
                case CadObjectTypeName.TABLECONTENT:
                    break;
                // An unrecognized type aborts the write with CadException. By this point the 0, 5,
                // application-code and 330 pairs for this object are already in streamContainer,
                // so the output holds a partial record.
                default:
                    throw new CadException("Unknown object type: " + obj.TypeName.ToString());
            }

            // Guards against emitting a group-100 pair with no value for the placeholder,
            // object-pointer and table-content cases.
            if (!string.IsNullOrEmpty(code))
            {
                // Written once here, before any body writer runs. A body writer that adds markers
                // of its own, such as the ACMDATAENTRYBLOCK case below, places them after this
                // one.
                WriteKeyValueToStream(streamContainer, "100", code);
            }

            // Dispatches on the same TypeName as the first switch. Each case casts obj to the
            // class its writer expects and passes along the same streamContainer, so the body
            // pairs follow the marker directly.
            switch (obj.TypeName)
            {
                // Each dictionary variant has its own writer, although all three share the marker
                // case above.
                case CadObjectTypeName.DICTIONARY:
                    WriteCadDictionary((CadDictionaryObject)obj, streamContainer);
                    break;
                case CadObjectTypeName.ACDBDICTIONARYWDFLT:
                    WriteCadDictionaryWithDefaultObject((CadDictionaryWithDefault)obj, streamContainer);
                    break;
                case CadObjectTypeName.ACMDATADICTIONARY:
                    WriteCadAcmDataDictionary((CadAcmDataDictionaryObject)obj, streamContainer);
                    break;
                case CadObjectTypeName.XRECORD:
                    WriteCadXRecord((CadXRecord)obj, streamContainer);
                    break;
                case CadObjectTypeName.ACDBDETAILVIEWSTYLE:
                    WriteCadDetailViewStyle((CadDetailViewStyleObject)obj, streamContainer);
                    break;
                case CadObjectTypeName.LAYOUT:
                    WriteCadLayout((CadLayout)obj, streamContainer);
                    break;
                case CadObjectTypeName.MATERIAL:
                    WriteCadMaterial((CadMaterial)obj, streamContainer);
                    break;
                case CadObjectTypeName.MLEADERSTYLE:
                    // The chosen marker ("AcDbMLeaderStyle") is passed in along with the object,
                    // so the writer has the value already written under group 100.
                    WriteMLeaderStyleObject((CadMLeaderStyleObject)obj, code, streamContainer);
                    break;
                case CadObjectTypeName.SCALE:
                    // SCALE passes its code as well. For this type that value is the literal "100"
                    // assigned in the first switch.
                    WriteCadScale((CadScaleObject)obj, code, streamContainer);
                    break;
                case CadObjectTypeName.ACDBSECTIONVIEWSTYLE:
                    WriteSectionViewStyle((CadSectionViewStyle)obj, streamContainer);
                    break;
                case CadObjectTypeName.VISUALSTYLE:
                    WriteVisualStyle((CadVisualStyle)obj, streamContainer);
                    break;
                case CadObjectTypeName.CELLSTYLEMAP:
                    // CELLSTYLEMAP also receives its code, which is the literal "100" for this
                    // type.
                    WriteCadCellStyleMapObject((CadCellStyleMap)obj, code, streamContainer);
                    break;
                case CadObjectTypeName.DICTIONARYVAR:
                    WriteCadDictionaryVar((CadDictionaryVar)obj, streamContainer);
                    break;
                case CadObjectTypeName.RASTERVARIABLES:
                    WriteRastervariables((CadRasterVariablesObject)obj, streamContainer);
                    break;
                case CadObjectTypeName.SORTENTSTABLE:
                    WriteCadSortentstable((CadSortentsTableObject)obj, streamContainer);
                    break;
                // The proxy, filter-data, layer-index, id-buffer and image-definition writers take
                // the object uncast as CadBaseObject, so no cast can fail on these cases.
                case CadObjectTypeName.ACAD_PROXY_OBJECT:
                    WriteAcadProxyObject(obj, streamContainer);
                    break;
                // No separate body writer is called for this type. The record ends with a second
                // group-100 pair whose value is AcDbMaterial, written after the "100" marker
                // above.
                case CadObjectTypeName.ACMDATAENTRYBLOCK:
                    WriteKeyValueToStream(streamContainer, "100", "AcDbMaterial");
                    break;
                case CadObjectTypeName.ACAMGFILTERDAT:
                    WriteAcaMgFilterDatObject(obj, streamContainer);
                    break;
                case CadObjectTypeName.LAYER_INDEX:
                    WriteLayerIndex(obj, streamContainer);
                    break;
                case CadObjectTypeName.IDBUFFER:
                    WriteIdBuffer(obj, streamContainer);
                    break;
                case CadObjectTypeName.IMAGEDEF:
                    WriteImageDef(obj, streamContainer);
                    break;
                case CadObjectTypeName.ACDBASSOCPERSSUBENTMANAGER:
                    WriteCadAcDbAssocPersSubentManager((CadAcDbAssocPersSubentManager)obj, streamContainer);
                    break;
                case CadObjectTypeName.ACDBPERSSUBENTMANAGER:
                    WriteCadAcDbPersSubentManager((CadAcDbPersSubentManager)obj, streamContainer);
                    break;
                case CadObjectTypeName.FIELDLIST:
                    WriteCadFieldList((CadFieldList)obj, streamContainer);
                    break;
                case CadObjectTypeName.ACAD_EVALUATION_GRAPH:
                    WriteAcadEvaluationGraph((CadAcadEvaluationGraph)obj, streamContainer);
                    break;
                case CadObjectTypeName.ACDB_DYNAMICBLOCKPURGEPREVENTER_VERSION:
                    WriteAcDbDynamicBlockPurgePreventerVersion((CadAcDbDynamicBlockPurgePreventerVersion)obj, streamContainer);
                    break;
                case CadObjectTypeName.DIMASSOC:
                    WriteDimAssoc((CadDimAssoc)obj, streamContainer);
                    break;
                case CadObjectTypeName.GROUP:
                    WriteCadGroup((CadGroup)obj, streamContainer);
                    break;
                case CadObjectTypeName.BREAKDATA:
                    WriteBreakData((CadBreakData)obj, streamContainer);
                    break;
                case CadObjectTypeName.ACDBASSOCNETWORK:
                    WriteAcDbAssocNetwrok((CadAcDbAssocNetwork)obj, streamContainer);
                    break;
                case CadObjectTypeName.DBCOLOR:
                    WriteDbColor((CadDbColor)obj, streamContainer);
                    break;
                // The dynamic-block cases from here on each cast to their own class, even though
                // all of them share the AcDbBlockAction marker.
                case CadObjectTypeName.BLOCKVISIBILITYPARAMETER:
                    WriteBlockVisibilityParameter((CadBlockVisibilityParameter)obj, streamContainer);
                    break;
                case CadObjectTypeName.BLOCKXYGRIP:
                    WriteBlockXYGrip((CadBlockXYGrip)obj, streamContainer);
                    break;
                case CadObjectTypeName.BLOCKPOINTPARAMETER:
                    WriteBlockPointParameter((CadBlockPointParameter)obj, streamContainer);
                    break;
                case CadObjectTypeName.BLOCKVISIBILITYGRIP:
                    WriteBlockVisibilityGrip((CadBlockVisibilityGrip)obj, streamContainer);
                    break;
                case CadObjectTypeName.BLOCKALIGNMENTGRIP:
                    WriteBlockAligmentGrip((CadBlockAligmentGrip)obj, streamContainer);
                    break;
                case CadObjectTypeName.BLOCKFLIPGRIP:
                    WriteBlockFlipGrip((CadBlockFlipGrip)obj, streamContainer);
                    break;
                case CadObjectTypeName.BLOCKFLIPACTION:
                    WriteBlockFlipAction((CadBlockFlipAction)obj, streamContainer);
                    break;
                case CadObjectTypeName.BLOCKBASEPOINTPARAMETER:
                    WriteBlockBasePointParameter((CadBlockBasePointParameter)obj, streamContainer);
                    break;
                case CadObjectTypeName.BLOCKLINEARGRIP:
                    WriteBlockLinearGrip((CadBlockLinearGrip)obj, streamContainer);
                    break;
                case CadObjectTypeName.BLOCKFLIPPARAMETER:
                    WriteBlockFlipParameter((CadBlockFlipParameter)obj, streamContainer);
                    break;
                case CadObjectTypeName.BLOCKSTRETCHACTION:
                    WriteBlockStretchAction((CadBlockStretchAction)obj, streamContainer);
                    break;
                case CadObjectTypeName.BLOCKSCALEACTION:
                    WriteBlockScaleAction((CadBlockScaleAction)obj, streamContainer);
                    break;
                case CadObjectTypeName.BLOCKMOVEACTION:
                    WriteCadBlockMoveAction((CadBlockMoveAction)obj, streamContainer);
                    break;
                case CadObjectTypeName.BLOCKALIGNMENTPARAMETER:
                    WriteCadBlockAligmentParameter((CadBlockAligmentParameter)obj, streamContainer);
                    break;
                case CadObjectTypeName.BLOCKGRIPLOCATIONCOMPONENT:
                    WriteBlockGripLocationComponent((CadBlockGripLocationComponent)obj, streamContainer);
                    break;
                case CadObjectTypeName.BLOCKLINEARPARAMETER:
                    WriteCadBlockLinearParameter((CadBlockLinearParameter)obj, streamContainer);
                    break;
                case CadObjectTypeName.ACDB_BLOCKREPRESENTATION_DATA:
                    WriteAcDbBlockRepresentation((CadAcDbBlockRepresentationData)obj, streamContainer);
                    break;
                // The image-definition reactor is cast to CadRasterImageDefReactor and written by
                // WriteEldeTixDefReactor.
                case CadObjectTypeName.IMAGEDEF_REACTOR:
                    WriteEldeTixDefReactor((CadRasterImageDefReactor)obj, streamContainer);
                    break;
                case CadObjectTypeName.LAYER_FILTER:
                    WriteCadLayerFilter((CadLayerFilter)obj, streamContainer);
                    break;
                case CadObjectTypeName.PLOTSETTINGS:
                    WriteCadPlotSettings((CadPlotSettings)obj, streamContainer);
                    break;
                // The light list is cast to CadLightList and written through WriteCadLayout, the
                // method used for LAYOUT above.
                case CadObjectTypeName.LIGHTLIST:
                    WriteCadLayout((CadLightList)obj, streamContainer);
                    break;
                // With no marker and no dedicated writer, an object pointer's body is just its
                // extended data. That data is read from obj.XdataContainer and written by
                // WriteXData.
                case CadObjectTypeName.OBJECT_PTR:
                    WriteXData(streamContainer, obj.XdataContainer);
                    break;
                case CadObjectTypeName.SPATIAL_INDEX:
                    WriteCadSpatialIndex((CadSpatialIndex)obj, streamContainer);
                    break;
                case CadObjectTypeName.FIELD:
                    WriteCadField((CadField)obj, streamContainer);
                    break;
                case CadObjectTypeName.ACDB_ALDIMOBJECTCONTEXTDATA_CLASS:
                    WriteCadAcDbAlDimObjectContextDataClass((CadAcDbAlDimObjectContextDataClass)obj, streamContainer);
                    break;
                case CadObjectTypeName.ACDB_MTEXTOBJECTCONTEXTDATA_CLASS:
                    WriteCadAcDbMTextObjectContextDataClass((CadAcDbMTextObjectContextDataClass)obj, streamContainer);
                    break;
                case CadObjectTypeName.ACDB_MLEADEROBJECTCONTEXTDATA_CLASS:
                    WriteCadAcDbMLeaderObjectContextDataClass((CadAcDbMLeaderObjectContextDataClass)obj, streamContainer);
                    break;
                // All four underlay-definition types are cast to the one CadUnderlayDefinition
                // class and written by the same method.
                case CadObjectTypeName.DGNDEFINITION:
                case CadObjectTypeName.DWFDEFINITION:
                case CadObjectTypeName.PDFDEFINITION:
                case CadObjectTypeName.UNDERLAYDEFINITION:
                    WriteCadUnderlayDefinition((CadUnderlayDefinition)obj, streamContainer);
                    break;
                case CadObjectTypeName.WIPEOUTVARIABLES:
                    WriteCadWipeoutVariables((CadWipeoutVariables)obj, streamContainer);
                    break;
                case CadObjectTypeName.VBA_PROJECT:
                    WriteCadVbaProject((CadVbaProject)obj, streamContainer);
                    break;
                case CadObjectTypeName.SUNSTUDY:
                    WriteCadSunStudy((CadSunStudy)obj, streamContainer);
                    break;
                case CadObjectTypeName.SECTIONMANAGER:
                    WriteCadSectionManager((CadSectionManager)obj, streamContainer);
                    break;
                case CadObjectTypeName.SECTIONSETTINGS:
                    WriteCadSectionSettings((CadSectionSettings)obj, streamContainer);
                    break;
                case CadObjectTypeName.GEODATA:
                    WriteCadGeoData((CadGeoData)obj, streamContainer);
                    break;
                case CadObjectTypeName.SPATIAL_FILTER:
                    WriteCadSpatialFilter((CadSpatialFilter)obj, streamContainer);
                    break;
                case CadObjectTypeName.MLINESTYLE:
                    WriteCadMLineStyleObject((CadMLineStyleObject)obj, streamContainer);
                    break;
                case CadObjectTypeName.TABLESTYLE:
                    WriteCadTableStyle((CadTableStyle)obj, streamContainer);
                    break;
                case CadObjectTypeName.DATATABLE:
                    WriteCadDataTable((CadDataTable)obj, streamContainer);
                    break;
                case CadObjectTypeName.SUN:
                    WriteCadSunObject((CadSunObject)obj, streamContainer);
                    break;
                // TABLECONTENT has no group-100 pair from the first switch, so its writer's output
                // follows the header directly.
                case CadObjectTypeName.TABLECONTENT:
                    WriteCadTableContent((CadTableContent)obj, streamContainer);
                    break;
                case CadObjectTypeName.TABLEGEOMETRY:
                    WriteCadTableGeometry((CadTableGeometry)obj, streamContainer);
                    break;
                case CadObjectTypeName.ACSH_HISTORY_CLASS:
                    WriteCadAcshHistoryClass((CadAcshHistoryClass)obj, streamContainer);
                    break;
                case CadObjectTypeName.BLOCKROTATIONPARAMETER:
                    WriteCadBlockRotationParameter((CadBlockRotationParameter)obj, streamContainer);
                    break;
                case CadObjectTypeName.BLOCKROTATIONGRIP:
                    WriteCadBlockRotationGrip((CadBlockRotationGrip)obj, streamContainer);
                    break;
                case CadObjectTypeName.BLOCKROTATEACTION:
                    WriteBlockRotateAction((CadBlockRotateAction)obj, streamContainer);
                    break;
                case CadObjectTypeName.ACDBNAVISWORKSMODELDEF:
                    WriteCadAcDbNavisWorksModelDef((CadNavisWorksModelDefObject)obj, streamContainer);
                    break;
                case CadObjectTypeName.RAPIDRTRENDERENVIRONMENT:
                    WriteCadRapidRtRenderEnvironment((CadRapidRtRenderEnvironmentObject)obj, streamContainer);
                    break;
                case CadObjectTypeName.MENTALRAYRENDERSETTINGS:
                    WriteCadMentalRayRenderSettings((CadMentalRayRenderSettingsObject)obj, streamContainer);
                    break;
                case CadObjectTypeName.RENDERENVIRONMENT:
                    WriteCadRenderEnvironment((CadRenderEnvironmentObject)obj, streamContainer);
                    break;
                case CadObjectTypeName.RENDERGLOBAL:
                    WriteCadRenderGlobal((CadRenderGlobalObject)obj, streamContainer);
                    break;
                case CadObjectTypeName.RAPIDRTRENDERSETTINGS:
                    WriteCadRapidRtRenderSettings((CadRapidRtRenderSettingsObject)obj, streamContainer);
                    break;
                case CadObjectTypeName.SKYLIGHT_BACKGROUND:
                    WriteCadSkyLightBackGround((CadSkyLightBackGround)obj, streamContainer);
                    break;
                // The pyramid class is cast to CadAcshPyramidClass and passed to
                // WriteCadSkyLightBackGround, the method used for SKYLIGHT_BACKGROUND just above.
                case CadObjectTypeName.ACSH_PYRAMID_CLASS:
                    WriteCadSkyLightBackGround((CadAcshPyramidClass)obj, streamContainer);
                    break;
                // A placeholder is written as the common header alone: no marker pair and no body.
                case CadObjectTypeName.ACDBPLACEHOLDER:
                    break;
                // Same failure as the first switch: CadException naming the type, with the header
                // and any marker already written to streamContainer.
                default:
                    throw new CadException("Unknown object type: " + obj.TypeName.ToString());
            }
        }
    }
    #endregion
}
