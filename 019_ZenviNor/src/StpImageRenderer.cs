/// <summary>
/// Turns a STEP image into rendered face shapes and 3D bounds. GetTopLevelItems walks the
/// logical-model hierarchy from its roots, combining placement transforms at each level, and yields
/// item/transform pairs. BuildShape hands each pair to the first converter whose supported types
/// include the item's type. TryGetBounds first resets the shared minPoint/maxPoint and the render
/// mode, then builds shapes in bounds mode, passing this renderer to each converter; ExpandBounds
/// and ExpandBoundsFromShape are the public methods that grow those fields. When no item converts,
/// bounds and shapes come from the base renderer, and the style map is built lazily on first
/// request.
/// </summary>
internal sealed class StpImageRenderer : StpRenderer {
    private ZenviNor.ImageOptions.RenderMode3D renderMode;
    private Point3 minPoint;
    private Point3 maxPoint;
    private System.Collections.Generic.Dictionary<ZenviNor.FileFormats.Stp.Items.StepRepresentationItem, ZenviNor.FileFormats.Stp.Helpers.StepStyle> stepStyles;
    /// <summary>
    /// List order matters: every lookup takes the first converter whose SupportedItemTypes contains
    /// the item type. The same lookup tells CollectChildItems where to stop descending.
    /// </summary>
    private readonly System.Collections.Generic.List<ItemConverter> converters = new System.Collections.Generic.List<ItemConverter>(){new FaceSetBuilder(), new SolidModelBuilder(), new AdvancedFaceBuilder(), new CurveSetBuilder()};

    public StpImageRenderer(ZenviNor.FileFormats.Stp.StpImage image, RenderContext context) : base(null, image, context) {
    }

