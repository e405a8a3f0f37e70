/*
 * A visitor whose visit methods all have empty bodies, so visiting any record type listed here
 * changes neither the element nor the visitor. Each override stays virtual and the class is not
 * sealed. A derived visitor can therefore override only the records it handles and keep the empty
 * handling for the rest. The protected members are meant for such subclasses: ApplyToEntry writes
 * the context field into a value descriptor found by the key field and a group code, and Reset is
 * an empty hook.
 */
using System.Collections.Generic;

[TagAttribute]
internal class NullVisitor : RecordVisitor
{
    /// <summary>
    /// The value ApplyToEntry passes to SetValue on the descriptor it finds; set it before calling
    /// ApplyToEntry.
    /// </summary>
    protected CadAttribute context;

    /// <summary>
    /// The outer lookup key into a container's EntriesByHandle. ApplyToEntry reads it from this
    /// field, not from a parameter, so the field must hold the wanted handle before the call.
    /// </summary>
    protected string key;

    protected IPaintSource source;

    /// <summary>
    /// Performs a two-level lookup: key selects a per-handle table in EntriesByHandle, and mode
    /// selects a descriptor within that table. The descriptor receives context only when both
    /// lookups succeed. A missing handle or a missing group code ends the call with no change and
    /// no exception. For example, if the handle's table has an entry for mode, that entry's
    /// SetValue(context) runs; if mode is absent, nothing is written. A null container throws
    /// NullReferenceException at the first lookup.
    /// </summary>
    protected void ApplyToEntry(DxfObject container, CadGroupCode mode)
    {
        ValueDescriptorBase grSrv = null;
        Dictionary<CadGroupCode, ValueDescriptorBase> value = null;
        if (container.EntriesByHandle.TryGetValue(key, out value))
        {
            if (value.TryGetValue(mode, out grSrv))
            {
                grSrv.SetValue(context);
            }
        }
    }

    /// <summary>
    /// An empty hook: it ignores the container and changes no field, so calling it has no effect in
    /// this class.
    /// </summary>
    protected void Reset(DxfObject container)
    {
    }

    /// <summary>
    /// No visit method here inspects its argument, so passing a null element raises no exception in
    /// any of them.
    /// </summary>
    public override void VisitRecord03(CadPointEntity arc)
    {
    }

    public override void VisitRecord04(SubentityManagerData packet)
    {
    }

    public override void __n7633597618cdafa421d28190(NamedComponent element)
    {
    }

    public override void VisitRecord06(DefaultEntity sismarkElement)
    {
    }

    public override void VisitRecord10(Solid3DObject fillStyleElement)
    {
    }

    public override void __zenmetra54e658adead23ef1dbd872(MeshObject defsElement)
    {
    }

    public override void VisitRecord12(PlaneSurfaceEntity ellipseElement)
    {
    }

    public override void VisitRecord13(RegionResourceBlock groupElement)
    {
    }

    public override void VisitRecord14(BodyEntity cdrLabelElement)
    {
    }

    public override void VisitRecord15(ShapeSettings2 cdrFillElement)
    {
    }

    public override void VisitRecord16(AttributeRecord linkElement)
    {
    }

    public override void VisitRecord17(RevolvedSurface lineElement)
    {
    }

    public override void VisitRecord18(ExtrudedSurfaceEntity mapElement)
    {
    }

    public override void VisitRecord19(DwgLoftedSurface objectElement)
    {
    }

    public override void VisitRecord20(SweptSurfaceEntity polyElement)
    {
    }

    /// <summary>
    /// VisitRecord21 and VisitRecord22 both take a DxfObject, the type ApplyToEntry works on.
    /// Neither calls ApplyToEntry, so a container visited through them keeps its descriptor values.
    /// </summary>
    public override void VisitRecord21(DxfObject container)
    {
    }

    public override void VisitRecord22(DxfObject container)
    {
    }

    /// <summary>
    /// The visitCurves flag has no effect: the body is empty whether it is true or false.
    /// </summary>
    public override void VisitRecord23(SettingsStore rectangleElement, bool visitCurves)
    {
    }

    /// <summary>
    /// BlockHeaderObject is also the parameter type of VisitRecord82. Both methods are empty, so a
    /// BlockHeaderObject is ignored through either one.
    /// </summary>
    public override void VisitRecord24(BlockHeaderObject effectElement)
    {
    }

