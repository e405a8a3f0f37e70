internal sealed partial class DocumentTransformer : VisitorChain
{
    /// <summary>
    /// The bottom frame has no parent and collects the top-level output. Every group that is
    /// entered pushes a frame that gathers that group's converted children.
    /// </summary>
    private readonly System.Collections.Generic.Stack<DocumentTransformer.TransformFrame> frames = new System.Collections.Generic.Stack<DocumentTransformer.TransformFrame>();
    private readonly TransformTracker transformTracker = new TransformTracker();
    private DocumentTransformer()
    {
        // The root frame means CurrentFrame has a target even outside any group, and
        // TransformDocument reads its children at the end.
        frames.Push(new DocumentTransformer.TransformFrame(null, null));
        // The handlers below read their current and world transforms from this tracker.
        SetInner(transformTracker);
    }
    public static ShapeGroup TransformDocument(ShapeGroup document)
    {
        // A new transformer is made for each call, because the frame stack and the tracker hold
        // traversal state.
        DocumentTransformer transformer = new DocumentTransformer();
        document.Accept(transformer.GetVisitor());
        // The root frame's children become the top-level children of a new group built with a null
        // argument.
        ShapeGroup result = new ShapeGroup(null);
        result.AddChildren<Drawable>(transformer.CurrentFrame().GetChildren());
        return result;
    }
    public override void VisitEnter(ShapeGroup group)
    {
        if (group.GetClip() != null)
        {
            // A clip gets its own output group so that it still bounds only this group's children.
            // The clip is cloned and moved into world space, but the group's own transform is not
            // copied onto the new group.
            ShapeGroup clipped = new ShapeGroup(null);
            clipped.SetClip(group.GetClip().Clone());
            clipped.GetClip().Transform(transformTracker.GetWorldTransform(group.GetTransform()));
            frames.Push(new DocumentTransformer.TransformFrame(this.CurrentFrame(), clipped));
        }
        else
        {
            // Without a clip the frame has no group, and its children are later spliced straight
            // into the parent.
            frames.Push(new DocumentTransformer.TransformFrame(this.CurrentFrame(), null));
        }
    }
    public override void VisitLeave(ShapeGroup group)
    {
        DocumentTransformer.TransformFrame frame = frames.Pop();
        // A frame that received nothing is dropped, so a group that produced no content leaves
        // nothing in the output.
        if (frame.IsEmpty())
        {
            return;
        }
        if (frame.GetGroup() != null)
        {
            frame.GetGroup().AddChildren<Drawable>(frame.GetChildren());
            frame.GetParent().GetChildren().Add(frame.GetGroup());
            // Marking the parent as non-empty lets content bubble up through ancestor frames that
            // had no direct children.
            frame.GetParent().SetEmpty(false);
        }
        else
        {
            frame.GetParent().GetChildren().AddRange(frame.GetChildren());
            frame.GetParent().SetEmpty(false);
        }
    }
    private void AddToCurrent(Drawable item)
    {
        this.CurrentFrame().GetChildren().Add(item);
        this.CurrentFrame().SetEmpty(false);
    }
    public override void VisitEnter(DrawingShape shape)
    {
        // The world transform is split in two. The scaling part is baked into the figures, the
        // clip, the stroke and the fill, and the residual stays on the new shape as its transform.
        TransformMatrix worldTransform = transformTracker.GetWorldTransform(shape.GetTransform());
        DocumentTransformer.MatrixPair split = SplitForShape(shape, worldTransform);
        DrawingShape result = new DrawingShape();
        result.SetStroke(TransformStroke(shape.GetStroke(), split.GetScaling()));
        result.SetFill(TransformFill(shape.GetFill(), split.GetScaling()));
        // An identity residual is stored as null, so the shape carries no transform at all.
        result.SetTransform(IsIdentity(split.GetResidual()) ? null : split.GetResidual());
        if (shape.GetClip() != null)
        {
            result.SetClip(shape.GetClip().Clone());
            result.GetClip().Transform(split.GetScaling());
        }
        result.GetPath().SetFillMode(shape.GetPath().GetFillMode());
        // The output path keeps the source fill mode and receives a transformed clone of each
        // figure, in the original order.
        for (int i = 0; i < shape.GetPath().GetFigureCount(); i++)
        {
            PathFigure figure = shape.GetPath().GetFigures()[i].Clone();
            figure.Transform(split.GetScaling());
            result.GetPath().GetFigures().Add(figure);
        }
        this.AddToCurrent(result);
    }
    private static bool IsIdentity(TransformMatrix matrix)
    {
        // Compares all six entries with the identity matrix through MathUtil.AreEqual.
        return MathUtil.AreEqual(matrix.GetM11(), 1f) && MathUtil.AreEqual(matrix.GetM12(), 0f) && MathUtil.AreEqual(matrix.GetM21(), 0f) && MathUtil.AreEqual(matrix.GetM22(), 1f) && MathUtil.AreEqual(matrix.GetOffsetX(), 0f) && MathUtil.AreEqual(matrix.GetOffsetY(), 0f);
    }
    private static DocumentTransformer.MatrixPair SplitForShape(DrawingShape shape, TransformMatrix transform)
    {
        // With no fill, the whole transform goes into the geometry. With a fill, SplitUniform
        // keeps the signs in the scaling.
        if (shape.GetFill() == null)
        {
            return new DocumentTransformer.MatrixPair(transform, new TransformMatrix());
        }
        return SplitUniform(transform, false);
    }
    private static FillSource2 TransformFill(FillSource2 fill, TransformMatrix transform)
    {
        if (fill == null)
        {
            return null;
        }
        switch (fill.GetKind())
        {
        case ShapeKind2.Gradient:
            return TransformFill((GradientSource)fill, transform);
        case ShapeKind2.Texture:
            return TransformFill((TextureBrush2)fill, transform);
        case ShapeKind2.Image:
            return TransformFill((BitmapImage)fill, transform);
        case ShapeKind2.Pattern:
            return TransformFill((BrushTarget)fill, transform);
        default:
            // Fills of any other kind are returned as the same instance, not cloned.
            return fill;
        }
    }
    private static TextureBrush2 TransformFill(TextureBrush2 texture, TransformMatrix transform)
    {
        TextureBrush2 copy = (TextureBrush2)texture.Clone();
        // A null or identity transform leaves the clone's own transform as it was.
        if (TransformMatrix.IsNullOrIdentity(transform))
        {
            return copy;
        }
        copy.GetTransform().Multiply(transform, System.Drawing.Drawing2D.MatrixOrder.Append);
        return copy;
    }
    private static GradientSource TransformFill(GradientSource gradient, TransformMatrix transform)
    {
        GradientSource copy = (GradientSource)gradient.Clone();
        TransformMatrix combined = transform.Clone();
        if (gradient.GetTransform() != null)
        {
            // Prepend makes the gradient's own transform apply before the shape's. The scaling
            // part is then baked into the gradient bounds, and the residual becomes the gradient's
            // transform.
            combined.Multiply(gradient.GetTransform(), System.Drawing.Drawing2D.MatrixOrder.Prepend);
        }
        DocumentTransformer.MatrixPair split = Split(combined, true);
        copy.SetTransform(split.GetResidual());
        copy.SetGradientBounds(split.GetScaling().Transform(gradient.GetGradientBounds()));
        return copy;
    }
    private static BitmapImage TransformFill(BitmapImage image, TransformMatrix transform)
    {
        BitmapImage copy = (BitmapImage)image.Clone();
        TransformMatrix combined = transform.Clone();
        if (image.GetTransform() != null)
        {
            combined.Multiply(image.GetTransform(), System.Drawing.Drawing2D.MatrixOrder.Prepend);
        }
        // All of the combined transform goes into the image bounds, which are computed from the
        // original bounds, so the copy's own transform is reset to identity.
        copy.SetTransform(new TransformMatrix());
        copy.SetImageBounds(combined.Transform(image.GetOriginalBounds()));
        return copy;
    }
    private static BrushTarget TransformFill(BrushTarget brush, TransformMatrix transform)
    {
        BrushTarget copy = (BrushTarget)brush.Clone();
        if (copy.GetTransform() == null)
        {
            // A missing brush transform starts from identity so the shape transform can be
            // appended to it.
            copy.SetTransform(new TransformMatrix());
        }
        copy.GetTransform().Multiply(transform, System.Drawing.Drawing2D.MatrixOrder.Append);
        return copy;
    }
    private static NodeWriter2 TransformStroke(NodeWriter2 stroke, TransformMatrix transform)
    {
        if (stroke == null)
        {
            return null;
        }
        // Only the length of the mapped X axis scales the width, so a stretch in Y alone leaves the
        // width unchanged.
        float scale = (float)System.Math.Sqrt(transform.GetM11() * transform.GetM11() + transform.GetM12() * transform.GetM12());
        NodeWriter2 copy = stroke.Clone();
        copy.SetFill(TransformFill(stroke.GetFill(), transform));
        // For a scaling with M11 of 3 and M12 of 4 the factor is 5, so a width of 2 becomes 10.
        // The stroke's fill is transformed by the same matrix just above.
        copy.SetWidth(copy.GetWidth() * scale);
        return copy;
    }
    public override void VisitEnter(Border3 border)
    {
        // Uses the tracker's current transform rather than a world transform combined with the
        // border's own. The absolute-scale split leaves any mirroring in the residual.
        DocumentTransformer.MatrixPair split = Split(transformTracker.GetCurrentTransform(), true);
        Border3 copy = (Border3)border.Clone((System.Collections.Generic.Dictionary<object, object>)null);
        System.Drawing.RectangleF bounds = split.GetScaling().Transform(copy.GetBounds());
        copy.SetLocation(bounds.Location);
        copy.SetSize(bounds.Size);
        // The border copy only receives a new location and size, so a non-identity residual needs
        // a wrapping group to carry it.
        if (!split.GetResidual().IsIdentity())
        {
            ShapeGroup group = new ShapeGroup(null);
            group.SetTransform(split.GetResidual());
            group.AddChild(copy);
            this.AddToCurrent(group);
        }
        else
        {
            this.AddToCurrent(copy);
        }
    }
    public override void VisitEnter(ShapeNode2 glyphs)
    {
        if (glyphs.IsEmpty())
        {
            return;
        }
        // Empty glyph runs produce nothing. Ignoring signs gives the scaling positive factors,
        // unless the near-equal branch of SplitUniform applies.
        DocumentTransformer.MatrixPair split = SplitUniform(transformTracker.GetWorldTransform(glyphs.GetTransform()), true);
        ShapeNode2 copy = (ShapeNode2)glyphs.Clone();
        copy.SetTransform(split.GetResidual());
        if (copy.GetClip() != null)
        {
            if (glyphs.GetTransform() != null)
            {
                // The clip is first mapped back through the inverse of the glyphs' own transform,
                // then through the scaling.
                copy.GetClip().Transform(glyphs.GetTransform().GetInverse());
            }
            copy.GetClip().Transform(split.GetScaling());
        }
        // Origin, size, font and glyphs are all scaled by the scaling's M11. For example, an M11
        // of 1.5 turns a 10 by 4 size into 15 by 6.
        float scale = split.GetScaling().GetM11();
        copy.SetOrigin(split.GetScaling().Transform(glyphs.GetOrigin()));
        copy.SetSize(new System.Drawing.SizeF(glyphs.GetSize().Width * scale, glyphs.GetSize().Height * scale));
        ScalingVisitor.ScaleFontCached(copy, scale, null);
        ScalingVisitor.ScaleGlyphs(copy, scale);
        this.AddToCurrent(copy);
    }
    public override void VisitEnter(Background background)
    {
        Background copy = background.Clone();
        // No split is done here: the clone takes the tracker's current transform in place of its
        // own.
        copy.SetTransform(transformTracker.GetCurrentTransform());
        this.AddToCurrent(copy);
    }
    private static DocumentTransformer.MatrixPair Split(TransformMatrix matrix, bool useAbsoluteScale)
    {
        // An axis-aligned matrix is baked in whole, leaving an identity residual.
        if (matrix.IsAxisAligned())
        {
            return new DocumentTransformer.MatrixPair(matrix, new TransformMatrix());
        }
        // Decompose is read by position. Entries 0 and 1 are the axis scales, 2 is the shear
        // placed in a (1, c, 0, 1) matrix, 3 is the angle passed to Rotate, and 4 and 5 are the
        // translation.
        float[] components = matrix.Decompose();
        float scaleX = components[0];
        float scaleY = components[1];
        float factorX = useAbsoluteScale ? System.Math.Abs(scaleX) : scaleX;
        float factorY = useAbsoluteScale ? System.Math.Abs(scaleY) : scaleY;
        // With absolute scale, a scaleX of -2 gives a factor of 2 in the scaling and a sign of -1
        // in the residual. Without it, the scaling keeps -2 and the residual sign is 1.
        float signX = useAbsoluteScale ? System.Math.Sign(scaleX) : 1f;
        float signY = useAbsoluteScale ? System.Math.Sign(scaleY) : 1f;
        TransformMatrix scaling = new TransformMatrix();
        scaling.Translate(components[4], components[5], System.Drawing.Drawing2D.MatrixOrder.Append);
        // Both calls use Append, so the scaling translates first and then scales.
        scaling.Scale(factorX, factorY, System.Drawing.Drawing2D.MatrixOrder.Append);
        TransformMatrix residual = new TransformMatrix();
        // The residual applies the sign flip, then the shear, then the rotation, in that Append
        // order.
        residual.Scale(signX, signY, System.Drawing.Drawing2D.MatrixOrder.Append);
        residual.Multiply(new TransformMatrix(1f, components[2], 0f, 1f, 0f, 0f), System.Drawing.Drawing2D.MatrixOrder.Append);
        residual.Rotate(components[3], System.Drawing.Drawing2D.MatrixOrder.Append);
        return new DocumentTransformer.MatrixPair(scaling, residual);
    }
    private static DocumentTransformer.MatrixPair SplitUniform(TransformMatrix matrix, bool ignoreSign)
    {
        if (matrix.IsAxisAligned())
        {
            return new DocumentTransformer.MatrixPair(matrix, new TransformMatrix());
        }
        float[] components = matrix.Decompose();
        float scaleX = components[0];
        float scaleY = components[1];
        float signX = System.Math.Sign(scaleX);
        float signY = System.Math.Sign(scaleY);
        // Both axes are scaled by the smaller magnitude, and the residual carries the rest. With
        // ignoreSign, scales of 2 and 3 give factors of 2 and 2 and a residual scale of 1 and 1.5.
        // Without it, scales of -2 and 4 give factors of -2 and 2 and a residual scale of 1 and 2.
        float uniformScale = System.Math.Min(System.Math.Abs(scaleX), System.Math.Abs(scaleY));
        float factorX = ignoreSign ? uniformScale : uniformScale * signX;
        float factorY = ignoreSign ? uniformScale : uniformScale * signY;
        if (MathUtil.AreClose(System.Math.Abs(scaleX / factorX), System.Math.Abs(scaleY / factorY), 0.005f))
        {
            // When AreClose finds the two ratios equal within 0.005, the full magnitudes move into
            // the scaling. The residual's scale part then reduces to the signs when ignoreSign is
            // set, and to 1 otherwise.
            factorX = System.Math.Sign(factorX) * System.Math.Abs(scaleX);
            factorY = System.Math.Sign(factorY) * System.Math.Abs(scaleY);
        }
        TransformMatrix scaling = new TransformMatrix();
        scaling.Translate(components[4], components[5], System.Drawing.Drawing2D.MatrixOrder.Append);
        scaling.Scale(factorX, factorY, System.Drawing.Drawing2D.MatrixOrder.Append);
        TransformMatrix residual = new TransformMatrix();
        residual.Scale(scaleX / factorX, scaleY / factorY, System.Drawing.Drawing2D.MatrixOrder.Append);
        residual.Multiply(new TransformMatrix(1f, components[2], 0f, 1f, 0f, 0f), System.Drawing.Drawing2D.MatrixOrder.Append);
        residual.Rotate(components[3], System.Drawing.Drawing2D.MatrixOrder.Append);
        return new DocumentTransformer.MatrixPair(scaling, residual);
    }
    private DocumentTransformer.TransformFrame CurrentFrame()
    {
        // As long as every enter is matched by a leave, the root frame stays at the bottom of the
        // stack and is never popped.
        return frames.Peek();
    }
    private sealed partial class TransformFrame
    {
        /// <summary>
        /// Null only for the root frame that the constructor pushes.
        /// </summary>
        private readonly DocumentTransformer.TransformFrame parent;
        /// <summary>
        /// The output group that holds a clip, or null when the source group had no clip.
        /// </summary>
        private readonly ShapeGroup group;
        /// <summary>
        /// Starts true and is cleared by AddToCurrent or when a non-empty child frame is merged
        /// into this one.
        /// </summary>
        private bool isEmpty = true;
        private readonly System.Collections.Generic.List<Drawable> children = new System.Collections.Generic.List<Drawable>();
        public TransformFrame(DocumentTransformer.TransformFrame parent, ShapeGroup group)
        {
            this.parent = parent;
            this.group = group;
        }
    }
    private sealed partial class MatrixPair
    {
        /// <summary>
        /// The part baked into coordinates, bounds, clips and stroke widths.
        /// </summary>
        private readonly TransformMatrix scaling;
        /// <summary>
        /// The part left on the output as an explicit transform.
        /// </summary>
        private readonly TransformMatrix residual;
        public MatrixPair(TransformMatrix scaling, TransformMatrix residual)
        {
            this.scaling = scaling;
            this.residual = residual;
        }
    }
}