    /// <summary>
    /// Holds the value set by UpdateRenderMode, which only TryGetBounds calls here. Before that
    /// call it is the enum's default value.
    /// </summary>
    internal ZenviNor.ImageOptions.RenderMode3D GetRenderMode() {
        return renderMode;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsRenderingEnabled() {
        return true;
    }

    internal override void ApplyPenOptions(ZenviNor.ImageOptions.PenOptions penOptions) {
        PenApplier.Apply(penOptions);
    }

    private ZenviNor.FileFormats.Stp.StpImage GetStpImage() {
        return (ZenviNor.FileFormats.Stp.StpImage)GetImage();
    }

    /// <summary>
    /// Built on the first call and cached, so later calls return the same dictionary without
    /// rebuilding it.
    /// </summary>
    internal System.Collections.Generic.Dictionary<ZenviNor.FileFormats.Stp.Items.StepRepresentationItem, ZenviNor.FileFormats.Stp.Helpers.StepStyle> GetStepStyles() {
        if (stepStyles == null) {
            stepStyles = BuildStepStyles();
        }
        return stepStyles;
    }

    /// <summary>
    /// Depth-first, parent before children. Null children are skipped. Every non-null child is
    /// added, but only children that no converter supports are descended into, so a convertible
    /// item's own parts are not listed separately. Example: parent→A (unsupported)→B (supported)→C
    /// gives [A, B].
    /// </summary>
    private void CollectChildItems(ZenviNor.FileFormats.Stp.Items.StepRepresentationItem parent, System.Collections.Generic.List<ZenviNor.FileFormats.Stp.Items.StepRepresentationItem> items) {
        foreach (ZenviNor.FileFormats.Stp.Items.StepRepresentationItem child in parent.GetChildItems()) {
            if (child == null) {
                continue;
            }
            items.Add(child);
            if (converters.Find(converter => converter.SupportedItemTypes().Contains(child.ItemType)) == null) {
                CollectChildItems(child, items);
            }
        }
    }

    /// <summary>
    /// Recursively yields placements for the logical models whose ParentModel is rootItem. A model
    /// with child models recurses with its combined transform. A model without child models is a
    /// leaf and yields each collected item once per transformation. A model with no transformations
    /// yields nothing.
    /// </summary>
    private System.Collections.Generic.IEnumerable<StpImageRenderer.ItemPlacement> GetTransformedItems(ZenviNor.FileFormats.Stp.Items.StepRepresentationItem rootItem, ConversionOptions transform) {
        ZenviNor.FileFormats.Stp.Helpers.StepCollections collections = GetStpImage().Collections;
        foreach (System.Collections.Generic.KeyValuePair<ZenviNor.FileFormats.Stp.Items.StepRepresentationItem, ZenviNor.FileFormats.Stp.Helpers.StepLogicalModel> model in collections.LogicalModels) {
            if (model.Value.ParentModel != rootItem) {
                continue;
            }
            bool hasChildModels = false;
            foreach (System.Collections.Generic.KeyValuePair<ZenviNor.FileFormats.Stp.Items.StepRepresentationItem, ZenviNor.FileFormats.Stp.Helpers.StepLogicalModel> other in collections.LogicalModels) {
                // Stops at the first model whose ParentModel is this model's key. Without the
                // break, a later non-matching model would reset the flag to false.
                hasChildModels = other.Value.ParentModel == model.Key;
                if (hasChildModels) {
                    break;
                }
            }
            // Stays null for models with child models, which never read it because they take the
            // recursive branch below.
            System.Collections.Generic.List<ZenviNor.FileFormats.Stp.Items.StepRepresentationItem> modelItems = null;
            if (!hasChildModels) {
                ZenviNor.FileFormats.Stp.Items.StepRepresentationItem modelItem = model.Key;
                // IndirectModels lets a leaf model's key stand for another item, and that item's
                // children are collected instead.
                if (collections.IndirectModels.ContainsKey(modelItem)) {
                    modelItem = collections.IndirectModels[modelItem];
                }
                modelItems = new System.Collections.Generic.List<ZenviNor.FileFormats.Stp.Items.StepRepresentationItem>();
                CollectChildItems(modelItem, modelItems);
            }
            foreach (ZenviNor.FileFormats.Stp.Items.StepRepresentationItem transformation in model.Value.Transformations) {
                // A fresh ConversionOptions is used when the transformation is not an item-defined
                // transformation whose second item is an Axis2Placement3D.
                ConversionOptions localTransform = new ConversionOptions();
                ZenviNor.FileFormats.Stp.Items.StepItemDefinedTransformation definedTransformation = transformation as ZenviNor.FileFormats.Stp.Items.StepItemDefinedTransformation;
                if (definedTransformation != null) {
                    ZenviNor.FileFormats.Stp.Items.StepAxis2Placement3D placement = definedTransformation.TransformItem2 as ZenviNor.FileFormats.Stp.Items.StepAxis2Placement3D;
                    if (placement != null) {
                        localTransform = placement.GetTransformation();
                    }
                }
                // Combines the parent's accumulated transform (left) with this level's placement
                // (right). For root→assembly (placement P)→part (placement Q), the part's items
                // get new ConversionOptions() * P * Q.
                localTransform = transform * localTransform;
                if (hasChildModels) {
                    foreach (StpImageRenderer.ItemPlacement childPlacement in GetTransformedItems(model.Key, localTransform)) {
                        GetCancellationToken().ThrowIfCancellationRequested();
                        yield return childPlacement;
                    }
                } else {
                    foreach (ZenviNor.FileFormats.Stp.Items.StepRepresentationItem modelItem in modelItems) {
                        GetCancellationToken().ThrowIfCancellationRequested();
                        yield return new StpImageRenderer.ItemPlacement
                        {
                            item = modelItem,
                            transform = localTransform
                        };
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses two sources. When logical models exist, traversal starts at the models with no parent
    /// and a fresh ConversionOptions. Otherwise it yields the image's top-level items that some
    /// converter supports, each with a default ConversionOptions.
    /// </summary>
    private System.Collections.Generic.IEnumerable<StpImageRenderer.ItemPlacement> GetTopLevelItems() {
        ZenviNor.FileFormats.Stp.Helpers.StepCollections collections = GetStpImage().Collections;
        if (collections.LogicalModels.Count > 0) {
            foreach (System.Collections.Generic.KeyValuePair<ZenviNor.FileFormats.Stp.Items.StepRepresentationItem, ZenviNor.FileFormats.Stp.Helpers.StepLogicalModel> model in collections.LogicalModels) {
                if (model.Value.ParentModel != null) {
                    continue;
                }
                foreach (StpImageRenderer.ItemPlacement placement in GetTransformedItems(model.Key, new ConversionOptions())) {
                    GetCancellationToken().ThrowIfCancellationRequested();
                    yield return placement;
                }
            }
        } else {
            ConversionOptions identity = new ConversionOptions();
            foreach (ZenviNor.FileFormats.Stp.Items.StepRepresentationItem topLevelItem in GetStpImage().GetTopLevelItems()) {
                GetCancellationToken().ThrowIfCancellationRequested();
                if (converters.Find(converter => converter.SupportedItemTypes().Contains(topLevelItem.ItemType)) != null) {
                    yield return new StpImageRenderer.ItemPlacement
                    {
                        item = topLevelItem,
                        transform = identity
                    };
                }
            }
        }
    }

    /// <summary>
    /// Works in two passes. The first maps every styled item to its own style. The second gives
    /// that style to collected descendants that are not yet present. Because the first pass
    /// finishes before the second begins, a directly styled item keeps its own style, and a
    /// descendant reached by several groups keeps the style of the earliest group.
    /// </summary>
    private System.Collections.Generic.Dictionary<ZenviNor.FileFormats.Stp.Items.StepRepresentationItem, ZenviNor.FileFormats.Stp.Helpers.StepStyle> BuildStepStyles() {
        System.Collections.Generic.Dictionary<ZenviNor.FileFormats.Stp.Items.StepRepresentationItem, ZenviNor.FileFormats.Stp.Helpers.StepStyle> result = new System.Collections.Generic.Dictionary<ZenviNor.FileFormats.Stp.Items.StepRepresentationItem, ZenviNor.FileFormats.Stp.Helpers.StepStyle>();
        System.Collections.Generic.List<StpImageRenderer.StyleGroup> list = new System.Collections.Generic.List<StpImageRenderer.StyleGroup>();
        foreach (System.Collections.Generic.KeyValuePair<ZenviNor.FileFormats.Stp.Items.StepRepresentationItem, ZenviNor.FileFormats.Stp.Helpers.StepStyle> keyValuePair in GetStpImage().Collections.Styles) {
            GetCancellationToken().ThrowIfCancellationRequested();
            StpImageRenderer.StyleGroup styleGroup = new StpImageRenderer.StyleGroup
            {
                style = keyValuePair.Value,
                members = new System.Collections.Generic.List<ZenviNor.FileFormats.Stp.Items.StepRepresentationItem>()
            };
            CollectChildItems(keyValuePair.Key, styleGroup.members);
            list.Add(styleGroup);
            // The styled item itself is recorded here, before any descendant propagation.
            result.Add(keyValuePair.Key, keyValuePair.Value);
        }
        foreach (var styleInfo in list)
        {
            foreach (var item in styleInfo.members)
            {
                GetCancellationToken().ThrowIfCancellationRequested();
                if (!result.ContainsKey(item))
                {
                    result.Add(item, styleInfo.style);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// The mode comes from CadRasterizationOptions when the vector rasterization options are of
    /// that type, and is Solid otherwise. defaultShape follows the mode: Solid and SolidWithEdges
    /// go through CreateDefaultShape, and any other mode gets an empty shape directly.
    /// </summary>
    private void UpdateRenderMode() {
        if (GetImageOptions() != null && GetImageOptions().VectorRasterizationOptions != null && GetImageOptions().VectorRasterizationOptions is ZenviNor.ImageOptions.CadRasterizationOptions) {
            renderMode = GetRasterizationOptions().RenderMode3D;
        } else {
            renderMode = ZenviNor.ImageOptions.RenderMode3D.Solid;
        }
        switch (renderMode) {
        case ZenviNor.ImageOptions.RenderMode3D.Solid:
            defaultShape = CreateDefaultShape(false);
            break;
        case ZenviNor.ImageOptions.RenderMode3D.SolidWithEdges:
            defaultShape = CreateDefaultShape(true);
            break;
        default:
            defaultShape = new EmptyRenderedShape();
            break;
        }
    }

    /// <summary>
    /// Grows the running bounds in place. A point is skipped when any coordinate is NaN, so (1,
    /// NaN, 2) leaves the bounds unchanged.
    /// </summary>
    public void ExpandBounds(System.Collections.Generic.List<Point3> points) {
        foreach (Point3 point in points) {
            if (double.IsNaN(point.GetX())) {
                continue;
            }
            if (!double.IsNaN(point.GetY()) && !double.IsNaN(point.GetZ())) {
                minPoint.SetX(System.Math.Min(minPoint.GetX(), point.GetX()));
                minPoint.SetY(System.Math.Min(minPoint.GetY(), point.GetY()));
                minPoint.SetZ(System.Math.Min(minPoint.GetZ(), point.GetZ()));
                maxPoint.SetX(System.Math.Max(maxPoint.GetX(), point.GetX()));
                maxPoint.SetY(System.Math.Max(maxPoint.GetY(), point.GetY()));
                maxPoint.SetZ(System.Math.Max(maxPoint.GetZ(), point.GetZ()));
            }
        }
    }

    /// <summary>
    /// Passes the running bounds by reference so the shape can widen them itself.
    /// </summary>
    public void ExpandBoundsFromShape(FaceResult shape) {
        shape.UpdateBounds(ref minPoint, ref maxPoint, new BoundsOptions(), false);
    }

    protected override bool TryGetBounds(int modelIndex, out Point3 min, out Point3 max) {
        UpdateRenderMode();
        // Starting min at MaxValue and max at MinValue lets the first real point set both corners.
        minPoint = new Point3(double.MaxValue, double.MaxValue, double.MaxValue);
        maxPoint = new Point3(double.MinValue, double.MinValue, double.MinValue);
        // Shapes are built only for their effect on minPoint/maxPoint; only whether any shape was
        // produced is used.
        bool result = BuildResultSet(GetTopLevelItems(), true) != null;
        min = minPoint;
        max = maxPoint;
        // When nothing converted, the base bounds overwrite min and max, even though they were
        // assigned above.
        return result ? true : base.TryGetBounds(modelIndex, out min, out max);
    }

    /// <summary>
    /// Reaches the base bounds directly, skipping the reset and conversion done by the override.
    /// </summary>
    public bool TryGetBoundsForIndex(int modelIndex, out Point3 min, out Point3 max) {
        return base.TryGetBounds(modelIndex, out min, out max);
    }

    /// <summary>
    /// Returns null when no placement yields a shape. A list is created only once the first shape
    /// appears.
    /// </summary>
    public RenderedShapeList BuildResultSet(System.Collections.Generic.IEnumerable<StpImageRenderer.ItemPlacement> placements, bool forBounds) {
        RenderedShapeList result = null;
        foreach (StpImageRenderer.ItemPlacement placement in placements) {
            // The cancellation check sits outside the try, so cancellation here is not caught by
            // the handler below.
            GetCancellationToken().ThrowIfCancellationRequested();
            try {
                FaceResult shape = BuildShape(placement.item, placement.transform, forBounds);
                if (shape != null) {
                    if (result == null) {
                        result = new RenderedShapeList();
                    }
                    result.Add(shape);
                }
            } catch (System.Exception) {
                if (placement.item == null) {
                    throw;
                }
            }
        }
        return result;
    }

    internal EmptyRenderedShape CreateDefaultShape(bool withEdges) {
        return new EmptyRenderedShape();
    }

    /// <summary>
    /// Returns null for a null item or for an item type that no converter supports. Otherwise it
    /// returns the first matching converter's result, built with the current observer point.
    /// </summary>
    internal FaceResult BuildShape(ZenviNor.FileFormats.Stp.Items.StepRepresentationItem item, ConversionOptions transform, bool forBounds) {
        if (item == null) {
            return null;
        }
        ItemConverter converter = converters.Find(candidate => candidate.SupportedItemTypes().Contains(item.ItemType));
        if (converter != null)
        {
            ZenviNor.FileFormats.ObserverPoint observerPoint = GetObserverPoint();
            return converter.Convert(item, this, forBounds, transform, observerPoint);
        }
        return null;
    }

    /// <summary>
    /// Falls back to a default ObserverPoint when there are no rasterization options.
    /// </summary>
    private ZenviNor.FileFormats.ObserverPoint GetObserverPoint() {
        return GetRasterizationOptions() != null ? GetRasterizationOptions().ObserverPoint : new ZenviNor.FileFormats.ObserverPoint();
    }

    /// <summary>
    /// Yields shapes lazily as the hierarchy is walked. Items that do not convert are skipped.
    /// Unlike BuildResultSet, a converter failure is not caught here.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<FaceResult> GetRenderedModels(int modelIndex) {
        bool found = false;
        foreach (StpImageRenderer.ItemPlacement placement in GetTopLevelItems()) {
            GetCancellationToken().ThrowIfCancellationRequested();
            FaceResult shape = BuildShape(placement.item, placement.transform, false);
            if (shape == null) {
                continue;
            }
            found = true;
            yield return shape;
        }
        if (!found) {
            // Calls the base implementation rather than this class's override, so the fallback
            // does not walk the STEP items again.
            yield return base.CollectRenderedShapes(modelIndex)[0];
        }
    }

    /// <summary>
    /// Collects the same shapes as GetRenderedModels into one list, and returns the base renderer's
    /// shapes only when none converted.
    /// </summary>
    protected override RenderedShapeList CollectRenderedShapes(int modelIndex) {
        RenderedShapeList result = null;
        foreach (StpImageRenderer.ItemPlacement placement in GetTopLevelItems()) {
            GetCancellationToken().ThrowIfCancellationRequested();
            FaceResult shape = BuildShape(placement.item, placement.transform, false);
            if (shape == null) {
                continue;
            }
            if (result == null) {
                result = new RenderedShapeList();
            }
            result.Add(shape);
        }
        if (result != null) {
            return result;
        }
        return base.CollectRenderedShapes(modelIndex);
    }

    /// <summary>
    /// Pairs an item with the combined transform it is drawn with, as produced by the hierarchy
    /// walk.
    /// </summary>
    internal struct ItemPlacement {

        public ZenviNor.FileFormats.Stp.Items.StepRepresentationItem item;

        public ConversionOptions transform;
    }

    /// <summary>
    /// Holds one style together with the descendants collected from its styled item, for
    /// propagation in the second pass of BuildStepStyles.
    /// </summary>
    internal struct StyleGroup {

        public ZenviNor.FileFormats.Stp.Helpers.StepStyle style;

        public System.Collections.Generic.List<ZenviNor.FileFormats.Stp.Items.StepRepresentationItem> members;
    }
}