    public override void VisitRecord25(CadObjectBase pageElement)
    {
    }

    public override void VisitRecord26(ProxyEntity bitmapElement)
    {
    }

    public override void VisitRecord27(DwgDataObject rectangleElementLegacy)
    {
    }

    public override void VisitRecord28(ShapeGroup linkElementLegacy)
    {
    }

    public override void VisitRecord29(DocumentNode textElementLegacy)
    {
    }

    public override void VisitRecord30(TableContent textElement)
    {
    }

    public override void VisitRecord31(GeometryTable binaryBitmap800ElementExtended)
    {
    }

    public override void VisitRecord32(DgnUnderlayBase sismarkElementLegacy)
    {
    }

    public override void VisitRecord33(SectionManagerObject rulerElement)
    {
    }

    public override void VisitRecord34(SectionSettings text800ElementExtended)
    {
    }

    public override void VisitRecord35(BlockEntity cdrCaptionElement)
    {
    }

    public override void VisitRecord36(ActionPanel binaryBitmapElement)
    {
    }

    public override void __n626353788ffafef580b8cee5(ShapeActionNode ellipseElementLegacy)
    {
    }

    public override void VisitRecord38(BlockFlipActionObject legacrPolyElement)
    {
    }

    public override void VisitRecord39(BlockMoveAction lineElementCoords)
    {
    }

    public override void VisitRecord40(ItemCollection2 rectangleElementLegacyCoords)
    {
    }

    public override void VisitRecord41(TextEntity2 ellipseElementCoords)
    {
    }

    public override void VisitRecord42(FieldListNode textElementLegacyCoords)
    {
    }

    public override void VisitRecord43(ShapeContainer legacyPolyElementCoords)
    {
    }

    public override void VisitRecord44(MeasurementRecord binaryBitmapElementLegacyCoords)
    {
    }

    public override void VisitRecord45(DwgViewport odfElement)
    {
    }

    public override void __n49768daba4537739e1c18b3f(CadProxyObject pixelformat)
    {
    }

    public override void VisitRecord47(EffectStack clipContour)
    {
    }

    public override void VisitRecord48(RenderContext5 svgContainerElement)
    {
    }

    public override void VisitRecord49(RenderSettings2 svgElementContainer)
    {
    }

    public override void VisitRecord50(ProfileSet texture)
    {
    }

    public override void VisitRecord51(NavisworksModelDefinition color)
    {
    }

    public override void VisitRecord52(RenderEnvironment bitmapExtraData)
    {
    }

    public override void VisitRecord53(TableRecord removePersonalInformationElement)
    {
    }

    public override void VisitRecord54(SpatialFilter rdfElement)
    {
    }

    public override void VisitRecord55(LightListView fillStyle)
    {
    }

    public override void VisitRecord56(LayerFilter basicStructureElement)
    {
    }

    public override void VisitRecord57(DropShadowEffect sismarkVectorsElement)
    {
    }

    public override void VisitRecord58(ReportWriter polyElementCoords)
    {
    }

    public override void VisitRecord59(ViewHost rulerLineElement)
    {
    }

    public override void VisitRecord60(ReportSection rulerMode)
    {
    }

    public override void VisitRecord61(DictionaryObject cdrWorkspaceElement)
    {
    }

    public override void VisitRecord62(AcmDictionaryBinder cdrPaperWorkspaceElement)
    {
    }

    public override void VisitRecord63(ParameterGroup cdrUserUnitOfMeasurement)
    {
    }

    public override void VisitRecord64(ItemList4 odfPolyElement)
    {
    }

    public override void __na0495acfbad3979b84e3241f(HelixCurveData odfRectangleElement)
    {
    }

    public override void VisitRecord66(ChannelState odfEllipseElement)
    {
    }

    public override void VisitRecord67(LightweightPolyline odfPathElement)
    {
    }

    public override void VisitRecord68(StyledEntity elementWithConstraints)
    {
    }

    public override void VisitRecord69(MultiLeaderObject generalizedElement)
    {
    }

    public override void VisitRecord70(ImageSettings odfAnimationMotionElement)
    {
    }

