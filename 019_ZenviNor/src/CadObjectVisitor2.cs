/// <summary>
/// Visitor of CAD objects whose handlers do nothing by default.
/// </summary>
internal class CadObjectVisitor2 : CadEntityVisitor2
{
    /// <summary>
    /// Like every handler declared in this class, this one has an empty body, so a subclass
    /// overrides only the handlers for the models it needs and every other model is passed over
    /// without effect.
    /// </summary>
    public virtual void VisitBreakData(ZenviNor.FileFormats.Cad.CadObjects.CadBreakData model)
    {
    }

    /// <summary>
    /// Because the base body adds nothing, an override may leave out the base call without losing
    /// any behaviour.
    /// </summary>
    public virtual void VisitAcdsSchema(ZenviNor.FileFormats.Cad.CadObjects.CadAcdsSchema model)
    {
    }

    public virtual void VisitBody(ZenviNor.FileFormats.Cad.CadObjects.CadBody model)
    {
    }

    public virtual void VisitOleFrame(ZenviNor.FileFormats.Cad.CadObjects.CadOleFrame model)
    {
    }

    public virtual void VisitCoordinationModel(ZenviNor.FileFormats.Cad.CadObjects.CadCoordinationModel model)
    {
    }

    public virtual void VisitSunStudy(ZenviNor.FileFormats.Cad.CadObjects.SunStudy.CadSunStudy model)
    {
    }

    public virtual void VisitTableGeometry(ZenviNor.FileFormats.Cad.CadObjects.CadTableGeometry model)
    {
    }

    public virtual void VisitSectionManager(ZenviNor.FileFormats.Cad.CadObjects.Section.CadSectionManager model)
    {
    }

    public virtual void VisitSectionSettings(ZenviNor.FileFormats.Cad.CadObjects.Section.CadSectionSettings model)
    {
    }

    /// <summary>
    /// The five block action handlers from here on each do nothing by default, and overriding one
    /// of them leaves the others unchanged.
    /// </summary>
    public virtual void VisitBlockStretchAction(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockStretchAction model)
    {
    }

    public virtual void VisitBlockScaleAction(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockScaleAction model)
    {
    }

    public virtual void VisitBlockFlipAction(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockFlipAction model)
    {
    }

    public virtual void VisitBlockMoveAction(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockMoveAction model)
    {
    }

    public virtual void VisitBlockRotateAction(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockRotateAction model)
    {
    }

    /// <summary>
    /// Empty by default; a subclass that needs section data must override this handler itself.
    /// </summary>
    public virtual void VisitSection(ZenviNor.FileFormats.Cad.CadObjects.CadSection model)
    {
    }

    /// <summary>
    /// The model here is typed RenderEnvironment, and an override must declare that parameter type
    /// to match this signature.
    /// </summary>
    public virtual void VisitCadAcDbPlotSettings(RenderEnvironment model)
    {
    }

    /// <summary>
    /// Takes a RenderGlobalObject model, which fixes the signature an override has to match.
    /// </summary>
    public virtual void VisitCadAcDbSortEntsTable(RenderGlobalObject model)
    {
    }

    /// <summary>
    /// Takes a MentalRayRenderSettings model; the base body ignores it.
    /// </summary>
    public virtual void VisitCadSpatialIndexRecord(MentalRayRenderSettings model)
    {
    }

    /// <summary>
    /// Takes a CadNavisworksModelDef model; nothing happens unless a subclass overrides this
    /// handler.
    /// </summary>
    public virtual void VisitCadAcDbGeoPositionMarker(CadNavisworksModelDef model)
    {
    }

    /// <summary>
    /// Takes a RapidRenderEnvironment model and ignores it by default.
    /// </summary>
    public virtual void VisitCadAcDbMaterialRecord(RapidRenderEnvironment model)
    {
    }

    public virtual void VisitDataTable(ZenviNor.FileFormats.Cad.CadObjects.DataTable.CadDataTable model)
    {
    }

    public virtual void VisitLightList(ZenviNor.FileFormats.Cad.CadObjects.CadLightList model)
    {
    }

    public virtual void VisitLayerFilter(ZenviNor.FileFormats.Cad.CadObjects.CadLayerFilter model)
    {
    }

    public virtual void VisitGeoData(ZenviNor.FileFormats.Cad.CadObjects.CadGeoData model)
    {
    }

    /// <summary>
    /// Takes an AcmDataDictionary model; the default body does nothing.
    /// </summary>
    public virtual void VisitCadAcDbVisualStyleRecord(AcmDataDictionary model)
    {
    }

    /// <summary>
    /// Takes a CadLayerIndex model; the default body does nothing.
    /// </summary>
    public virtual void VisitCadAcDbTextStyleRecord(CadLayerIndex model)
    {
    }

    /// <summary>
    /// Takes an IdBufferObject model; the default body does nothing.
    /// </summary>
    public virtual void VisitCadAcDbLayerStateRecord(IdBufferObject model)
    {
    }

    /// <summary>
    /// The block parameter handlers start here, and each does nothing until it is overridden.
    /// </summary>
    public virtual void VisitBlockVisibilityParameter(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockVisibilityParameter model)
    {
    }

    public virtual void VisitBlockBasePointParameter(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockBasePointParameter model)
    {
    }

    public virtual void VisitBlockAligmentParameter(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockAligmentParameter model)
    {
    }

    /// <summary>
    /// From here on, grip handlers are mixed in with parameter handlers. Each grip kind has its own
    /// method, so overriding one does not cover the others.
    /// </summary>
    public virtual void VisitBlockAligmentGrip(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockAligmentGrip model)
    {
    }

    public virtual void VisitBlockRotationParameter(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockRotationParameter model)
    {
    }

    public virtual void VisitBlockPointParameter(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockPointParameter model)
    {
    }

    public virtual void VisitBlockLinearParameter(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockLinearParameter model)
    {
    }

    public virtual void VisitBlockFlipParameter(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockFlipParameter model)
    {
    }

    public virtual void VisitBlockVisibilityGrip(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockVisibilityGrip model)
    {
    }

    public virtual void VisitBlockRotationGrip(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockRotationGrip model)
    {
    }

    public virtual void VisitBlockGripLocationComponent(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockGripLocationComponent model)
    {
    }

    public virtual void VisitBlockXYGrip(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockXYGrip model)
    {
    }

    public virtual void VisitBlockLinearGrip(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockLinearGrip model)
    {
    }

    public virtual void VisitBlockFlipGrip(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockFlipGrip model)
    {
    }

    /// <summary>
    /// The table format handlers, through to the end of the class, are empty as well, and
    /// overriding one does not change the others.
    /// </summary>
    public virtual void VisitCellStyle(ZenviNor.FileFormats.Cad.CadObjects.CadCellStyle model)
    {
    }

    public virtual void VisitCellStyleMap(ZenviNor.FileFormats.Cad.CadObjects.CadCellStyleMap model)
    {
    }

    public virtual void VisitTableFormat(ZenviNor.FileFormats.Cad.CadObjects.CadTableFormat model)
    {
    }

    public virtual void VisitContentFormat(ZenviNor.FileFormats.Cad.CadObjects.CadContentFormat model)
    {
    }

    public virtual void VisitMargin(ZenviNor.FileFormats.Cad.CadObjects.CadMargin model)
    {
    }

    public virtual void VisitCellMargin(ZenviNor.FileFormats.Cad.CadObjects.CadCellMargin model)
    {
    }

    public virtual void VisitGridFormat(ZenviNor.FileFormats.Cad.CadObjects.CadGridFormat model)
    {
    }
}
