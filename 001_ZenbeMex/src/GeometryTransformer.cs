/*
 * Rebuilds a drawing tree with nested transforms baked into the elements. The visitor resolves
 * each node's matrix through the TransformResolver and rewrites shapes, images, pictures and
 * references using that matrix. Entering a group pushes a Scope, and leaving it pops the Scope and
 * moves the collected elements into the parent, either wrapped in a group copy or merged directly.
 * Matrices are split into an outer MatrixPair part, applied to coordinates, brushes and strokes,
 * and an inner remainder kept as the element's own transform where needed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

#pragma warning disable 1591

internal sealed partial class GeometryTransformer : NodeVisitorBase {
    private readonly Stack<GeometryTransformer.Scope> scopes = new Stack<GeometryTransformer.Scope>();
    private readonly TransformResolver resolver = new TransformResolver();

    private GeometryTransformer() {
        // The root scope has no parent and no group; top-level elements collect here and become
        // the result.
        this.scopes.Push(new GeometryTransformer.Scope(null, null));
        this.atat((TransformTarget)this.resolver);
    }

    /// <summary>
    /// Each call uses a fresh transformer, so no scope state carries over between calls. The root
    /// scope's elements are copied into a new group that is built with a null argument.
    /// </summary>
    public static GradientBrush FlattenTransforms(GradientBrush group) {
        GeometryTransformer transformer = new GeometryTransformer();
        group.zwb(transformer.atat());
        GradientBrush result = new GradientBrush(null);
        result.bwox<DrawingElement>(transformer.CurrentScope().csno());
        return result;
    }

    public override void VisitGroupBegin(GradientBrush group) {
        // Only a group with aifc data gets a copy, with its aifc cloned and passed through the
        // resolved matrix; that copy later wraps the children. Otherwise the children merge
        // straight into the parent scope.
        if (group.aifc() != null) {
            GradientBrush copy = new GradientBrush(null);
            copy.aifc(group.aifc().cmcs());
            copy.aifc().cmcr(this.resolver.akgo(group.aifb()));
            this.scopes.Push(new GeometryTransformer.Scope(this.CurrentScope(), copy));
        } else
            this.scopes.Push(new GeometryTransformer.Scope(this.CurrentScope(), null));
    }

    public override void VisitGroupEnd(GradientBrush group) {
        GeometryTransformer.Scope scope = this.scopes.Pop();
        // An empty scope adds nothing to its parent, so a group whose children produced no
        // elements disappears from the output.
        if (scope.csnm())
            return;
        if (scope.csnp() != null) {
            scope.csnp().bwox<DrawingElement>(scope.csno());
            scope.csnn().csno().Add(scope.csnp());
            // The parent is marked non-empty so its own group survives when that group ends in
            // turn.
            scope.csnn().csnm(false);
        } else {
            scope.csnn().csno().AddRange(scope.csno());
            scope.csnn().csnm(false);
        }
    }

    /// <summary>
    /// Marking the scope non-empty here is what lets VisitGroupEnd keep the enclosing group.
    /// </summary>
    private void AddElement(DrawingElement element) {
        this.CurrentScope().csno().Add(element);
        this.CurrentScope().csnm(false);
    }

    public override void VisitShape(Shape2 shape) {
        TransformMatrix matrix = this.resolver.akgo(shape.aifb());
        // The outer part is applied to fill, stroke, aifc data and every path figure. The inner
        // part becomes the new shape's transform only when it is not identity; an identity
        // remainder is stored as null.
        GeometryTransformer.MatrixPair pair = GeometryTransformer.SplitShapeTransform(shape, matrix);
        Shape2 result = new Shape2();
        result.ciot(GeometryTransformer.TransformBrush(shape.ciou(), pair.csns()));
        result.ciot(GeometryTransformer.TransformStroke(shape.ciot(), pair.csns()));
        result.aifb(GeometryTransformer.IsIdentity(pair.csnt()) ? null : pair.csnt());
        if (shape.aifc() != null) {
            result.aifc(shape.aifc().cmcs());
            result.aifc().cmcr(pair.csns());
        }
        result.ciov().cmcr(shape.ciov().cmcu());
        // Every figure from the source is added after being transformed by the outer part, so the
        // new shape has the same number of figures.
        for (int index = 0; index < shape.ciov().cmcv(); ++index) {
            PathFigure figure = shape.ciov().cmct()[index].eqjt();
            figure.eqjr(pair.csns());
            result.ciov().cmct().Add(figure);
        }
        this.AddElement(result);
    }

    /// <summary>
    /// Tests the six components, cdpi through cdpn, against 1, 0, 0, 1, 0, 0 through adye, not
    /// through exact float equality.
    /// </summary>
    private static bool IsIdentity(TransformMatrix matrix) {
        return MathUtil.adye(matrix.cdpi(), 1f) && MathUtil.adye(matrix.cdpj(), 0.0f) && MathUtil.adye(matrix.cdpk(), 0.0f) && MathUtil.adye(matrix.cdpl(), 1f) && MathUtil.adye(matrix.cdpm(), 0.0f) && MathUtil.adye(matrix.cdpn(), 0.0f);
    }

    private static GeometryTransformer.MatrixPair SplitShapeTransform(Shape2 shape, TransformMatrix matrix) {
        // When the shape has no ciot value, the whole matrix goes outward and the inner part is
        // identity. Otherwise the uniform split is used with signs kept, so the outer part carries
        // one scale magnitude for both axes.
        return shape.ciot() == null ? new GeometryTransformer.MatrixPair(matrix, new TransformMatrix()) : GeometryTransformer.SplitMatrixUniform(matrix, false);
    }

    private static Brush TransformBrush(Brush brush, TransformMatrix matrix) {
        if (brush == null)
            return null;
        // Kinds without a case are returned as the same instance, not copied, and a null brush
        // yields null.
        switch (brush.dfzd()) {
        case ElementKind2.Paint:
            return GeometryTransformer.TransformPaint((BrushPaint)brush, matrix);
        case ElementKind2.Path:
            return GeometryTransformer.TransformPath((PathElement)brush, matrix);
        case ElementKind2.Effect:
            return GeometryTransformer.TransformEffect((EffectElement)brush, matrix);
        case ElementKind2.Context:
            return GeometryTransformer.TransformContext((GraphicsContext)brush, matrix);
        default:
            return brush;
        }
    }

    private static PathElement TransformPath(PathElement brush, TransformMatrix matrix) {
        PathElement copy = (PathElement)brush.bkfa();
        // When the static cdov test returns true, the copy is returned without the matrix
        // appended.
        if (TransformMatrix.cdov(matrix))
            return copy;
        copy.ecdp().cdov(matrix, MatrixOrder.Append);
        return copy;
    }

    private static BrushPaint TransformPaint(BrushPaint brush, TransformMatrix matrix) {
        BrushPaint copy = (BrushPaint)brush.bkfa();
        TransformMatrix combined = matrix.Clone();
        // The brush's own matrix is prepended so that it acts before the outer matrix in the
        // combined result.
        if (brush.ecdp() != (TransformMatrix)null)
            combined.cdov(brush.ecdp(), MatrixOrder.Prepend);
        GeometryTransformer.MatrixPair pair = GeometryTransformer.SplitMatrix(combined, true);
        // The inner remainder stays on the brush, and dnmf is mapped through the outer part.
        copy.ecdp(pair.csnt());
        copy.dnmf(pair.csns().cdov(brush.dnmf()));
        return copy;
    }

    private static EffectElement TransformEffect(EffectElement brush, TransformMatrix matrix) {
        EffectElement copy = (EffectElement)brush.bkfa();
        TransformMatrix combined = matrix.Clone();
        if (brush.ecdp() != (TransformMatrix)null)
            combined.cdov(brush.ecdp(), MatrixOrder.Prepend);
        // The brush's own transform is folded into the path and its centre, so the copy's
        // transform is reset to identity to avoid applying it twice.
        copy.ecdp(new TransformMatrix());
        // bkew is first passed the combined matrix, then replaced by the source's bkex mapped
        // through that same matrix.
        copy.bkew().cmcr(combined);
        copy.bkew(combined.cdov(brush.bkex()));
        return copy;
    }

    private static GraphicsContext TransformContext(GraphicsContext brush, TransformMatrix matrix) {
        GraphicsContext copy = (GraphicsContext)brush.bkfa();
        // A missing matrix starts as identity so the append below always has a target.
        if (copy.ecdp() == (TransformMatrix)null)
            copy.ecdp(new TransformMatrix());
        copy.ecdp().cdov(matrix, MatrixOrder.Append);
        return copy;
    }

    private static StrokeStyle TransformStroke(StrokeStyle stroke, TransformMatrix matrix) {
        if (stroke == null)
            return null;
        // The width scale is the absolute first component of the matrix. For example, cdpi of -2
        // turns an eiai value of 1.5 into 3, and the stroke's brush goes through TransformBrush
        // with the same matrix.
        float scale = Math.Abs(matrix.cdpi());
        StrokeStyle copy = stroke.eiaf();
        copy.eiae(GeometryTransformer.TransformBrush(stroke.eiam(), matrix));
        copy.eiae(copy.eiai() * scale);
        return copy;
    }

    public override void VisitBounds(EmbeddedImage image) {
        // This uses the resolver's akgm matrix, split per axis with absolute scales, so the image
        // rectangle keeps positive size.
        GeometryTransformer.MatrixPair pair = GeometryTransformer.SplitMatrix(this.resolver.akgm(), true);
        EmbeddedImage copy = (EmbeddedImage)image.zwb((Dictionary<object, object>)null);
        RectangleF bounds = pair.csns().cdov(copy.zwe());
        copy.zwa(bounds.Location);
        copy.zwa(bounds.Size);
        // An inner remainder that cdpg rejects cannot live on the image, so a new group carrying
        // it wraps the copy.
        if (!pair.csnt().cdpg()) {
            GradientBrush group = new GradientBrush(null);
            group.aifb(pair.csnt());
            group.bwow(copy);
            this.AddElement(group);
        } else
            this.AddElement(copy);
    }

    public override void VisitPicture(TextRun run) {
        // Runs whose aifp is true are dropped from the output entirely.
        if (run.aifp())
            return;
        GeometryTransformer.MatrixPair pair = GeometryTransformer.SplitMatrixUniform(this.resolver.akgo(run.aifb()), true);
        TextRun copy = (TextRun)run.andk();
        copy.aifb(pair.csnt());
        if (copy.aifc() != null) {
            if (run.aifb() != (TransformMatrix)null)
                copy.aifc().cmcr(run.aifb().cdpb());
            copy.aifc().cmcr(pair.csns());
        }
        // With the uniform absolute split, outer cdpi is one positive factor used for the
        // position, size and both ElementScaler passes. For example, factors 2 and 3 give a scale
        // of 2.
        float scale = pair.csns().cdpi();
        copy.aiet(pair.csns().cdov(run.aiex()));
        copy.aiet(new SizeF(run.aife().Width * scale, run.aife().Height * scale));
        ElementScaler.ayte(copy, scale, (Dictionary<FontMetrics, FontMetrics>)null);
        ElementScaler.ayte(copy, scale);
        this.AddElement(copy);
    }

    public override void VisitReference(ReferenceElement reference) {
        ReferenceElement copy = reference.cune();
        // References receive the resolver's akgm matrix unsplit, so no inner part remains for
        // them.
        copy.dmxa(this.resolver.akgm());
        this.AddElement(copy);
    }

    /// <summary>
    /// When cdpa is true, the matrix goes outward whole with an identity inner part. For example,
    /// elements[0] = -3 and elements[1] = 2 with absoluteScale give outer factors 3 and 2 and inner
    /// signs -1 and 1. Without absoluteScale they give outer -3 and 2 and inner signs 1 and 1.
    /// </summary>
    private static GeometryTransformer.MatrixPair SplitMatrix(TransformMatrix matrix, bool absoluteScale) {
        if (matrix.cdpa())
            return new GeometryTransformer.MatrixPair(matrix, new TransformMatrix());
        float[] elements = matrix.cdoy();
        float scaleX = elements[0];
        float scaleY = elements[1];
        float outerX = absoluteScale ? Math.Abs(scaleX) : scaleX;
        float outerY = absoluteScale ? Math.Abs(scaleY) : scaleY;
        float signX = absoluteScale ? Math.Sign(scaleX) : 1f;
        float signY = absoluteScale ? Math.Sign(scaleY) : 1f;
        TransformMatrix outer = new TransformMatrix();
        outer.cdov(elements[4], elements[5], MatrixOrder.Append);
        outer.cdow(outerX, outerY, MatrixOrder.Append);
        TransformMatrix inner = new TransformMatrix();
        inner.cdow(signX, signY, MatrixOrder.Append);
        // Besides the sign factors, the inner part holds a matrix with elements[2] in its second
        // slot, followed by the cdow step with elements[3].
        inner.cdov(new TransformMatrix(1f, elements[2], 0.0f, 1f, 0.0f, 0.0f), MatrixOrder.Append);
        inner.cdow(elements[3], MatrixOrder.Append);
        return new GeometryTransformer.MatrixPair(outer, inner);
    }

    private static GeometryTransformer.MatrixPair SplitMatrixUniform(TransformMatrix matrix, bool absoluteScale) {
        if (matrix.cdpa())
            return new GeometryTransformer.MatrixPair(matrix, new TransformMatrix());
        float[] elements = matrix.cdoy();
        float scaleX = elements[0];
        float scaleY = elements[1];
        float signX = Math.Sign(scaleX);
        float signY = Math.Sign(scaleY);
        // Both outer factors take the smaller magnitude, so the outer part scales the axes
        // equally. For example, factors 2 and -4 without absoluteScale give outer 2 and -2 and
        // inner ratios 1 and 2.
        float minScale = Math.Min(Math.Abs(scaleX), Math.Abs(scaleY));
        float outerX = absoluteScale ? minScale : minScale * signX;
        float outerY = absoluteScale ? minScale : minScale * signY;
        // If adyf accepts the two ratios within 0.005, the outer part takes the full per-axis
        // magnitudes and the inner ratios become plus or minus 1.
        if (MathUtil.adyf(Math.Abs(scaleX / outerX), Math.Abs(scaleY / outerY), 0.005f)) {
            outerX = Math.Sign(outerX) * Math.Abs(scaleX);
            outerY = Math.Sign(outerY) * Math.Abs(scaleY);
        }
        TransformMatrix outer = new TransformMatrix();
        outer.cdov(elements[4], elements[5], MatrixOrder.Append);
        outer.cdow(outerX, outerY, MatrixOrder.Append);
        TransformMatrix inner = new TransformMatrix();
        inner.cdow(scaleX / outerX, scaleY / outerY, MatrixOrder.Append);
        inner.cdov(new TransformMatrix(1f, elements[2], 0.0f, 1f, 0.0f, 0.0f), MatrixOrder.Append);
        inner.cdow(elements[3], MatrixOrder.Append);
        return new GeometryTransformer.MatrixPair(outer, inner);
    }

    /// <summary>
    /// The innermost open group's scope; the root scope is never popped, so the stack is never
    /// empty here.
    /// </summary>
    private GeometryTransformer.Scope CurrentScope() {
        return this.scopes.Peek();
    }

    private sealed partial class Scope {
        /// <summary>
        /// Null only for the root scope.
        /// </summary>
        private readonly GeometryTransformer.Scope parent;
        /// <summary>
        /// The group copy made in VisitGroupBegin, or null when the children merge into the parent.
        /// </summary>
        private readonly GradientBrush group;
        /// <summary>
        /// Starts true and is cleared by AddElement or by a child group that produced elements.
        /// </summary>
        private bool isEmpty = true;
        private readonly List<DrawingElement> elements = new List<DrawingElement>();

        public Scope(GeometryTransformer.Scope parent, GradientBrush group) {
            this.parent = parent;
            this.group = group;
        }
    }

    private sealed partial class MatrixPair {
        /// <summary>
        /// Applied to geometry, brushes and strokes.
        /// </summary>
        private readonly TransformMatrix outer;
        /// <summary>
        /// Left on the element as its own transform.
        /// </summary>
        private readonly TransformMatrix inner;

        public MatrixPair(TransformMatrix outer, TransformMatrix inner) {
            this.outer = outer;
            this.inner = inner;
        }
    }
}
