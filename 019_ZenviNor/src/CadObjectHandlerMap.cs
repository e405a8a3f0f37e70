/*
 * Maps concrete CAD object types to ICadObjectRenderer handlers. The constructor fills the table,
 * and FindHandler returns the handler registered for an object's exact runtime type, or null.
 * Nothing shown writes to the table after construction, so every lookup for a given type returns
 * the same handler instance. Any state a handler keeps is therefore shared by all objects of that
 * type.
 */
using System;
using System.Collections;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadObjectHandlerMap
{
    /// <summary>
    /// Handlers are stored as plain objects, and their type is checked only by the cast in
    /// FindHandler.
    /// </summary>
    private readonly Hashtable _converters = new Hashtable();

    /// <summary>
    /// Every key must be distinct, because Hashtable.Add throws ArgumentException on a repeat,
    /// which aborts construction and leaves no usable map. Each handler is created once here and
    /// reused for all later lookups, so the cost of building the handlers is paid when the map is
    /// created.
    /// </summary>
    public CadObjectHandlerMap()
    {
        // Keys are resolved Type objects, so writing a type fully qualified or by its short name
        // produces the same key.
        _converters.Add(typeof(CadAcadEvaluationGraph), new EvaluationGraphWriter());
        _converters.Add(typeof(AmgFilterObject), new CadRecordWriter());
        _converters.Add(typeof(CadProxyObject), new CadDimensionWriter());
        _converters.Add(typeof(AcmDataDictionary), new SubclassMarkerSerializer());
        _converters.Add(typeof(AcmDataEntryBlockObject), new TableContentNames());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData.CadAcDbAlDimObjectContextData), new DimensionContextWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Assoc.CadAcDbAssocNetwork), new CadAcDbAssocNetworkHandler());
        // CadAcDbAssocPersSubentManager and CadAcDbPersSubentManager, registered further down, are
        // distinct keys with different writer classes, and an object gets whichever one matches
        // its exact type.
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.PersSubentManager.CadAcDbAssocPersSubentManager), new AssocPersSubentManagerWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockAligmentGrip), new BlockAligmentGripWriter());
        _converters.Add(typeof(CadAcDbBlockRepresentationData), new BlockRepresentationDataWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockAligmentParameter), new CadBlockAlignmentParameterWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockBasePointParameter), new CadBlockBasePointWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockFlipAction), new BlockFlipActionWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockFlipGrip), new CadBlockFlipGripWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockFlipParameter), new BlockFlipWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockGripLocationComponent), new BlockGripLocationWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockLinearGrip), new BlockLinearGripWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockLinearParameter), new BlockLinearParameterWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockMoveAction), new CadBlockMoveActionWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockPointParameter), new BlockPointParameterWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockRotateAction), new CadBlockRotateActionHandler());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockRotationGrip), new SubclassMarkerWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockRotationParameter), new CadBlockRotationParameterWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockScaleAction), new BlockScaleActionWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockStretchAction), new CadBlockStretchActionSerializer());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockVisibilityGrip), new BlockVisibilityGripWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockVisibilityParameter), new BlockVisibilityParameterWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockXYGrip), new BlockGripSerializer());
        _converters.Add(typeof(CadBreakData), new BreakDataSerializer());
        _converters.Add(typeof(CadCellStyleMap), new CellStyleMapWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.DataTable.CadDataTable), new CadDataTableWriter());
        _converters.Add(typeof(CadDbColor), new ColorObjectSerializer());
        _converters.Add(typeof(DetailViewStyle), new CadEntityWriter3());
        _converters.Add(typeof(CadDictionaryVar), new CadDictionaryVarWriter());
        // The two dictionary types are keyed separately. A CadDictionaryWithDefault goes to
        // DefaultDictionaryWriter and a plain CadDictionary goes to RasterOnlyMode, whatever the
        // relation between the two types, because lookup never falls back to a base type.
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Dictionary.CadDictionaryWithDefault), new DefaultDictionaryWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Dictionary.CadDictionary), new RasterOnlyMode());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.DimAssoc.CadDimAssoc), new DimAssocWriter());
        _converters.Add(typeof(CadAcDbDynamicBlockPurgePreventerVersion), new DynamicBlockPurgePreventerVersionWriter());
        _converters.Add(typeof(CadFieldList), new CadFieldListSerializer());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Field.CadField), new CadFieldWriter());
        _converters.Add(typeof(CadGeoData), new CadGeoDataWriter());
        _converters.Add(typeof(CadGroup), new DwgGroupWriter());
        _converters.Add(typeof(IdBufferObject), new SoftOwnerWriter());
        _converters.Add(typeof(CadLayerFilter), new LayerFilterWriter());
        _converters.Add(typeof(CadLayerIndex), new LwPolylineWriter2());
        _converters.Add(typeof(CadLayout), new LayoutWriter3());
        _converters.Add(typeof(CadLightList), new CadLightListSerializer());
        _converters.Add(typeof(CadMaterial), new MaterialSerializer());
        _converters.Add(typeof(MentalRayRenderSettings), new CadTableEntryWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData.CadAcDbMLeaderObjectContextData), new CadMLeaderContextWriter());
        _converters.Add(typeof(CadMLeaderStyleObject), new CadMLeaderStyleWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject.CadMLineStyleObject), new MLineStyleWriter2());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData.CadAcDbMTextObjectContextData), new MTextObjectContextWriter());
        _converters.Add(typeof(CadNavisworksModelDef), new CadEntityPropertyWriter());
        _converters.Add(typeof(CadObjectPtr), new CadObjectPtrHandler());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.PersSubentManager.CadAcDbPersSubentManager), new AcDbPersSubentManagerWriter());
        _converters.Add(typeof(CadPlaceholderObject), new WihObjectHandler());
        _converters.Add(typeof(CadPlotSettings), new PlotSettingsWriter3());
        _converters.Add(typeof(RapidRenderEnvironment), new CadBaseObjectWriter());
        _converters.Add(typeof(RapidRtRenderSettings), new ExtendedEntityWriter2());
        _converters.Add(typeof(CadRasterImageDefReactor), new RasterImageDefReactorSerializer());
        _converters.Add(typeof(CadRasterImageDef), new CadRasterImageDefWriter());
        _converters.Add(typeof(CadRasterVariablesObject), new CadEntityHandler4());
        _converters.Add(typeof(RenderEnvironment), new CadEntityWriter5());
        _converters.Add(typeof(RenderGlobalObject), new CadObjectSerializer());
        _converters.Add(typeof(CadScale), new ScaleEntityWriter());
        // Section manager and section settings are separate keys with separate writers, and
        // neither entry covers the other.
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Section.CadSectionManager), new CadSectionManagerWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.Section.CadSectionSettings), new SectionSerializer2());
        _converters.Add(typeof(CadSectionViewStyle), new CadSectionViewStyleWriter());
        _converters.Add(typeof(CadAcshHistoryClass), new CadAcshHistoryClassWriter());
        _converters.Add(typeof(CadAcshPyramidClass), new PyramidClassWriter());
        _converters.Add(typeof(CadSkyLightBackGround), new SkyLightBackgroundWriter2());
        _converters.Add(typeof(SortEntsTableObject2), new ObjectReferenceWriter());
        _converters.Add(typeof(CadSpatialFilter), new SpatialFilterWriter());
        _converters.Add(typeof(CadSpatialIndex), new CadSpatialIndexWriter());
        _converters.Add(typeof(CadSunObject), new CadSunObjectWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.SunStudy.CadSunStudy), new SunStudyWriter());
        _converters.Add(typeof(CadTableContent), new TableContentWriter());
        _converters.Add(typeof(CadTableGeometry), new TableGeometryWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.TableStyle.CadTableStyle), new CadTableStyleHandler());
        // The generic underlay definition and its Dgn, Dwf and Pdf forms all use
        // UnderlayDefinitionWriter, each with a separate instance, because a lookup for one of
        // these four keys never matches another.
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.UnderlayDefinition.CadUnderlayDefinition), new UnderlayDefinitionWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.UnderlayDefinition.CadDgnDefinition), new UnderlayDefinitionWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.UnderlayDefinition.CadDwfDefinition), new UnderlayDefinitionWriter());
        _converters.Add(typeof(ZenviNor.FileFormats.Cad.CadObjects.UnderlayDefinition.CadPdfDefinition), new UnderlayDefinitionWriter());
        _converters.Add(typeof(CadVbaProject), new CadVbaProjectWriter());
        _converters.Add(typeof(CadVisualStyle), new VisualStyleSerializer());
        _converters.Add(typeof(CadWipeoutVariables), new CadWipeoutVariablesHandler());
        // An object type with no entry in this list makes FindHandler return null.
        _converters.Add(typeof(CadXRecord), new CadXRecordWriter());
    }
    /// <summary>
    /// Matches on targetObject.GetType(), so a null argument throws NullReferenceException, and a
    /// type derived from a registered one yields null unless it is listed itself. For example, a
    /// CadDgnDefinition gets the writer under its own key, not the one under CadUnderlayDefinition.
    /// </summary>
    public ICadObjectRenderer FindHandler(CadBaseObject targetObject)
    {
        Type type = targetObject.GetType();
        // ContainsKey guards the indexer, and the Hashtable indexer returns null for a missing key
        // anyway, so both paths give null for an unregistered type.
        if (_converters.ContainsKey(type))
        {
            // The cast throws InvalidCastException if the object registered for this type does not
            // implement ICadObjectRenderer.
            return (ICadObjectRenderer)_converters[type];
        }
        // Null tells the caller there is no renderer for this exact type.
        return null;
    }
}
