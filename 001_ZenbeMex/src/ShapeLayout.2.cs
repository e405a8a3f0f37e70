/*
 * Walks a tree of ShapeOptions and turns it into nested render groups on a RenderContext2.
 * ApplyElement dispatches on the shape-type string. Group-like types go to LayoutNode, which opens
 * a group, sets its path, then its transform or offset, optionally opens an inner group for an
 * image transform, recurses through ApplyChildren, and closes everything in reverse order.
 * References look up another shape, scale it to a requested size and lay out a copy inside their
 * own group. Every helper writes to context.CurrentGroup(), so each must run while the intended
 * group is open, and each BeginGroup and PushShape is paired with an EndGroup and PopShape.
 */
using System;
using System.Drawing.Drawing2D;

/// <summary>
/// Lays out shapes and their children into render groups.
/// </summary>
internal static class ShapeLayout
{
    internal static GradientBrush LayoutNode(RenderContext2 context, ShapeOptions shape)
    {
        // A shape with no children yields no group and null; callers such as ApplyTextGroup have
        // to handle that.
        if (shape.GetChildren().Count == 0) return null;

        // Skipped as well when IsBlankShape reports that its path reference leaves nothing to
        // draw.
        if (IsBlankShape(context, shape))
            return null;

        // This outer group is the value returned; everything below fills it in.
        GradientBrush group = context.BeginGroup(true);

        // ApplyPaths and CorrectBounds act on CurrentGroup, which is the group just begun, so they
        // must come after BeginGroup.
        ApplyPaths(shape, context);
        CorrectBounds(context, shape);

        // Pushed before the transforms so that CurrentShape reports this shape; PopShape below
        // must mirror it.
        context.PushShape(shape);

        // Group shapes are positioned by a translation from their offset attributes, other shapes
        // by their transform attribute.
        if (shape.IsGroup())
        {
            ApplyOffset(shape, context);
        }
        else
        {
            ApplyTransform(shape, context);
        }

        // The image transform goes into a nested group so it affects only the children, not the
        // outer group's transform. The same condition is tested again below to close that group,
        // so the two tests must stay identical or the begin/end pairs fall out of balance.
        if (shape.IsGroup() && !shape.IsTopLevel() && shape.HasChildTransform())
        {
            context.BeginGroup(true);
            ApplyImageTransform(shape, context);
        }

        if (shape.IsRenderable())
        {
            ApplyChildren(context, shape);
        }

        if (shape.IsGroup() && !shape.IsTopLevel() && shape.HasChildTransform())
        {
            context.EndGroup();
        }

        context.PopShape(shape);
        context.EndGroup();

        return group;
    }

    /// <summary>
    /// Returns null for any type other than the three recognized ones.
    /// </summary>
    internal static Brush CreateShape(RenderContext2 context, ShapeOptions shape, System.Drawing.RectangleF bounds)
    {
        Brush result = null;
        string type = shape.GetShapeType();

        if (type == StringTable.Get(1247210993))
            result = ArcBrushFactory.Create(context, shape);
        else if (type == StringTable.Get(1247210820) || type == StringTable.Get(1247210688))
            result = PolygonBrushFactory.Create(context, shape, bounds);

        return result;
    }

