/// <summary>
/// Registers the entity types by their type number and form.
/// </summary>
internal sealed class EntityTypeRegistry : EntityFactoryRegistry
{
    #region Methods

    /// <summary>
    /// Each call registers one pair of type number and form number against a class, and no pair
    /// appears twice in this list.
    /// </summary>
    protected override void Initialize()
    {
        // DefaultFactory is reached through the base class name, so it is static state shared
        // across registries, and each run of this method replaces it.
        EntityFactoryRegistry.DefaultFactory = CreateFactory(typeof(NoOpStepHandler2));
        // Pair (0, 0) is registered explicitly with DefaultResolver, separately from the
        // DefaultFactory set above.
        RegisterFactory(0, 0, typeof(DefaultResolver));
        RegisterFactory(110, 0, typeof(PolylineCreator));
        RegisterFactory(124, 0, typeof(PlacementRecord));
        // Forms 0 and 1 of type 124 share one class, so PlacementRecord has to handle both forms.
        RegisterFactory(124, 1, typeof(PlacementRecord));
        RegisterFactory(100, 0, typeof(IgesBezierEntity));
        RegisterFactory(210, 0, typeof(CompositeNodeGroup));
        // Type 212 maps forms 0 to 8 and 100, 101, 102 and 105 to the same class; no other form of
        // 212 is registered here.
        RegisterFactory(212, 0, typeof(IgesDrawableGroup));
        RegisterFactory(212, 1, typeof(IgesDrawableGroup));
        RegisterFactory(212, 2, typeof(IgesDrawableGroup));
        RegisterFactory(212, 3, typeof(IgesDrawableGroup));
        RegisterFactory(212, 4, typeof(IgesDrawableGroup));
        RegisterFactory(212, 5, typeof(IgesDrawableGroup));
        RegisterFactory(212, 6, typeof(IgesDrawableGroup));
        RegisterFactory(212, 7, typeof(IgesDrawableGroup));
        RegisterFactory(212, 8, typeof(IgesDrawableGroup));
        RegisterFactory(212, 100, typeof(IgesDrawableGroup));
        RegisterFactory(212, 101, typeof(IgesDrawableGroup));
        RegisterFactory(212, 102, typeof(IgesDrawableGroup));
        RegisterFactory(212, 105, typeof(IgesDrawableGroup));
        RegisterFactory(214, 2, typeof(RotatedRectangleDrawer));
        // Type 106 splits by form: 11, 12, 13, 20 and 21, 40, and 63 each have their own entry.
        // Type 104 does the same below for forms 1 to 3.
        RegisterFactory(106, 40, typeof(IgesPolylineEntity));
        RegisterFactory(216, 0, typeof(CompositeNode3));
        RegisterFactory(218, 0, typeof(ElementGroup));
        RegisterFactory(222, 0, typeof(ItemCollectionHolder));
        RegisterFactory(116, 0, typeof(CrossMarkerSymbol));
        RegisterFactory(202, 0, typeof(ArcSegment3D));
        RegisterFactory(104, 1, typeof(RationalSurfaceEntity));
        RegisterFactory(104, 2, typeof(IgesConicArc));
        RegisterFactory(104, 3, typeof(ParabolicCurveEntity));
        RegisterFactory(102, 0, typeof(SlotIndexer));
        RegisterFactory(106, 20, typeof(IgesPolylineEntity2));
        RegisterFactory(106, 21, typeof(IgesPolylineEntity2));
        RegisterFactory(106, 11, typeof(PointListReader));
        RegisterFactory(106, 12, typeof(PointArrayReader));
        RegisterFactory(106, 13, typeof(Point3DArrayLoader));
        RegisterFactory(106, 63, typeof(ClosedPolylineDrawable));
        RegisterFactory(206, 0, typeof(AttributeSet));
        RegisterFactory(220, 0, typeof(ShapeSegmentList));
        RegisterFactory(112, 0, typeof(IgesCompositeCurve));
        // Type 126 registers forms 0 to 5, all with RationalBSplineCurve.
        RegisterFactory(126, 0, typeof(RationalBSplineCurve));
        RegisterFactory(126, 1, typeof(RationalBSplineCurve));
        RegisterFactory(126, 2, typeof(RationalBSplineCurve));
        RegisterFactory(126, 3, typeof(RationalBSplineCurve));
        RegisterFactory(126, 4, typeof(RationalBSplineCurve));
        RegisterFactory(126, 5, typeof(RationalBSplineCurve));
        RegisterFactory(142, 0, typeof(SegmentLinkHolder));
        RegisterFactory(144, 0, typeof(IgesCompositeEntity));
        RegisterFactory(128, 0, typeof(NurbsSurface2));
    }

    #endregion
}
