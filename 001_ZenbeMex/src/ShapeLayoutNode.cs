/*
 * Layout run for a shape, group shape or math object. It builds the drawing for rendering through
 * the VML or DML engine, or clones the math layout, and wraps eligible top-level shapes in a
 * hit-test element tagged with the shape id. The result is then shifted so the shape's bounds
 * start at the origin, with inline shapes optionally rotated. It also decides underline,
 * strikethrough, suppression and text rendering from the drawing's flags and the document's
 * compatibility version.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed partial class ShapeLayoutNode : FieldRun
{
    /// <summary>
    /// Created on first use by GetDrawing and then reused.
    /// </summary>
    private ShapeDrawingBase drawing;
    /// <summary>
    /// Set by the VML and DML builders and read by ApplyOffset, ApplyRotation and GetLayoutInfo. It
    /// stays null until one of those builds runs, and the math path never sets it.
    /// </summary>
    private FillSource fillSource;

    internal ShapeLayoutNode(LayoutEntity2 entity) : base(entity)
    {
    }

    internal override void Layout(DocumentVisitor4 visitor)
    {
        visitor.VisitShapeLayoutNode(this);
    }

    /// <summary>
    /// Any node type other than shape, group shape or math throws.
    /// </summary>
    internal ShapeGroup BuildLayout(RenderingState state)
    {
        switch (GetShapeNode().NodeType)
        {
            case NodeType.Shape:
            case NodeType.GroupShape:
                return ((ShapeBase)GetShapeNode()).MarkupLanguage == ShapeMarkupLanguage.Vml ? this.BuildVmlLayout(state) : this.BuildDmlLayout(state);

            case NodeType.OfficeMath:
                return this.BuildMathLayout();

            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076975464));
        }
    }

    private ShapeGroup BuildVmlLayout(RenderingState state)
    {
        IShadingOptions shading = null;
        if (this.GetLinkedShape().HasShading())
        {
            shading = new ShapeShadingOptions(this.GetLinkedShape());
            shading.SetColor(state);
        }

        // The zoom-derived scale is passed to the VML FillSource, while the DML path builds its
        // FillSource without one.
        var scale = this.GetContainerScale();
        var shapeBase = (ShapeBase)GetShapeNode();
        var document = shapeBase.FetchDocument();
        this.fillSource = new FillSource(shapeBase, SizeF.Empty, scale);
        var layoutCache = ((Document)GetShapeNode().Document).GetShapeLayoutCache();
        var engine = new ShapeLayoutEngine(shading, document.WarningCallback, layoutCache);
        // Full-quality images are used when the state requests them or the shape is not inside a
        // group.
        var group = engine.LayoutCore(this.fillSource, state.GetUseHighQualityImages() || !shapeBase.IsInGroup());
        group = WrapWithHitTest(group, shapeBase);
        this.ApplyOffset(group, this.fillSource.GetShape().IsInline);
        return group;
    }

    private ShapeGroup BuildDmlLayout(RenderingState state)
    {
        IShadingOptions shading = null;
        if (this.GetLinkedShape().HasShading())
        {
            shading = new ShapeShadingOptions(this.GetLinkedShape());
            shading.SetColor(state);
        }

        var effectsMode = state.GetDmlEffectsMode();
        var effects3DMode = state.Get3DEffectsMode();
        var document = (Document)GetShapeNode().Document;
        // The document's rendering state takes the text shaper factory from this state before
        // layout runs.
        document.GetRenderingState().SetTextShaperFactory(state.GetTextShaperFactory());
        var layoutCache = document.GetShapeLayoutCache();
        var builder = new ShapeLayoutBuilder(document.WarningCallback, effectsMode, effects3DMode, shading, layoutCache);
        var shapeBase = (ShapeBase)GetShapeNode();
        this.fillSource = new FillSource(shapeBase);
        var group = builder.LayoutShape(this.fillSource, state.GetUseHighQualityImages() || !this.fillSource.GetShape().IsInGroup());
        group = WrapWithHitTest(group, shapeBase);
        this.ApplyOffset(group, ((ShapeBase)GetShapeNode()).GetDmlProperties().IsInline());
        return group;
    }

    /// <summary>
    /// Shapes without an id, shapes inside groups, header or footer shapes and horizontal rules are
    /// returned as they are. Otherwise the translation is cleared and the group is nested under a
    /// hit-test element tagged with a DML or VML prefix plus the id, inside a fresh outer group.
    /// </summary>
    private static ShapeGroup WrapWithHitTest(ShapeGroup group, ShapeBase shape)
    {
        if (!shape.HasShapeId() || shape.IsInGroup() || shape.IsInHeaderFooter() || shape.IsHorizontalRule())
        {
            return group;
        }

        if (group.GetTransform() != null)
        {
            group.SetTransform(new TransformMatrix(group.GetTransform().GetM11(), group.GetTransform().GetM12(), group.GetTransform().GetM21(), group.GetTransform().GetM22(), 0, 0));
        }

        var hitTest = new HitTestElement(LineStyle2.ShapeLink);
        var prefix = shape.MarkupLanguage == ShapeMarkupLanguage.Dml ? StringTable2.Lookup(-2076887090) : StringTable2.Lookup(-2076887474);
        hitTest.SetTag(prefix + shape.GetShapeId().ToString());
        hitTest.Add(group);
        group = new ShapeGroup(null);
        group.Add(hitTest);
        return group;
    }

    /// <summary>
    /// The linear part of the transform is kept and its translation replaced. An inline shape may
    /// be rotated about its bounds' center, and then the bounds' origin is moved to zero. With
    /// bounds Left 10 and Top 20 the shift is (-10, -20), and after a rotation the two are swapped
    /// to (-20, -10).
    /// </summary>
    private void ApplyOffset(ShapeGroup group, bool isInline)
    {
        if (group == null)
        {
            return;
        }

        var transform = group.GetTransform();
        if (transform == null)
        {
            group.SetTransform(new TransformMatrix());
        }
        else
        {
            group.SetTransform(new TransformMatrix(transform.GetM11(), transform.GetM12(), transform.GetM21(), transform.GetM22(), 0, 0));
        }

        var isRotated = false;
        if (isInline)
        {
            isRotated = this.ApplyRotation(group);
        }

        var offsetX = !isRotated ? -fillSource.GetBounds().Left : -fillSource.GetBounds().Top;
        float offsetY = !isRotated ? -fillSource.GetBounds().Top : -fillSource.GetBounds().Left;
        group.GetTransform().Translate(offsetX, offsetY, MatrixOrder.Append);
    }

    /// <summary>
    /// Deep-cloned with a fresh map, so changes to the result do not reach the math layout's own
    /// tree.
    /// </summary>
    private ShapeGroup BuildMathLayout() => (ShapeGroup)((MathLayoutAdapter)this.GetLinkedShape().GetDrawing()).GetLayout().GetRoot().DeepClone(new Dictionary<object, object>());

    /// <summary>
    /// An angle of 0 leaves the transform alone and returns false. Otherwise the negated angle is
    /// applied about the bounds' center, and the shift back uses the center's coordinates swapped:
    /// center (50, 30) is moved by (-50, -30), rotated, then moved by (30, 50).
    /// </summary>
    private bool ApplyRotation(ShapeGroup group)
    {
        var rotation = NodeUtils.GetTextRotation(GetShapeNode());
        if (rotation == 0)
        {
            return false;
        }

        rotation = -rotation;
        var rect = this.fillSource.GetBounds();
        var center = GeometryHelper3.GetCenter(rect);
        group.GetTransform().Translate(-center.X, -center.Y, MatrixOrder.Append);
        group.GetTransform().Rotate(rotation, MatrixOrder.Append);
        group.GetTransform().Translate(center.Y, center.X, MatrixOrder.Append);
        return true;
    }

    private float GetContainerScale() => UnitConverter.ToScale(this.GetSource().GetContainer().GetZoom());

    internal FillSource GetLayoutInfo() => this.fillSource;

    internal bool HasRevisionFlag() => this.GetDrawing().IsInline;

    /// <summary>
    /// Underline applies only when the drawing is inline and the base run also reports one.
    /// </summary>
    internal override bool HasUnderline() => this.HasRevisionFlag() && base.HasUnderline();

    /// <summary>
    /// Each check can end the decision. Base strikethrough and the inline flag are required, and
    /// double strikethrough on a run suppressed for display cancels it. Visible, hidden-in-layout
    /// or floating drawings accept it, as does a version newer than Word2007. Otherwise OLE
    /// objects, group shapes before Word2007 and shape types strictly between NonPrimitive and
    /// TextPlainText are refused.
    /// </summary>
    internal override bool HasStrikethrough()
    {
        if (!base.HasStrikethrough())
        {
            return false;
        }

        if (!this.HasRevisionFlag())
        {
            return false;
        }

        if (this.GetFont().DoubleStrikeThrough && this.IsSuppressedForDisplay())
        {
            return false;
        }

        if (this.GetDrawing().IsVisible() || this.GetDrawing().IsHiddenInLayout() || this.GetDrawing().IsFloating())
        {
            return true;
        }

        var compatVersion = this.GetSource().GetDocumentLayout().GetCompatVersion();
        if (compatVersion > CompatVersion.Word2007)
        {
            return true;
        }

        var shapeBase = this.GetShapeNode() as ShapeBase;
        if (shapeBase.IsOleObject())
        {
            return false;
        }

        if (this.GetShapeNode().NodeType == NodeType.GroupShape && compatVersion < CompatVersion.Word2007)
        {
            return false;
        }

        if (shapeBase.ShapeType > ShapeType.NonPrimitive && shapeBase.ShapeType < ShapeType.TextPlainText)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// True only when revision settings are enabled, the node is a deleted-revision ShapeBase, and
    /// the shape markup mode is Hide.
    /// </summary>
    private bool IsDeletedShapeHidden()
    {
        var state = this.GetSource().GetRenderingState();
        var shapeBase = this.GetDrawing().GetNode() as ShapeBase;
        return !state.GetRevisionSettings().IsDisabled() && shapeBase != null && shapeBase.IsDeleteRevision && state.GetRevisionSettings().GetMode(BalloonState.MarkupKind.Shape) == RevisionMode.Hide;
    }

    internal bool IsSuppressedInLayout()
    {
        if (this.IsDeletedShapeHidden())
        {
            return true;
        }

        // && binds tighter than ||, so a floating drawing is suppressed here only when it is not
        // locked.
        if (this.GetDrawing().IsAnchored() || this.GetDrawing().IsHiddenInLayout() || this.GetDrawing().IsFloating() && !this.GetDrawing().IsLocked())
        {
            return true;
        }

        if (this.GetCompatVersion() > CompatVersion.Word2003)
        {
            return false;
        }

        if (this.GetDrawing().IsVisible())
        {
            return false;
        }

        if (this.GetDrawing().IsFloating())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// This matches IsSuppressedInLayout except at one step: a hidden drawing is suppressed here,
    /// where a visible drawing is kept there.
    /// </summary>
    internal bool IsSuppressedForDisplay()
    {
        if (this.IsDeletedShapeHidden())
        {
            return true;
        }

        if (this.GetDrawing().IsAnchored() || this.GetDrawing().IsHiddenInLayout() || this.GetDrawing().IsFloating() && !this.GetDrawing().IsLocked())
        {
            return true;
        }

        if (this.GetCompatVersion() > CompatVersion.Word2003)
        {
            return false;
        }

        if (this.GetDrawing().IsHidden())
        {
            return true;
        }

        if (this.GetDrawing().IsFloating())
        {
            return true;
        }

        return false;
    }

    internal bool CanRenderAsText()
    {
        if (this.GetLinkedShape().GetContent() is ImageContent)
        {
            return false;
        }

        if (this.GetDrawing().IsVisible())
        {
            return false;
        }

        if (this.GetDrawing().IsInline && this.GetDrawing().IsHiddenInLayout())
        {
            return false;
        }

        // Under Word2003 or earlier compatibility, a floating inline drawing in a cell is refused
        // unless it is laid out in that cell.
        if (this.GetSource().GetDocumentLayout().GetCompatVersion() <= CompatVersion.Word2003 && this.GetDrawing().IsFloating() && this.GetDrawing().IsInline && this.GetSource().GetContainer().GetContainer().Kind() == LayoutElementKinds.Cell && !this.GetDrawing().IsLayoutInCell())
        {
            return false;
        }

        return true;
    }

    private CompatVersion GetCompatVersion() => this.GetSource().GetDocumentLayout().GetCompatVersion();

    private LinkedShape GetLinkedShape() => (LinkedShape)this.GetSource();

    internal Node GetShapeNode() => this.GetLinkedShape().GetNode();

    /// <summary>
    /// Runs on lines whose owner has no floating position, or with no floating layout found, use
    /// the base position. Otherwise the floating offset converted to points is used, with the
    /// baseline added to Y.
    /// </summary>
    internal override PointF GetPosition()
    {
        if (!this.GetRunNode().GetParentLine().GetOwner().HasFloatingPosition())
        {
            return base.GetPosition();
        }

        var floating = FloatingLayoutBase.Find(this.GetRunNode());
        if (floating == null)
        {
            return base.GetPosition();
        }

        var position = UnitConverter.ToPoint(floating.GetOffset());
        var baseline = this.GetBaseline();
        return new PointF(position.X, position.Y + baseline);
    }

    internal string GetAlternativeText()
    {
        var drawingBase = ((LinkedShape)this.GetRunNode()).GetDrawing();
        // Nodes that are not ShapeBase give an empty string.
        return drawingBase.GetNode() is ShapeBase ? ((ShapeBase)drawingBase.GetNode()).AlternativeText : string.Empty;
    }

    internal override RectangleF Bounds
    {
        get;
    }

    internal bool RequiresCompatibilityLayer() => this.IsLegacyShape() || this.IsMidLineShape();

    private bool IsMidLineShape()
    {
        var shapeBase = this.GetShapeNode() as ShapeBase;
        // Equals(true, …) is false for a null or non-boolean value, so only a stored true for key
        // 1343 excludes the shape.
        var isExcluded = shapeBase != null && shapeBase.GetDmlProperties() != null && Equals(true, shapeBase.GetDmlProperties().GetValue(1343));
        return this.GetRunNode().GetLine().GetNumber() > 0 && this.GetRunNode().IsLineStart() && !isExcluded;
    }

    private ShapeDrawingBase GetDrawing()
    {
        if (this.drawing == null)
        {
            this.drawing = ShapeDrawingBase.Create(this.GetShapeNode());
        }

        return this.drawing;
    }
}
