/*
 * Turns a shape and its children into a layout tree. Resolve wraps the build in paired cdtc calls
 * on the context. BuildChildLayout creates a root group, adds an optional background and appends
 * one node per child. It then runs the group through LayoutPipeline.dmmg, passing a decoration
 * when the source is a qualifying GroupShape.
 */
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing;

internal class ShapeLayoutBuilder : IContextResolver
{
    internal ShapeLayoutBuilder(ShapeBase shapeBase)
    {
        sourceShape = shapeBase;
        shapeInfo = (PageElement)shapeBase.fexa();
        seriesGroup = shapeInfo.bsra();
    }
    public virtual LayoutNode2 Resolve(LayoutContext7 context)
    {
        // Paired with the argument-free cdtc in the finally block, which runs even when building
        // throws.
        context.erjd().cdtc(GetShapeInfo().fjtu);
        try
        {
            return this.BuildChildLayout(context);
        }
        finally
        {
            context.erjd().cdtc();
        }
    }
    protected CompositeNode4 BuildChildLayout(LayoutContext7 context)
    {
        CompositeNode4 group = CreateRootGroup();
        // The background is appended before any child, so it is the group's first node.
        this.AddBackground(context, group);
        foreach (ShapeBase child in GetSourceShape().GetChildNodes(NodeType.Any, false))
        {
            if (!child.Hidden)
            {
                LayoutNode2 childLayout = ShapeLayoutFactory.aiyw(child).Resolve(context);
                group.AppendChild(childLayout);
                // Each visible child's layout is also recorded in the context map, keyed by that
                // child.
                context.erjc().ednh().byrk()[child] = childLayout;
            }
            else
            {
                // A hidden child still gets an empty group, so the group holds one node per child.
                group.AppendChild(new GroupShape4(null));
            }
        }
        {
            LayoutDecoration decoration = this.CreateGroupDecoration(group);
            if (decoration != null)
            {
                // When there is a decoration, the built group is cloned (flag true) before the
                // pipeline step.
                group = NodeCloneHelper.CloneTree(group, true);
            }
            group = LayoutPipeline.dmmg(GetShapeInfo().agnl(), group, context.erjc(), decoration, TextRunKind.Group, GetShapeInfo().fkgv, false);
            return group;
        }
    }
    protected LayoutDecoration CreateGroupDecoration(CompositeNode4 scene)
    {
        GroupShape groupShape = sourceShape as GroupShape;
        if (groupShape == null)
        {
            return null;
        }
        BoundsCalculator calculator = new BoundsCalculator();
        // The decoration is centred on the centre of the computed bounds of the built scene.
        PointF center = GeometryHelper2.CenterOfRectangle(calculator.ejfk(scene));
        // The decoration stays null unless axsu accepts the series group.
        LayoutDecoration decoration = ShapeTypeChecker.axsu(seriesGroup, null) ? ShapeLayoutConverter.BuildGroupShapeProperties(groupShape, center, seriesGroup, ColorFactory.asgz(seriesGroup.dveb().dblp())) : null;
        if (decoration != null)
        {
            decoration.cnrr(false);
        }
        return decoration;
    }
    private void AddBackground(LayoutContext7 context, CompositeNode4 scene)
    {
        // Only elements whose agyi state is Picture get a background.
        if (GetShapeInfo().agyi() != CellState2.Picture)
        {
            return;
        }
        FillFormat2 fill = GetShapeInfo().agnh();
        ShapeLineFormat line = ((ElementNode3)GetShapeInfo()).agni();
        // A background is drawn when there is a fill or a line; whichever part is missing is set
        // to null on the shape.
        if (fill.FillKind() != TextRunKind.NoFill || line != null)
        {
            // Inside another shape the fjtu bounds are used; otherwise the shape's bounds
            // including effects are used, converted by dorv.
            RectangleF rc = GetSourceShape().ParentNode.NodeType == NodeType.Shape ? GetShapeInfo().fjtu.emke() : UnitConverter4.dorv(GetSourceShape().BoundsWithEffects);
            var visitor = new IBoundsSource((IResolver3)GetShapeInfo(), context.erjc(), new OverlayOptions());
            visitor.fbbh(rc);
            visitor.fbbh(context.erje());
            visitor.fbbi(context.erjf());
            visitor.fbbj(context.erjg());
            DrawingShape shapeScene = DrawingShape.ciot(rc);
            shapeScene.SetFill(fill.FillKind() != TextRunKind.NoFill ? fill.GetDefaultValue(visitor) : null);
            shapeScene.SetStroke(line != null ? line.CreateStroke(visitor, false) : null);
            scene.AppendChild(shapeScene);
        }
    }
    private static CompositeNode4 CreateRootGroup()
    {
        GroupShape4 group = new GroupShape4(null);
        group.Transform(new AffineMatrix());
        return group;
    }
    protected PageElement GetShapeInfo()
    {
        return shapeInfo;
    }
    protected ShapeBase GetSourceShape()
    {
        return sourceShape;
    }

    private readonly PageElement shapeInfo;
    private readonly ShapeBase sourceShape;
    private readonly SeriesGroup seriesGroup;
}