    /// <summary>
    /// Lays out a single element according to its shape type.
    /// </summary>
    internal static void ApplyElement(RenderContext2 context, ShapeOptions shape)
    {
        // Non-renderable shapes produce nothing, including their children.
        if (!shape.IsRenderable())
            return;

        string type = shape.GetShapeType();

        if (type == "g" || type == StringTable.Get(1247036580))
        {
            LayoutNode(context, shape);
            return;
        }

        if (type == "a")
        {
            ApplyTextGroup(context, shape);
            return;
        }

        // These types are handed whole to ShapeConverter as standalone shapes.
        if (IsOneOf(type, 1247257198, 1247105220, 1247208258, 1247263810, 1247139200, 1247346136, 1247748227))
        {
            ShapeConverter.AppendShape(context, shape);
            return;
        }

        if (type == StringTable.Get(1247207609))
        {
            context.AddTextShape(shape);
            return;
        }

        if (type == StringTable.Get(1247210890))
        {
            ApplyReference(context, shape);
            return;
        }

        if (type == StringTable.Get(1247211506))
        {
            EllipseLayout.Apply(context, shape);
            return;
        }

        // Only the first child carrying none of the three attributes is laid out and the rest are
        // ignored; if every child has one of them, nothing is drawn.
        if (type == StringTable.Get(1247392120))
        {
            foreach (ShapeOptions child in shape.GetChildren())
            {
                if (!child.HasAttribute(StringTable.Get(1247679616)) &&
                    !child.HasAttribute(StringTable.Get(1247679664)) &&
                    !child.HasAttribute(StringTable.Get(1247677265)))
                {
                    ApplyElement(context, child);
                    return;
                }
            }

            return;
        }

        // Known types that produce no output here, some of which are drawn through CreateShape or
        // ApplyReference instead; they are dropped without a warning.
        if (IsOneOf(type, 1246957007, 1247606281, 1247207499, 1247655592, 1247210993, 1247208205, 1247210820, 1247210688))
            return;

        // Any other type only raises a warning and is otherwise skipped.
        context.Warn(ZenbeMex.WarningType.UnexpectedContent, string.Format(StringTable.Get(1247392199), shape.GetShapeType()));
    }

