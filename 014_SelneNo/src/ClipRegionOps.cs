/*
 * Merges a new shape, region or rectangle into the clip held by a GraphicsState according to a
 * CombineMode, and offsets an existing clip. A shape is stored as a clip path only for Replace, or
 * for Intersect when the state has neither a clip region nor a clip path. Every other combination
 * goes through System.Drawing Region operations and is written back with SetClip. CombineClip
 * converts shapes with GeometryConverter2.ToRegion and hands Xor, Complement and Exclude to
 * CombineRegion, so those modes behave the same for shapes and regions. Union with no existing
 * clip leaves the state unchanged in all three entry points.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal static class ClipRegionOps
{
    public static void CombineClip(GraphicsState state, CombineMode mode, CompositeShape shape)
    {
        Region clip;
        switch (mode)
        {
            case CombineMode.Replace:
                {
                    state.SetClipPath(shape);
                    return;
                }
            case CombineMode.Intersect:
                {
                    // With no clip region and no clip path, intersecting is the same as replacing,
                    // so the shape itself becomes the clip path without being converted to a
                    // region.
                    if (state.HasNoClip() && state.HasNoClipPath())
                    {
                        state.SetClipPath(shape);
                        return;
                    }

                    // The intersection happens only when both the current clip and the converted
                    // shape are non-null; the clip is written back either way, so a shape that
                    // converts to null leaves the clip as it was.
                    clip = state.GetClip();
                    var shapeRegion = GeometryConverter2.ToRegion(shape);
                    if (shapeRegion != null)
                    {
                        if (clip != null)
                        {
                            clip.Intersect(shapeRegion);
                        }
                    }

                    state.SetClip(clip);
                    return;
                }
            case CombineMode.Union:
                {
                    // Union acts only when some clip already exists; if the shape converts to
                    // null, the state is left untouched.
                    if (!state.HasNoClip() || !state.HasNoClipPath())
                    {
                        Region region = state.GetClip();
                        var shapeRegion = GeometryConverter2.ToRegion(shape);
                        if (shapeRegion != null)
                        {
                            region.Union(shapeRegion);
                            state.SetClip(region);
                        }
                    }

                    break;
                }
            // These three modes convert the shape and reuse CombineRegion, including its handling
            // of a null conversion result.
            case CombineMode.Xor:
                {
                    CombineRegion(state, mode, GeometryConverter2.ToRegion(shape));
                    return;
                }
            case CombineMode.Complement:
                {
                    CombineRegion(state, mode, GeometryConverter2.ToRegion(shape));
                    return;
                }
            case CombineMode.Exclude:
                {
                    CombineRegion(state, mode, GeometryConverter2.ToRegion(shape));
                    break;
                }
        }
    }

    /// <summary>
    /// Uses the same mode meanings as CombineClip but on a ready Region. A null region leaves the
    /// state unchanged in every mode except two: Replace, and Intersect with no existing clip, both
    /// of which store it directly.
    /// </summary>
    public static void CombineRegion(GraphicsState state, CombineMode mode, Region other)
    {
        switch (mode)
        {
            case CombineMode.Replace:
                {
                    state.SetClip(other);
                    return;
                }
            case CombineMode.Intersect:
                {
                    if (state.HasNoClip() && state.HasNoClipPath())
                    {
                        state.SetClip(other);
                        return;
                    }

                    if (other != null)
                    {
                        Region region = state.GetClip();
                        region.Intersect(other);
                        state.SetClip(region);
                        return;
                    }

                    break;
                }
            case CombineMode.Union:
                {
                    if (!state.HasNoClip() || !state.HasNoClipPath())
                    {
                        if (other != null)
                        {
                            Region region = state.GetClip();
                            region.Union(other);
                            state.SetClip(region);
                            return;
                        }
                    }

                    break;
                }
            case CombineMode.Xor:
                {
                    Region region;

                    // When no clip exists, Xor, Complement and Exclude start from new Region(),
                    // which System.Drawing makes infinite. Xor and Exclude then yield everything
                    // outside other, while Complement yields an empty clip because no part of
                    // other lies outside the infinite region.
                    if (state.HasNoClip() && state.HasNoClipPath())
                    {
                        region = new Region();
                    }
                    else
                    {
                        region = state.GetClip();
                    }

                    if (other != null)
                    {
                        region.Xor(other);
                        state.SetClip(region);
                        return;
                    }

                    break;
                }
            case CombineMode.Complement:
                {
                    Region region;

                    if (state.HasNoClip() && state.HasNoClipPath())
                    {
                        region = new Region();
                    }
                    else
                    {
                        region = state.GetClip();
                    }

                    if (other != null)
                    {
                        region.Complement(other);
                        state.SetClip(region);
                        return;
                    }

                    break;
                }
            case CombineMode.Exclude:
                {
                    Region region;

                    if (state.HasNoClip() && state.HasNoClipPath())
                    {
                        region = new Region();
                    }
                    else
                    {
                        region = state.GetClip();
                    }

                    if (other != null)
                    {
                        region.Exclude(other);
                        state.SetClip(region);
                    }

                    break;
                }
        }
    }

    /// <summary>
    /// A RectangleF is a value and never null, so every mode writes a clip, except Union when no
    /// clip exists.
    /// </summary>
    public static void CombineRectangle(GraphicsState state, CombineMode mode, RectangleF rect)
    {
        switch (mode)
        {
            case CombineMode.Replace:
                {
                    // Replace wraps the rectangle in a CompositeShape with one child and stores it
                    // as the clip path, not as a region.
                    var shape = new CompositeShape();
                    shape.AddChild(ClosedShape.FromRectangle(rect));
                    state.SetClipPath(shape);
                    return;
                }
            case CombineMode.Intersect:
                {
                    if (state.HasNoClip() && state.HasNoClipPath())
                    {
                        var shape = new CompositeShape();
                        shape.AddChild(ClosedShape.FromRectangle(rect));
                        state.SetClipPath(shape);
                        return;
                    }
                    Region region = state.GetClip();
                    region.Intersect(rect);
                    state.SetClip(region);
                    return;
                }
            case CombineMode.Union:
                {
                    if (!state.HasNoClip() || !state.HasNoClipPath())
                    {
                        Region region = state.GetClip();
                        region.Union(rect);
                        state.SetClip(region);
                        return;
                    }
                    break;
                }
            case CombineMode.Xor:
                {
                    Region region;

                    if (state.HasNoClip() && state.HasNoClipPath())
                    {
                        region = new Region();
                    }
                    else
                    {
                        region = state.GetClip();
                    }

                    region.Xor(rect);
                    state.SetClip(region);
                    return;
                }
            case CombineMode.Complement:
                {
                    Region region;

                    if (state.HasNoClip() && state.HasNoClipPath())
                    {
                        region = new Region();
                    }
                    else
                    {
                        region = state.GetClip();
                    }

                    region.Complement(rect);
                    state.SetClip(region);
                    return;
                }
            case CombineMode.Exclude:
                {
                    Region region;

                    if (state.HasNoClip() && state.HasNoClipPath())
                    {
                        region = new Region();
                    }
                    else
                    {
                        region = state.GetClip();
                    }

                    region.Exclude(rect);
                    state.SetClip(region);
                    break;
                }
        }
    }

    /// <summary>
    /// A clip path takes precedence: when one exists it is moved and the clip region is left alone.
    /// </summary>
    public static void TranslateClip(GraphicsState state, float dx, float dy)
    {
        if (!state.HasNoClipPath())
        {
            CompositeShape clipPath = state.GetClipPath();
            // The offset is applied to the path through Draw, using a fresh matrix that holds only
            // the (dx, dy) translation, and the path is then stored back.
            TransformMatrix matrix = new TransformMatrix();
            matrix.Translate(dx, dy);
            clipPath.Draw(matrix);
            state.SetClipPath(clipPath);

            return;
        }

        if (!state.HasNoClip())
        {
            // The region offset is scaled only by the diagonal of the world transform: dx = 10
            // with M11 = 2 moves the region 20 units. The M12 and M21 terms are not used.
            TransformMatrix transform = state.GetWorldTransform();

            float offsetX = dx * transform.M11;
            float offsetY = dy * transform.M22;
            Region region = state.GetClip();
            region.Translate(offsetX, offsetY);
            state.SetClip(region);
        }
    }
}