    public override void VisitRecord71(TextEntity odfMappingElement)
    {
    }

    public override void VisitRecord73(DocumentSettings odfSetElement)
    {
    }

    public override void VisitRecord74(BoundedShape odfTextElement)
    {
    }

    public override void VisitRecord75(DwgPropertyObject wmfElement)
    {
    }

    public override void VisitRecord76(GeometryNode annotationBase)
    {
    }

    public override void __nefe4946ff7fbc57c1012b28f(SplineWriter annotationTextField)
    {
    }

    public override void __n0287f3cdcebac976dff28a38(MetadataGroup annotationRedactMark)
    {
    }

    public override void VisitRecord79(TableObject annotationStampImage)
    {
    }

    public override void VisitRecord80(ViewRecord annotationLine)
    {
    }

    public override void VisitRecord81(ViewportSettings annotationFreehand)
    {
    }

    public override void VisitRecord82(BlockHeaderObject graphicEffectElement)
    {
    }

    public override void VisitRecord83(CadObject elementBase)
    {
    }

    public override void VisitRecord84(ExtendedRecord bibtex)
    {
    }

    public override void VisitRecord85(DimensionSettings elementWithFormattedText)
    {
    }

    public override void VisitRecord01(PathSection element)
    {
    }

    public override void VisitRecord86(StringDictionaryEntry jsonElement)
    {
    }

    public override void VisitRecord87(DetailViewStyleSubscriber mapElement)
    {
    }

    public override void VisitRecord88(BlockVisibilityFilter element)
    {
    }

    public override void VisitRecord89(PointParameterBlock element)
    {
    }

    public override void VisitRecord90(BlockAlignmentObject element)
    {
    }

    public override void __nbab73f7c8c9a42b4e538b45f(ItemCollectionHolder element)
    {
    }

    public override void VisitRecord91(BlockAlignmentGripObject mathmlxmlElement)
    {
    }

    public override void __nefe3655b919f1b8ab38ca664(BlockPointParameterList movieElement)
    {
    }

    public override void VisitRecord94(MLeaderContextObject element)
    {
    }

    public override void __n4d84bcea28c2b4e4f1a409c3(BlockLinearParametersRecord element)
    {
    }

    public override void VisitRecord96(CadDrawingSettings2 element)
    {
    }

    public override void VisitRecord97(BlockVisibilityGrip perspectiveEllipseElement)
    {
    }

    public override void VisitRecord98(RotationGripTool perspectiveRectangleElement)
    {
    }

    public override void VisitRecord99(BlockGripLocationHandler element)
    {
    }

    public override void VisitRecord100(BlockGripNode legacyArrowStyleElement)
    {
    }

    public override void VisitRecord101(BlockLinearGripper annotation)
    {
    }

    public override void VisitRecord102(HistoryObject annotationFormField)
    {
    }

    public override void VisitRecord103(SkylightBackground element)
    {
    }

    public override void VisitRecord104(PyramidLayerSet pageElementBase)
    {
    }

    public override void VisitRecord105(GripNode elementWithConstraints)
    {
    }

    public override void VisitRecord106(AssociationNetwork element)
    {
    }

    public override void VisitRecord107(MaterialCatalog element)
    {
    }

    public override void VisitRecord108(CadDrawingSettings element)
    {
    }

    public override void VisitRecord109(PlaceholderObject element)
    {
    }

    public override void VisitRecord110(CadScaleHandler scaleHandler)
    {
    }

    public override void VisitRecord111(StyleRecord element)
    {
    }

    public override void __nc76f421e0e47accd2d49b084(TableStyleSet styleSet)
    {
    }

    public override void VisitRecord113(ViewRoot viewRoot)
    {
    }

    public override void VisitRecord114(CadRegistration element)
    {
    }

    public override void VisitRecord115(CellStyleMapObject element)
    {
    }

    public override void VisitRecord116(TableEntity element)
    {
    }

    public override void VisitRecord117(ContentFormatNode document)
    {
    }

    public override void __neafa38c51a65be9cfe9e92f0(MarginAwareElement element)
    {
    }

    public override void VisitRecord119(CellMarginContainer textStyle)
    {
    }

    public override void VisitRecord120(GridFormatRecord element)
    {
    }
}