    /// <summary>
    /// Compares against each looked-up string in turn and returns false when the list is empty.
    /// </summary>
    private static bool IsOneOf(string value, params int[] ids)
    {
        foreach (int id in ids)
        {
            if (value == StringTable.Get(id))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Returns false unless the attribute holds a non-empty id of a known shape. It then returns
    /// true when that shape has no rendered path, and otherwise only when the text-path attribute
    /// has content.
    /// </summary>
    private static bool IsBlankShape(RenderContext2 context, ShapeOptions shape)
    {
        if (!shape.HasAttribute(StringTable.Get(1247655592)))
            return false;

        string id = shape.GetAttribute(StringTable.Get(1247655592)).GetText();
        if (!TextUtilities.HasContent(id))
        {
            return false;
        }

        if (context.FindShape(id) == null)
        {
            return false;
        }

        if (context.FindRenderedPath(id) == null)
        {
            return true;
        }

        return TextUtilities.HasContent(shape.GetAttributes().GetValue(StringTable.Get(1247208319)));
    }

    private static void ApplyImageTransform(ShapeOptions shape, RenderContext2 context)
    {
        if (shape.GetImage() == null)
        {
            return;
        }

        ImageInfo image = shape.GetImage();

        // An existing matrix is changed in place; a new one is assigned only at the end, and only
        // if it is no longer the identity.
        TransformMatrix transform = context.CurrentGroup().GetTransform() != null ? context.CurrentGroup().GetTransform() : new TransformMatrix();

        double width = shape.GetWidth();
        double height = shape.GetHeight();

        // A shape with no size of its own that follows its parent borrows the size of the current
        // shape.
        if (!shape.HasExplicitSize() && shape.UsesParentBounds() && MathUtil.IsNearlyZero(width) && MathUtil.IsNearlyZero(height))
        {
            width = context.CurrentShape().GetWidth();
            height = context.CurrentShape().GetHeight();
        }

        // This writes back to the shape, so later size reads see the image's dimensions.
        if (MathUtil.IsNearlyZero(width) && MathUtil.IsNearlyZero(height))
        {
            // Without any size the actual image size is used.
            shape.SetWidth(image.GetWidth());
            shape.SetHeight(image.GetHeight());
        }
        else if (!MathUtil.IsZero(image.GetWidth()) && !MathUtil.IsZero(image.GetHeight()))
        {
            // Scaling and clipping are applied only when the target size differs from the image
            // size.
            if (!MathUtil.AreEqual(image.GetWidth(), width) || !MathUtil.AreEqual(image.GetHeight(), height))
            {
                ApplyImageFill(shape, width, height, context, transform);
            }
        }

        // Prepend makes the offset shift act first on the image points, before any scale added by
        // ApplyImageFill.
        transform.Translate(-image.GetOffsetX(), -image.GetOffsetY(), MatrixOrder.Prepend);

        // Only assign the matrix to the shape if something was done to it.
        if (!transform.IsIdentity())
            context.CurrentGroup().SetTransform(transform);
    }

    private static void ApplyImageFill(ShapeOptions shape, double width, double height, RenderContext2 context, TransformMatrix transform)
    {
        // The default alignment also appears in both centre lists below, so with no usable
        // property the image is centred on both axes.
        string alignment = StringTable.Get(1247392107);
        bool cover = false;
        string fillValue = shape.GetProperty(StringTable.Get(1247679877));

        if (fillValue != null)
        {
            string[] parts = AlignmentMapper.Split(fillValue);

            // Only one or two parts are accepted; any other count keeps the defaults.
            if (parts.Length != 0 && parts.Length < 3)
            {
                // An unrecognized first part leaves the default alignment.
                if (IsOneOf(parts[0], 1247392100, 1247392085, 1247392070, 1247392055, 1247392107, 1247392032,
                        1247392017, 1247392002, 1247391987, 1247103498))
                {
                    alignment = parts[0];
                }

                if (parts.Length > 1)
                {
                    // The second part switches between fitting inside the box and covering it.
                    cover = parts[1] == StringTable.Get(1247391980);
                }
            }
        }

        ImageInfo image = shape.GetImage();

        // Box 200 by 100 with a 100 by 100 image: fitting inside gives min(2, 1) = 1, covering
        // gives max(2, 1) = 2.
        double uniformScale = cover
            ? Math.Max(width / image.GetWidth(), height / image.GetHeight())
            : Math.Min(width / image.GetWidth(), height / image.GetHeight());

        // This alignment scales each axis on its own, giving 2 and 1 in the same example, and
        // ignores the uniform scale.
        bool stretch = alignment == StringTable.Get(1247103498);
        double scaleX = stretch ? width / image.GetWidth() : uniformScale;
        double scaleY = stretch ? height / image.GetHeight() : uniformScale;

        transform.Scale((float)scaleX, (float)scaleY, MatrixOrder.Prepend);

        // Positions the picture according to the alignment.
        double offsetX = 0d;
        double offsetY = 0d;

        // With centred alignment, scale 1, box 200 by 100 and image 100 by 100: offsetX = 100 - 50
        // = 50 and offsetY = 50 - 50 = 0.
        if (IsOneOf(alignment, 1247392055, 1247392107, 1247392032))
            offsetX = width / 2d - image.GetWidth() * scaleX / 2d;
        else if (IsOneOf(alignment, 1247392017, 1247392002, 1247391987))
            offsetX = width - image.GetWidth() * scaleX;

        if (IsOneOf(alignment, 1247392085, 1247392107, 1247392002))
            offsetY = height / 2d - image.GetHeight() * scaleY / 2d;
        else if (IsOneOf(alignment, 1247392070, 1247392032, 1247391987))
            offsetY = height - image.GetHeight() * scaleY;

        // Append places the shift after the scale, so it is measured in box units rather than
        // image units.
        transform.Translate((float)offsetX, (float)offsetY, MatrixOrder.Append);

        // Clips the picture to the origin and extents of the shape.
        float clipWidth = (float)(width / scaleX);
        float clipHeight = (float)(height / scaleY);
        float clipX = (float)(offsetX / scaleX) - image.GetOffsetX();
        float clipY = (float)(offsetY / scaleY) - image.GetOffsetY();

        // The clip rectangle replaces any path already set on the current group.
        context.CurrentGroup().SetPath(PathGroup.FromRectangle(new System.Drawing.RectangleF(-clipX, -clipY, clipWidth, clipHeight)));
    }

    private static void ApplyPaths(ShapeOptions shape, RenderContext2 context)
    {
        // The text path is set first; a rendered path found for the id attribute below replaces
        // it.
        string textId = shape.GetAttributes().GetValue(StringTable.Get(1247208319));

        if (TextUtilities.HasContent(textId))
            context.CurrentGroup().SetPath(context.ResolveTextPath(textId));

        if (shape.HasAttribute(StringTable.Get(1247655592)))
        {
            string id = shape.GetAttribute(StringTable.Get(1247655592)).GetText();

            if (TextUtilities.HasContent(id))
            {
                PathGroup path = context.FindRenderedPath(id);

                if (path != null)
                    context.CurrentGroup().SetPath(path);
            }
        }
    }

    private static void ApplyTextGroup(RenderContext2 context, ShapeOptions shape)
    {
        string reference = shape.GetProperty(StringTable.Get(1247103682));
        string label = shape.GetProperty(StringTable.Get(1247108533));

        // The group is built before the reference and label are checked, so it is kept even when
        // neither is present.
        GradientBrush group = LayoutNode(context, shape);

        if (group == null)
            return;

        if (reference == null && label == null)
            return;

        BoundsCalculator calculator = new BoundsCalculator();
        // Bounds are measured on the finished group, so they include every child laid out into it.
        System.Drawing.RectangleF bounds = calculator.Calculate(group);

        group.AttachElement(new ITextNode(bounds, reference, label, null));
    }

    private static void ApplyChildren(RenderContext2 context, ShapeOptions shape)
    {
        // Iterates GetElements, while LayoutNode tests GetChildren for emptiness.
        foreach (ShapeOptions child in shape.GetElements())
        {
            ApplyElement(context, child);
        }
    }

    private static void ApplyReference(RenderContext2 context, ShapeOptions shape)
    {
        // The reference's own group holds its transform, offset and scaling, so they apply only to
        // the referenced content.
        context.BeginGroup(true);

        // ApplyTransform replaces the group transform outright, so it must run before ApplyOffset,
        // which prepends to that matrix.
        ApplyTransform(shape, context);
        ApplyOffset(shape, context);

        // Resolving the target also adds the image and size transforms to the current group, so it
        // has to come after the transform and offset.
        ShapeOptions target = ResolveReferencedShape(shape, context);

        if (target != null)
        {
            // Pushing the target makes CurrentShape report it while its content is laid out.
            context.PushShape(target);

            // ApplyElement drops this type silently, so a reference is how it gets laid out here.
            if (target.GetShapeType() == StringTable.Get(1246957007))
                LayoutNode(context, target);
            else
                ApplyElement(context, target);

            context.PopShape(target);
        }

        context.EndGroup();
    }

    private static void ApplyOffset(ShapeOptions shape, RenderContext2 context)
    {
        // Missing attributes default to 0, and a matrix is created only when either value is
        // non-zero.
        float left = AttributeReader.ReadLength(context, shape, StringTable.Get(1247031777), 0f);
        float top = AttributeReader.ReadLength(context, shape, StringTable.Get(1247022065), 0f);

        if (!MathUtil.IsZero(left) || !MathUtil.IsZero(top))
        {
            EnsureTransform(context);
            context.CurrentGroup().GetTransform().Translate(left, top, MatrixOrder.Prepend);
        }
    }

    private static void ApplyTransform(ShapeOptions shape, RenderContext2 context)
    {
        // A non-identity transform replaces the current group's transform rather than combining
        // with it.
        TransformMatrix transform = AttributeReader.ReadTransform(context, shape, null);

        if (transform != null && !transform.IsIdentity())
        {
            context.CurrentGroup().SetTransform(transform);
        }
    }

    private static ShapeOptions ResolveReferencedShape(ShapeOptions shape, RenderContext2 context)
    {
        string reference = shape.GetProperty(StringTable.Get(1247103682));

        if (!TextUtilities.HasContent(reference))
            return null;

        ShapeOptions source = context.FindShape(reference);

        if (source == null)
            return null;

        // Runs on the source, not the copy, and may set the source's own width and height as a
        // side effect.
        ApplyImageTransform(source, context);

        if (source.IsScalable())
        {
            ScaleToReference(shape, source, context);
        }

        // The copy is registered under the referencing shape's attributes, so later lookups find
        // the resolved copy.
        ShapeOptions copy = source.CloneWith(shape);
        context.RegisterReference(shape.GetAttributes(), copy);
        return copy;
    }

    private static void ScaleToReference(ShapeOptions shape, ShapeOptions source, RenderContext2 context)
    {
        float width = AttributeReader.ReadLength(context, shape, StringTable.Get(1247139313), 0f);
        float height = AttributeReader.ReadLength(context, shape, StringTable.Get(1247139337), 0f);

        // Both sizes missing: the scale is derived from the context instead.
        if (MathUtil.IsZero(width) && MathUtil.IsZero(height))
        {
            ScaleWithoutSize(source, context, width, height);
            return;
        }

        if (MathUtil.IsZero(width))
        {
            FitWidth(source, context, height);
            return;
        }

        if (MathUtil.IsZero(height))
        {
            FitHeight(source, context, width);
            return;
        }

        ScaleToSize(source, context, height, width);
    }

    private static void ScaleToSize(ShapeOptions shape, RenderContext2 context, float horizontal, float vertical)
    {
        if (!MathUtil.IsNearlyZero(shape.GetHeight()) && !MathUtil.IsNearlyZero(shape.GetWidth()))
        {
            EnsureTransform(context);
            context.CurrentGroup().GetTransform().Scale((float)(horizontal / shape.GetWidth()), (float)(vertical / shape.GetHeight()), MatrixOrder.Prepend);
        }
    }

    private static void FitHeight(ShapeOptions shape, RenderContext2 context, float size)
    {
        // Centres content of the given size vertically: a current height of 100 and a size of 40
        // give a shift of 30, then a uniform scale of 40 over the shape's height.
        float offset = (float)context.CurrentShape().GetHeight() / 2f - size / 2f;

        EnsureTransform(context);
        context.CurrentGroup().GetTransform().Translate(0f, offset, MatrixOrder.Prepend);

        if (!MathUtil.IsNearlyZero(shape.GetHeight()))
        {
            context.CurrentGroup().GetTransform().ScaleUniform((float)(size / shape.GetHeight()), MatrixOrder.Prepend);
        }
    }

    private static void FitWidth(ShapeOptions shape, RenderContext2 context, float size)
    {
        // The horizontal counterpart of FitHeight, centring along X and scaling uniformly by the
        // shape's width.
        float offset = (float)context.CurrentShape().GetWidth() / 2f - size / 2f;

        EnsureTransform(context);
        context.CurrentGroup().GetTransform().Translate(offset, 0f, MatrixOrder.Prepend);

        if (!MathUtil.IsNearlyZero(shape.GetWidth()))
        {
            context.CurrentGroup().GetTransform().ScaleUniform((float)(size / shape.GetWidth()), MatrixOrder.Prepend);
        }
    }

    private static void ScaleWithoutSize(ShapeOptions shape, RenderContext2 context, float first, float second)
    {
        // The caller passes two zeros, so unless this branch fills them in from the current shape,
        // the check below returns without scaling.
        if (shape.UsesParentBounds() || shape.GetShapeType() == StringTable.Get(1246957007))
        {
            first = (float)context.CurrentShape().GetHeight();
            second = (float)context.CurrentShape().GetWidth();
        }

        if (MathUtil.IsZero(first) && MathUtil.IsZero(second))
            return;

        // Width takes precedence: a current width of 300 and a shape width of 100 give a uniform
        // scale of 3; height is used only when the width is near zero.
        if (!MathUtil.IsNearlyZero(shape.GetWidth()))
        {
            EnsureTransform(context);
            context.CurrentGroup().GetTransform().ScaleUniform((float)(second / shape.GetWidth()), MatrixOrder.Prepend);
            return;
        }

        if (!MathUtil.IsNearlyZero(shape.GetHeight()))
        {
            EnsureTransform(context);
            context.CurrentGroup().GetTransform().ScaleUniform((float)(first / shape.GetHeight()), MatrixOrder.Prepend);
        }
    }

    private static void EnsureTransform(RenderContext2 context)
    {
        // Callers translate or scale the group matrix in place, so a null transform is replaced by
        // a fresh matrix first.
        if (context.CurrentGroup().GetTransform() == null)
            context.CurrentGroup().SetTransform(new TransformMatrix());
    }

    /// <summary>
    /// Corrects shape bounds.
    /// </summary>
    private static void CorrectBounds(RenderContext2 context, ShapeOptions shape)
    {
        // Only shapes that follow their parent's bounds are adjusted.
        if (!shape.UsesParentBounds()) return;

        AttributeReader.ApplyBounds(context, shape);
    }
}
