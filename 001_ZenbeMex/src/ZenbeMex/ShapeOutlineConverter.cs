/*
 * Converts a tree of containers, shapes and images into flat Shape2 outlines, each with a solid
 * colour for its layer, optionally in two offset layers. ConvertShapes prepares base transforms
 * from the content bounds, then walks the tree: containers push a combined transform and a
 * filled-siblings flag, shapes have their path figures re-projected point by point into one
 * PathGroup per layer, and images become closed rectangles. Every point passes through the stacked
 * transform, an origin shift, a perspective divide and the point transform. Results accumulate in
 * the result list, which each ConvertShapes call replaces.
 */
using ZenbeMex;
using System.Drawing;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using SD = System.Drawing;
namespace ZenbeMex
{
    internal sealed class ShapeOutlineConverter : IElementVisitor, IPathVisitor
    {
        private readonly ShapeSettings settings;
        /// <summary>
        /// Each entry is the full transform from the root down to the current element;
        /// CurrentTransform seeds an identity when the stack is empty.
        /// </summary>
        private readonly Stack<TransformMatrix> transformStack = new Stack<TransformMatrix>();
        /// <summary>
        /// Saves the parent container's hasFilledSiblings so EndContainer can restore it after
        /// nested containers.
        /// </summary>
        private readonly Stack<bool> filledSiblingsStack = new Stack<bool>();
        /// <summary>
        /// One PathGroup per layer for the element being converted; index i matches layer i.
        /// </summary>
        private System.Collections.Generic.List<PathGroup> pathGroups;
        /// <summary>
        /// Copies of the figure being visited, one per layer; the list is empty when the figure is
        /// being dropped, which turns segment visits into no-ops.
        /// </summary>
        private System.Collections.Generic.List<PathFigure> currentFigures;
        private TransformMatrix originTransform;
        private TransformMatrix layoutTransform;
        private TransformMatrix pointTransform;
        /// <summary>
        /// Linear part of the container's own transform with translation set to zero; assigned only
        /// when the container has a transform.
        /// </summary>
        private TransformMatrix rootTransform;
        private System.Collections.Generic.List<Shape2> result;
        private bool hasFilledSiblings;
        private bool keepFilled;
        public ShapeOutlineConverter(ShapeSettings settings)
        {
            this.settings = settings;
        }
        /// <summary>
        /// BuildBaseTransforms must run before the visit, because TransformPoint uses
        /// originTransform and layoutTransform for every point.
        /// </summary>
        public System.Collections.Generic.ICollection<Shape2> ConvertShapes(ZenbeMex.GradientBrush container, bool keepFilledShapes)
        {
            if (container.GetTransform() != null)
            {
                rootTransform = new TransformMatrix(container.GetTransform().GetM11(), container.GetTransform().GetM12(), container.GetTransform().GetM21(), container.GetTransform().GetM22(), 0f, 0f);
            }
            keepFilled = keepFilledShapes;
            result = new System.Collections.Generic.List<Shape2>();
            BuildBaseTransforms(container);
            container.Accept(this);
            return result;
        }
        public override bool CanVisitNode(DocumentNode3 node)
        {
            // Only nodes whose flags equal Hidden exactly are skipped; all others fall back to the
            // base check.
            if (node.GetFlags() == NodeFlags.Hidden)
            {
                return false;
            }
            return base.CanVisitNode(node);
        }
        public override void VisitContainer(ZenbeMex.GradientBrush container)
        {
            // Transform and flag are pushed before the base visits children so both apply to them;
            // EndContainer pops both.
            PushTransform(container.GetTransform());
            filledSiblingsStack.Push(hasFilledSiblings);
            DetectFilledChildren(container);
            base.VisitContainer(container);
        }
        public override void EndContainer(ZenbeMex.GradientBrush container)
        {
            PopTransform();
            hasFilledSiblings = filledSiblingsStack.Pop();
            base.EndContainer(container);
        }
        private void DetectFilledChildren(ZenbeMex.GradientBrush container)
        {
            hasFilledSiblings = false;
            // A container with a single child never counts as having filled siblings, so that
            // child's open figures are kept.
            if (container.GetChildCount() <= 1)
            {
                return;
            }
            for (int i = 0; i < container.GetChildCount(); i++)
            {
                Shape2 child = container[i] as Shape2;
                if (child != null && child.GetFill() != null)
                {
                    hasFilledSiblings = true;
                    return;
                }
            }
        }
        private void BuildBaseTransforms(ZenbeMex.GradientBrush container)
        {
            System.Drawing.RectangleF bounds = GetContentBounds(container);
            originTransform = new TransformMatrix();
            // The origin settings shift the pivot away from the centre; e.g. bounds X=10, Y=20,
            // 100 by 50 with origin 0,0 give centerX 50 and centerY 25, so originTransform moves
            // (60, 45) to (0, 0) and layoutTransform applies the settings matrix there and moves
            // it back.
            float centerX = bounds.Width * (0.5f + (float)settings.GetOriginX());
            float centerY = bounds.Height * (0.5f + (float)settings.GetOriginY());
            originTransform.Translate(-centerX - bounds.X, -centerY - bounds.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
            layoutTransform = new TransformMatrix((float)settings.GetM11(), (float)settings.GetM12(), (float)settings.GetM21(), (float)settings.GetM22(), 0f, 0f);
            layoutTransform.Translate(centerX + bounds.X, centerY + bounds.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
        }
        private static System.Drawing.RectangleF GetContentBounds(ZenbeMex.GradientBrush container)
        {
            ZenbeMex.BoundsCalculator calculator = new ZenbeMex.BoundsCalculator();
            System.Drawing.RectangleF bounds = calculator.GetBounds(container);
            Shape2 first = container.GetChildCount() > 0 ? container[0] as Shape2 : null;
            // Bounds are inset by half the first child's stroke width on each side: width 100 with
            // stroke 4 becomes X+2 and width 96; no first shape or no stroke means no inset.
            float strokeWidth = first == null || first.GetStroke() == null ? 0f : first.GetStroke().GetWidth();
            return new System.Drawing.RectangleF(
                bounds.X + strokeWidth / 2f,
                bounds.Y + strokeWidth / 2f,
                bounds.Width - strokeWidth,
                bounds.Height - strokeWidth);
        }
        public override void VisitShape(ZenbeMex.Shape2 shape)
        {
            PushTransform(shape.GetTransform());
            pathGroups = new System.Collections.Generic.List<PathGroup>();
            pathGroups.Add(new PathGroup());
            // Layered mode keeps a second group that receives offset copies of every figure.
            if (settings.GetRenderMode() == ZenbeMex.RenderMode.Layered)
            {
                pathGroups.Add(new PathGroup());
            }
            UpdatePointTransform(shape);
            shape.GetPath().Accept(this);
            PopTransform();
            if (pathGroups.Count == 0)
            {
                return;
            }
            // With SkipInvisible set, a shape with no visible fill and no visible stroke brush
            // produces nothing.
            if (settings.SkipInvisible())
            {
                if (shape.GetFill() == null || shape.GetFill().IsTransparent())
                {
                    if (shape.GetStroke() == null || shape.GetStroke().GetBrush() == null || shape.GetStroke().GetBrush().IsTransparent())
                    {
                        return;
                    }
                }
            }
            // Layers are emitted from last to first, so the offset copy comes before layer 0 in
            // the result.
            for (int layer = pathGroups.Count - 1; layer >= 0; layer--)
            {
                if (pathGroups[layer].GetFigureCount() != 0)
                {
                    // The fill wins and gives a filled outline when keepFilled is set or the fill
                    // is not transparent; otherwise the stroke is used.
                    result.Add(shape.GetFill() != null && (keepFilled || !shape.GetFill().IsTransparent()) ? CreateFilledShape(layer) : CreateStrokedShape(layer, shape.GetStroke()));
                }
            }
        }
        private void UpdatePointTransform(ZenbeMex.Shape2 shape)
        {
            // Without both stroke and fill, or with a stroke width of at most 1, points use the
            // layout transform plus the root transform's linear part.
            if (shape == null || shape.GetStroke() == null || shape.GetFill() == null || shape.GetStroke().GetWidth() <= 1f)
            {
                pointTransform = layoutTransform.Clone();
                if (rootTransform != null)
                {
                    pointTransform.Multiply(rootTransform, System.Drawing.Drawing2D.MatrixOrder.Append);
                }
                return;
            }
            float strokeWidth = shape.GetStroke().GetWidth();
            float scaleX, scaleY;
            System.Drawing.RectangleF bounds = GetShapeBounds(shape);
            System.Drawing.PointF center = new System.Drawing.PointF(bounds.Left + bounds.Width / 2f, bounds.Top + bounds.Height / 2f);
            // The scale grows the shape so that its size minus one stroke width maps back to the
            // full size: width 20 with stroke 4 gives 1 + 4/16 = 1.25, and 16 × 1.25 = 20. A size
            // not above the stroke width keeps scale 1 and avoids dividing by zero or a negative.
            scaleX = bounds.Width <= strokeWidth ? 1f : 1f + strokeWidth / (bounds.Width - strokeWidth);
            scaleY = bounds.Height <= strokeWidth ? 1f : 1f + strokeWidth / (bounds.Height - strokeWidth);
            pointTransform = new TransformMatrix();
            // Translating to the centre, scaling and translating back scales about the shape's
            // centre rather than the origin.
            pointTransform.Translate(-center.X, -center.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
            pointTransform.Scale(scaleX, scaleY, System.Drawing.Drawing2D.MatrixOrder.Append);
            pointTransform.Translate(center.X, center.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
            pointTransform.Multiply(layoutTransform, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        }
        private System.Drawing.RectangleF GetShapeBounds(ZenbeMex.Shape2 shape)
        {
            ZenbeMex.BoundsCalculator calculator = new ZenbeMex.BoundsCalculator();
            System.Drawing.RectangleF bounds = calculator.GetBounds(shape);
            // Bounds are measured in the current stacked space, which includes the shape's own
            // transform pushed by VisitShape.
            return CurrentTransform().TransformRect(bounds);
        }
        bool ZenbeMex.IPathVisitor.Visit(ZenbeMex.PathFigure figure)
        {
            currentFigures = new System.Collections.Generic.List<PathFigure>();
            // With filled siblings, open figures are dropped: no copy is made, so their segments
            // and Leave add nothing.
            if (!hasFilledSiblings || figure.IsClosed())
            {
                PathFigure copy = new ZenbeMex.PathFigure();
                copy.SetClosed(figure.IsClosed());
                currentFigures.Add(copy);
            }
            if (settings.GetRenderMode() == ZenbeMex.RenderMode.Layered && currentFigures.Count > 0)
            {
                // The layer copy is cloned while still empty and then receives its own segments as
                // they are visited.
                ZenbeMex.PathFigure layerCopy = currentFigures[0].Clone();
                currentFigures.Add(layerCopy);
            }
            return true;
        }
        bool ZenbeMex.IPathVisitor.Leave(ZenbeMex.PathFigure figure)
        {
            if (currentFigures.Count == 0)
            {
                return true;
            }
            for (int i = 0; i < currentFigures.Count; i++)
            {
                // Figure i goes into group i, which relies on both lists having one entry per
                // layer.
                pathGroups[i].GetFigures().Add(currentFigures[i]);
            }
            return true;
        }
        bool ZenbeMex.IPathVisitor.Visit(ZenbeMex.ArcSegment arc)
        {
            if (currentFigures.Count == 0)
            {
                return true;
            }
            int i;
            // Each control point is transformed once and then offset per layer, so the layers
            // differ only by their layer offsets.
            System.Drawing.PointF start = TransformPoint(arc.GetStart());
            System.Drawing.PointF end = TransformPoint(arc.GetEnd());
            System.Drawing.PointF control1 = TransformPoint(arc.GetControl1());
            System.Drawing.PointF control2 = TransformPoint(arc.GetControl2());
            for (i = 0; i < currentFigures.Count; i++)
            {
                ArcSegment segment = new ArcSegment(OffsetPoint(start, i), OffsetPoint(control1, i), OffsetPoint(control2, i), OffsetPoint(end, i));
                currentFigures[i].GetSegments().Add(segment);
            }
            return true;
        }
        bool ZenbeMex.IPathVisitor.Visit(ZenbeMex.FirstDeclaration polyline)
        {
            if (currentFigures.Count == 0)
            {
                return true;
            }
            int layer, figureIndex, copyIndex, pointIndex;
            FirstDeclaration[] copies = new FirstDeclaration[currentFigures.Count];
            for (copyIndex = 0; copyIndex < currentFigures.Count; copyIndex++)
            {
                copies[copyIndex] = new FirstDeclaration();
            }
            // Point-major loop: each source point is transformed once and appended, offset, to
            // every layer's polyline.
            for (pointIndex = 0; pointIndex < polyline.GetPoints().GetCount(); pointIndex++)
            {
                System.Drawing.PointF point = TransformPoint(polyline.GetPoints()[pointIndex]);
                for (layer = 0; layer < currentFigures.Count; layer++)
                {
                    copies[layer].GetPoints().Add(OffsetPoint(point, layer));
                }
            }
            for (figureIndex = 0; figureIndex < currentFigures.Count; figureIndex++)
            {
                currentFigures[figureIndex].GetSegments().Add(copies[figureIndex]);
            }
            return true;
        }
        public override void VisitBox(ZenbeMex.EmbeddedImage image)
        {
            // Images never use stroke scaling; passing null selects the plain layout-plus-root
            // transform.
            UpdatePointTransform((Shape2)null);
            int layer, copyIndex, pointIndex;
            PathFigure figure;
            System.Drawing.RectangleF bounds;
            System.Drawing.PointF[] corners;
            FirstDeclaration polyline;
            PathGroup group;
            int layerCount = settings.GetRenderMode() == RenderMode.Layered ? 2 : 1;
            bounds = image.GetBounds();
            if (image.GetImageTransform() != null)
            {
                bounds = image.GetImageTransform().MapRect(bounds);
            }
            corners = new System.Drawing.PointF[]
            {
                TransformPoint(new System.Drawing.PointF(bounds.Left, bounds.Top)),
                TransformPoint(new System.Drawing.PointF(bounds.Right, bounds.Top)),
                TransformPoint(new System.Drawing.PointF(bounds.Right, bounds.Bottom)),
                TransformPoint(new System.Drawing.PointF(bounds.Left, bounds.Bottom))
            };
            pathGroups = new System.Collections.Generic.List<PathGroup>();
            for (copyIndex = 0; copyIndex < layerCount; copyIndex++)
            {
                polyline = new FirstDeclaration();
                for (pointIndex = 0; pointIndex < corners.Length; pointIndex++)
                {
                    polyline.GetPoints().Add(OffsetPoint(corners[pointIndex], copyIndex));
                }
                figure = new PathFigure();
                figure.GetSegments().Add(polyline);
                figure.SetClosed(true);
                group = new PathGroup();
                group.GetFigures().Add(figure);
                pathGroups.Add(group);
            }
            // Image rectangles are always filled with the layer colour, whatever keepFilled or
            // SkipInvisible say.
            for (layer = pathGroups.Count - 1; layer >= 0; layer--)
            {
                if (pathGroups[layer].GetFigureCount() != 0)
                {
                    result.Add(CreateFilledShape(layer));
                }
            }
            base.VisitBox(image);
        }
        private System.Drawing.PointF TransformPoint(System.Drawing.PointF point)
        {
            point = CurrentTransform().TransformPoint(point);
            point = originTransform.TransformPoint(point);
            // Perspective divide: with both perspective factors 0 the divisor is 1; with x = 10
            // and perspective X 0.01 it is 10·10·0.01 + 1 = 2, which halves the point.
            float divisor = (float)(10f * point.X * settings.GetPerspectiveX() + 10f * point.Y * settings.GetPerspectiveY() + 1d);
            point = new System.Drawing.PointF(point.X / divisor, point.Y / divisor);
            point = pointTransform.TransformPoint(point);
            return point;
        }
        private System.Drawing.PointF OffsetPoint(System.Drawing.PointF point, int layer)
        {
            return new System.Drawing.PointF(point.X + (float)settings.GetLayerOffsetX(layer), point.Y + (float)settings.GetLayerOffsetY(layer));
        }
        private Shape2 CreateFilledShape(int layer)
        {
            // Filled outline: the layer's path with no stroke and a solid fill in the layer
            // colour.
            Shape2 shape = new Shape2(pathGroups[layer].Clone().Clone());
            shape.SetStroke((ZenbeMex.StrokeStyle)null);
            shape.SetFill(new ZenbeMex.SolidBrush(settings.GetLayerColor(layer)));
            return shape;
        }
        private Shape2 CreateStrokedShape(int layer, ZenbeMex.StrokeStyle stroke)
        {
            PathGroup group = pathGroups[layer];
            // A null stroke yields an empty Shape2 instead of a stroked copy.
            if (stroke == null)
            {
                return new Shape2();
            }
            Shape2 shape = new Shape2(group.Clone());
            shape.SetFill((ZenbeMex.Brush)null);
            // The stroke is cloned before its brush is replaced, so the source shape's stroke
            // object keeps its own brush.
            shape.SetStroke(stroke.Clone());
            shape.GetStroke().SetBrush(new ZenbeMex.SolidBrush(settings.GetLayerColor(layer)));
            return shape;
        }
        private void PushTransform(TransformMatrix transform)
        {
            TransformMatrix combined = CurrentTransform().Clone();
            // A null transform counts as identity, so every push still has a matching entry for
            // PopTransform.
            combined.Multiply(transform ?? new TransformMatrix(), System.Drawing.Drawing2D.MatrixOrder.Prepend);
            transformStack.Push(combined);
        }
        private void PopTransform()
        {
            transformStack.Pop();
        }
        private TransformMatrix CurrentTransform()
        {
            // An empty stack gets an identity pushed on first use, so reads before any container
            // still find a transform.
            if (transformStack.Count == 0)
            {
                transformStack.Push(new TransformMatrix());
            }
            return transformStack.Peek();
        }
    }
}
