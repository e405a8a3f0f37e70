/*
 * Builds the 4x4 matrices that map CAD drawing coordinates into the renderer's view, and checks
 * whether that view looks straight along a world axis. BuildViewTransform picks the active
 * viewport table entry and derives a rotation or a perspective from its view direction, twist and
 * render mode. It then multiplies in the page offset, the block and insert transforms and the
 * drawing origin. The result is cached in the renderer's bounds object under a string key built
 * from object handles and flags. ComputeBlockTransform repeats only the insert chain,
 * GetViewportTransform repeats only the viewport rotation with its own per-handle cache, and the
 * plan and axis checks evaluate BuildViewTransform with every optional part off.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.Primitives;

internal sealed class ViewTransformBuilder
{
    /// <summary>
    /// The three flags choose which optional parts enter the product. They are part of the cache
    /// key along with the handles, so different flag combinations never share a cached matrix. The
    /// base transform is applied after the cache step, so it never goes into a cached value.
    /// </summary>
    public static Matrix4 BuildViewTransform(CadRenderer renderer, bool includeBlockTransform, bool applyScale, bool applyOrigin)
    {
        Matrix4 result;
        Matrix4 blockTransform;
        List<string> cacheKey;
        CadViewport viewport = renderer.GetViewport();
        // In paper space a missing viewport is replaced by a new CadViewport, so the viewport
        // branches below are taken instead of the table-entry ones.
        if (viewport == null)
        {
            if (renderer.spaceMode == CadConsts.CadEntitySpaceMode.PaperSpace)
            {
                viewport = new CadViewport();
            }
        }

        CadInsertObject insert;
        CadVportTableObject vport = FindActiveViewport(renderer.GetEldeTix().ViewPorts);
        Point3D direction;
        var inserts = renderer.GetInsertStack();
        CadInsertObject[] insertArray = inserts;
        Cad3DPoint viewDirection;
        Point3D targetCopy, target, zero = new Point3D();
        int index;
        Matrix4 originTransform;
        double twistAngle;
        result = null;
        // One entry per input. A null object, an object with a null or empty handle, and the yes
        // or no of each flag each get a fixed resource string, while real handles are used as they
        // are.
        cacheKey = new List<string>();
        cacheKey.Add(vport == null ? ResourceStrings2.GetString(-923332216) : string.IsNullOrEmpty(vport.ObjectHandle) ? ResourceStrings2.GetString(-923320816) : vport.ObjectHandle);
        cacheKey.Add(viewport == null ? ResourceStrings2.GetString(-923332216) : string.IsNullOrEmpty(viewport.ObjectHandle) ? ResourceStrings2.GetString(-923320816) : viewport.ObjectHandle);
        cacheKey.Add(includeBlockTransform ? ResourceStrings2.GetString(-923332216) : ResourceStrings2.GetString(-923326934));
        cacheKey.Add(applyScale ? ResourceStrings2.GetString(-923332216) : ResourceStrings2.GetString(-923326934));
        // Mirrors the condition that enables originTransform below, so the entry records whether
        // the origin really applies, not just the flag.
        cacheKey.Add(applyOrigin && (renderer.GetPreserveOffset() || renderer.GetViewport() != null) ? ResourceStrings2.GetString(-923332216) : ResourceStrings2.GetString(-923326934));
        cacheKey.Add(renderer.GetViewport() == null ? ResourceStrings2.GetString(-923332216) : string.IsNullOrEmpty(renderer.GetViewport().ObjectHandle) ? ResourceStrings2.GetString(-923320816) : renderer.GetViewport().ObjectHandle);
        // The insert count, plus each insert handle added below, tells nested block chains apart.
        cacheKey.Add(insertArray.Length.ToString());
        cacheKey.Add(renderer.eldd ? ResourceStrings2.GetString(-923332216) : ResourceStrings2.GetString(-923326934));
        cacheKey.Add(renderer.GetTable() == null ? ResourceStrings2.GetString(-923332216) : string.IsNullOrEmpty(renderer.GetTable().ObjectHandle) ? ResourceStrings2.GetString(-923320816) : renderer.GetTable().ObjectHandle);
        cacheKey.Add(renderer.GetDimension() == null ? ResourceStrings2.GetString(-923332216) : string.IsNullOrEmpty(renderer.GetDimension().ObjectHandle) ? ResourceStrings2.GetString(-923320816) : renderer.GetDimension().ObjectHandle);
        foreach (CadInsertObject item in insertArray)
        {
            cacheKey.Add(item == null ? ResourceStrings2.GetString(-923332216) : string.IsNullOrEmpty(item.ObjectHandle) ? ResourceStrings2.GetString(-923320816) : item.ObjectHandle);
        }

        Cad3DPoint ucsXaxis, ucsYaxis;
        Point3D xAxis, yAxis;
        Cad3DPoint targetPoint;
        Point3D eye;
        Cad3DPoint insertionPoint;
        CadBlockEntity block;
        if (applyOrigin)
        {
            if (renderer.GetPreserveOffset() ||
                renderer.GetViewport() != null)
            {
                // The origin is hashed into the key only when it is used, so moving the origin
                // misses cached results that include it.
                cacheKey.Add(renderer.Origin3D.GetHashCode().ToString());
            }
        }

        if (renderer.GetBounds() != null)
        {
            // The cache is skipped when any entry is the marker for an empty handle, since two
            // such objects would produce the same key.
            if (!EnumerableIterators.ahtq<string>(cacheKey, ViewTransformBuilder.HandleFilters.CachedEmptyHandlePredicate ?? (ViewTransformBuilder.HandleFilters.CachedEmptyHandlePredicate = new Converter2<string, bool>(ViewTransformBuilder.HandleFilters.Instance.MatchesEmptyHandle))))
            {
                result = renderer.GetBounds().avat(cacheKey.ToArray());
            }
        }

        blockTransform = new Matrix4();
        originTransform = new Matrix4();
        if (result == null)
        {
            double scaleX, scaleY, scaleZ;
            if (vport == null)
            {
                // With no viewport table entry the fixed plan matrix is used; IsPlanView compares
                // against this same product.
                result = Matrix4.FlipYZ() * Matrix4.RotationX(90);
            }
            else
            {
                viewDirection = viewport == null ? vport.ViewDirection : viewport.ViewDirectionVector;
                direction = new Point3D(viewDirection.X, viewDirection.Y, viewDirection.Z);
                // A zero view direction cannot be normalized, so it falls back to +Z.
                if (direction == zero)
                {
                    direction.Z = 1;
                }

                direction = direction.Normalize();
                twistAngle = viewport == null ? vport.ViewTwistAngle : viewport.TwistAngle;
                // Only the table entry's twist is converted from radians when the header asks for
                // it; a viewport's twist is used as given.
                if (viewport == null && renderer.GetEldeTix().fnlq() == HeaderFlag.Radians)
                {
                    twistAngle = GeometryMath.RadiansToDegrees(twistAngle);
                }

                short key = viewport == null ? vport.ViewMode : viewport.RenderMode;
                result = Matrix4.RotationZ(-twistAngle) * Matrix4.LookAlong(direction);
                // For a table view outside model space with a twist over 90, the entry's UCS axes
                // are applied. They are not applied when either axis is zero or either equals its
                // default (1, 0, 0) or (0, 1, 0).
                if (renderer.spaceMode != CadEntitySpaceMode.ModelSpace && viewport == null && twistAngle > 90)
                {
                    ucsXaxis = vport.UcsXaxis;
                    ucsYaxis = vport.UcsYaxis;
                    xAxis = new Point3D(ucsXaxis.X, ucsXaxis.Y, ucsXaxis.Z);
                    yAxis = new Point3D(ucsYaxis.X, ucsYaxis.Y, ucsYaxis.Z);
                    if (xAxis != zero && yAxis != zero && xAxis != new Point3D(1, 0, 0, 1) && yAxis != new Point3D(0, 1, 0, 1))
                    {
                        result *= Matrix4.LookAt(xAxis, yAxis);
                    }
                }

                // Mode value 1 switches to a perspective projection. Row 2 is overwritten with the
                // normalized direction, and the target and the eye, taken from the raw view
                // direction, are both run through the current matrix. A 38.5 degree field of view
                // is used, with depth values from the transformed Z coordinates. The perspective
                // is bracketed by Scaling with the untransformed target and with its negation.
                if (key == 1)
                {
                    targetPoint = viewport == null ? vport.ViewTargetPoint : viewport.ViewTargetVector;
                    target = new Point3D(targetPoint.X, targetPoint.Y, targetPoint.Z);
                    direction = direction.Normalize();
                    result.GetElements()[2, 0] = direction.X;
                    result.GetElements()[2, 1] = direction.Y;
                    result.GetElements()[2, 2] = direction.Z;
                    targetCopy = target.Copy();
                    target.gjmr(result);
                    eye = new Point3D(viewDirection.X, viewDirection.Y, viewDirection.Z);
                    eye.gjmr(result);
                    double fieldOfView = GeometryMath.DegreesToRadians(38.5);
                    result = Matrix4.Scaling(targetCopy.X, targetCopy.Y, targetCopy.Z) * Matrix4.Perspective(fieldOfView, 1, target.Z - eye.Z, target.Z, eye.Z) * result * Matrix4.Scaling(-targetCopy.X, -targetCopy.Y, -targetCopy.Z);
                }
            }

            if (renderer.spaceMode == CadEntitySpaceMode.ModelSpace)
            {
                // An observer point in the rasterization options replaces the whole view computed
                // above.
                if (renderer.GetRasterizationOptions() != null &&
                    renderer.GetRasterizationOptions().ObserverPoint.gfxh() != null)
                {
                    result = Matrix4.FlipYZ() * Matrix4.RotationX(90) * renderer.GetRasterizationOptions().ObserverPoint.gfxh();
                }

                // The page offset counts only when either component exceeds about 1e-4. It seeds
                // blockTransform, so it is multiplied in even when includeBlockTransform is false.
                if (System.Math.Abs(renderer.GetPageOffset().eqit()) > 9.999999747378752E-05 ||
                    System.Math.Abs(renderer.GetPageOffset().eqiv()) > 9.999999747378752E-05)
                {
                    blockTransform = Matrix4.Scaling(renderer.GetPageOffset().eqit(), renderer.GetPageOffset().eqiv(), 0);
                }
            }

            originTransform = applyOrigin && (renderer.GetPreserveOffset() || renderer.GetViewport() != null) ? Matrix4.Scaling(renderer.Origin3D.X, renderer.Origin3D.Y, renderer.Origin3D.Z) : new Matrix4();
            if (includeBlockTransform)
            {
                scaleX = 1;
                scaleY = 1;
                scaleZ = 1;
                // The last insert's scales feed the table placement below, unless eldd is set.
                if (inserts.Length != 0 && !renderer.eldd)
                {
                    CadInsertObject lastInsert = inserts[inserts.Length - 1];
                    scaleX = lastInsert.ScaleX;
                    scaleY = lastInsert.ScaleY;
                    scaleZ = lastInsert.ScaleZ;
                }

                if (renderer.GetTable() != null)
                {
                    insertionPoint = renderer.GetTable().InsertionPoint;
                    blockTransform *= Matrix4.Scaling(insertionPoint.X * scaleX, insertionPoint.Y * scaleY, insertionPoint.Z * scaleZ);
                    blockTransform *= Matrix4.Translation(renderer.GetTable().ScaleX, renderer.GetTable().ScaleY, renderer.GetTable().ScaleZ);
                }

                if (renderer.GetDimension() != null)
                {
                    CadDimensionBase dimension = renderer.GetDimension();
                    blockTransform *= CreateExtrusionMatrix(dimension.ExtrusionDirection);
                }

                // Walks the insert stack from last to first. For each insert it multiplies in the
                // extrusion, the insertion point, the rotation, the negated scaled base point and,
                // with applyScale, the insert's scale.
                for (index = inserts.Length - 1; index >= 0; index--)
                {
                    insert = inserts[index];
                    block = renderer.GetEldeTix().fnlz()[insert.Name];
                    blockTransform *= CreateExtrusionMatrix(insert.ExtrusionDirection);
                    blockTransform *= Matrix4.Scaling(insert.InsertionPoint.X, insert.InsertionPoint.Y, insert.InsertionPoint.Z);
                    // The origin is placed right after the last insert's insertion point and then
                    // cleared, so the final product at the end does not apply it a second time.
                    if (index == (inserts.Length - 1))
                    {
                        blockTransform *= originTransform;
                        originTransform = new Matrix4();
                    }

                    blockTransform *= Matrix4.RotationZ(insert.RotationAngle);
                    blockTransform *= Matrix4.Scaling(-block.BasePoint.X * insert.ScaleX, -block.BasePoint.Y * insert.ScaleY, -block.BasePoint.Z * insert.ScaleZ);
                    if (applyScale)
                    {
                        blockTransform *= Matrix4.Translation(insert.ScaleX, insert.ScaleY, insert.ScaleZ);
                    }
                }
            }

            result = result * blockTransform * originTransform;
            if (renderer.GetBounds() != null)
            {
                // Stored under the same key and with the same empty-handle check as the lookup, so
                // only keys that could be read back are written.
                if (!EnumerableIterators.ahtq<string>(cacheKey, ViewTransformBuilder.HandleFilters.CachedEmptyHandleCheck ?? (ViewTransformBuilder.HandleFilters.CachedEmptyHandleCheck = new Converter2<string, bool>(ViewTransformBuilder.HandleFilters.Instance.IsEmptyHandle))))
                {
                    renderer.GetBounds().avar(cacheKey.ToArray(), result);
                }
            }
        }

        // Applied to cached and freshly built results alike, and only when block transforms are
        // requested.
        Matrix4 baseTransform = includeBlockTransform ? renderer.GetBaseTransform() : null;
        if (baseTransform == null)
        {
            baseTransform = new Matrix4();
        }

        result = baseTransform * result;
        return result;
    }

    /// <summary>
    /// Builds the same insert chain as BuildViewTransform's block part, but without view, page
    /// offset, origin, cache or base transform. Each insert's scale is always applied, and the
    /// table adds only its scaled insertion point, without the table-scale step.
    /// </summary>
    public static Matrix4 ComputeBlockTransform(CadRenderer renderer)
    {
        Matrix4 transform = new Matrix4();
        CadInsertObject insert;
        CadInsertObject[] inserts = renderer.GetInsertStack();
        int index;
        Cad3DPoint insertionPoint;
        CadBlockEntity block;
        double scaleX = 1;
        double scaleY = 1;
        double scaleZ = 1;
        if (inserts.Length != 0)
        {
            if (!renderer.eldd)
            {
                CadInsertObject lastInsert = inserts[inserts.Length - 1];
                scaleX = lastInsert.ScaleX;
                scaleY = lastInsert.ScaleY;
                scaleZ = lastInsert.ScaleZ;
            }
        }

        if (renderer.GetTable() != null)
        {
            insertionPoint = renderer.GetTable().InsertionPoint;
            transform *= Matrix4.Scaling(insertionPoint.X * scaleX, insertionPoint.Y * scaleY, insertionPoint.Z * scaleZ);
        }

        if (renderer.GetDimension() != null)
        {
            CadDimensionBase dimension = renderer.GetDimension();
            transform *= CreateExtrusionMatrix(dimension.ExtrusionDirection);
        }

        for (index = inserts.Length - 1; index >= 0; index--)
        {
            insert = inserts[index];
            block = renderer.GetEldeTix().fnlz()[insert.Name];
            transform *= CreateExtrusionMatrix(insert.ExtrusionDirection);
            transform *= Matrix4.Scaling(insert.InsertionPoint.X, insert.InsertionPoint.Y, insert.InsertionPoint.Z);
            transform *= Matrix4.RotationZ(insert.RotationAngle);
            transform *= Matrix4.Scaling(-block.BasePoint.X * insert.ScaleX, -block.BasePoint.Y * insert.ScaleY, -block.BasePoint.Z * insert.ScaleZ);
            transform *= Matrix4.Translation(insert.ScaleX, insert.ScaleY, insert.ScaleZ);
        }

        return transform;
    }

    /// <summary>
    /// Evaluates the bare view with no block, scale or origin. It cancels a model-space page offset
    /// by multiplying with its negation, then clears the translation column so that only
    /// orientation decides.
    /// </summary>
    public static bool IsPlanView(CadRenderer renderer, bool topOnly)
    {
        Matrix4 offset = new Matrix4();
        if (renderer.spaceMode == CadConsts.CadEntitySpaceMode.ModelSpace)
        {
            if (System.Math.Abs(renderer.GetPageOffset().eqit()) > 9.999999747378752E-05 ||
                System.Math.Abs(renderer.GetPageOffset().eqiv()) > 9.999999747378752E-05)
            {
                offset = Matrix4.Scaling(-renderer.GetPageOffset().eqit(), -renderer.GetPageOffset().eqiv(), 0);
            }
        }

        Matrix4 view = BuildViewTransform(renderer, false, false, false) * offset;
        view.GetElements()[0, 3] = 0;
        view.GetElements()[1, 3] = 0;
        view.GetElements()[2, 3] = 0;
        // topOnly asks only whether world Z points along the view; otherwise the view has to match
        // the default plan matrix in its first two rows.
        if (topOnly)
        {
            return IsViewAlongZ(view);
        }

        Matrix4 planView = Matrix4.FlipYZ() * Matrix4.RotationX(90);
        if (MatricesMatch(view, planView))
        {
            return true;
        }

        return false;
    }

    public static bool IsAxisAlignedView(CadRenderer renderer)
    {
        Matrix4 offset = new Matrix4();
        if (renderer.spaceMode == CadConsts.CadEntitySpaceMode.ModelSpace)
        {
            if (System.Math.Abs(renderer.GetPageOffset().eqit()) > 9.999999747378752E-05 ||
                System.Math.Abs(renderer.GetPageOffset().eqiv()) > 9.999999747378752E-05)
            {
                offset = Matrix4.Scaling(-renderer.GetPageOffset().eqit(), -renderer.GetPageOffset().eqiv(), 0);
            }
        }

        Matrix4 view = BuildViewTransform(renderer, false, false, false) * offset;
        view.GetElements()[0, 3] = 0;
        view.GetElements()[1, 3] = 0;
        view.GetElements()[2, 3] = 0;
        // True when the view looks along world Z, Y or X, tried in that order.
        if (!IsViewAlongZ(view))
        {
            if (!IsViewAlongY(view))
            {
                return IsViewAlongX(view);
            }
        }

        return true;
    }

    private static bool IsViewAlongZ(Matrix4 view)
    {
        Point3D axis = new Point3D(0, 0, 1);
        return ProjectsOntoViewAxis(view, axis);
    }

    private static bool IsViewAlongY(Matrix4 view)
    {
        Point3D axis = new Point3D(0, 1, 0);
        return ProjectsOntoViewAxis(view, axis);
    }

    private static bool IsViewAlongX(Matrix4 view)
    {
        Point3D axis = new Point3D(1, 0, 0);
        return ProjectsOntoViewAxis(view, axis);
    }

    /// <summary>
    /// True when the transformed axis has X and Y both within 1e-6 of zero, so only its Z component
    /// remains.
    /// </summary>
    private static bool ProjectsOntoViewAxis(Matrix4 view, Point3D axis)
    {
        axis.gjmr(view);
        double tolerance = 1E-06;
        if (System.Math.Abs(axis.X) < tolerance)
        {
            if (System.Math.Abs(axis.Y) < tolerance)
            {
                return true;
            }
        }

        return false;
    }

    private static bool MatricesMatch(Matrix4 first, Matrix4 second)
    {
        // Compares rows 0 and 1 only, across all four columns, with a tolerance of about 1e-5;
        // rows 2 and 3 are not checked.
        for (int row = 0; row < 2; row++)
        {
            for (int column = 0; column < 4; column++)
            {
                if (System.Math.Abs(first.GetElements()[row, column] - second.GetElements()[row, column]) > 9.999999747378752E-06)
                {
                    return false;
                }
            }
        }

        return true;
    }

    public static Matrix4 CreateExtrusionMatrix(Cad3DPoint extrusion)
    {
        // An extrusion of (0, 0, 1) or (0, 0, 0), within about 1e-4 per component, gives new
        // Matrix4(). Anything else builds a frame from the normal, for example (0, 0, -1), where Z
        // - 1 is -2.
        if (System.Math.Abs(extrusion.X) > 9.999999747378752E-05 || System.Math.Abs(extrusion.Y) > 9.999999747378752E-05 || (System.Math.Abs(extrusion.Z) > 9.999999747378752E-05 && System.Math.Abs(extrusion.Z - 1) > 9.999999747378752E-05))
        {
            return Matrix4.FrameFromNormal(new Point3D(extrusion.X, extrusion.Y, extrusion.Z));
        }

        return new Matrix4();
    }

    internal static CadVportTableObject FindActiveViewport(CadVportList viewports)
    {
        // Prefers the entry whose name matches a fixed resource string, falls back to the first
        // entry, and returns null for an empty list.
        foreach (CadVportTableObject viewport in viewports)
        {
            if (viewport.Name == ResourceStrings2.GetString(-923310845))
            {
                return viewport;
            }
        }

        if (viewports.Count != 0)
        {
            return (CadVportTableObject)viewports[0];
        }

        return null;
    }

    internal static Matrix4 GetViewportTransform(CadRenderer renderer)
    {
        // Unlike BuildViewTransform, the view direction here is always +Z; only the twist and the
        // UCS axes vary.
        CadVportTableObject vport = FindActiveViewport(renderer.GetEldeTix().ViewPorts);
        Matrix4 transform = new Matrix4();
        double twistAngle;
        Point3D zero, xAxis, yAxis;
        if (vport != null)
        {
            transform = null;
            // Cached per table-entry handle in the renderer's bounds object. The origin is
            // multiplied in after the cache step, so origin changes never leave a stale cached
            // matrix.
            if (renderer.GetBounds() != null)
            {
                transform = renderer.GetBounds().avbd(vport.ObjectHandle);
                if (transform != null)
                {
                    transform *= 1;
                }
            }

            if (transform == null)
            {
                zero = new Point3D();
                twistAngle = 0;
                // The twist is taken only when the renderer has a viewport. Otherwise it stays 0,
                // and the UCS step below is skipped.
                if (renderer.GetViewport() != null)
                {
                    twistAngle = vport.ViewTwistAngle;
                    if (renderer.GetEldeTix().fnlq() == HeaderFlag.Radians)
                    {
                        twistAngle = GeometryMath.RadiansToDegrees(twistAngle);
                    }
                }

                transform = Matrix4.RotationZ(-twistAngle) * Matrix4.LookAlong(new Point3D(0, 0, 1, 1));
                if (twistAngle > 90)
                {
                    xAxis = new Point3D(vport.UcsXaxis.X, vport.UcsXaxis.Y, vport.UcsXaxis.Z);
                    yAxis = new Point3D(vport.UcsYaxis.X, vport.UcsYaxis.Y, vport.UcsYaxis.Z);
                    if (xAxis != zero && yAxis != zero && xAxis != new Point3D(1, 0, 0, 1) && yAxis != new Point3D(0, 1, 0, 1))
                    {
                        transform *= Matrix4.LookAt(xAxis, yAxis);
                    }
                }

                if (renderer.GetBounds() != null)
                {
                    renderer.GetBounds().avbc(vport.ObjectHandle, transform * 1);
                }
            }
        }

        // With no table entry, this multiplies the starting new Matrix4().
        Matrix4 originTransform = renderer.GetPreserveOffset() ||
                 renderer.GetViewport() != null ? Matrix4.Scaling(renderer.Origin3D.X, renderer.Origin3D.Y, renderer.Origin3D.Z) : new Matrix4();
        return transform * originTransform;
    }

    [Serializable]
    private sealed class HandleFilters
    {
        public static Converter2<string, bool> CachedEmptyHandlePredicate;

        public static Converter2<string, bool> CachedEmptyHandleCheck;

        public static readonly ViewTransformBuilder.HandleFilters Instance = new ViewTransformBuilder.HandleFilters();

        /// <summary>
        /// True for the key entry written for an object whose handle is null or empty.
        /// </summary>
        internal bool MatchesEmptyHandle(string handle)
        {
            return handle == ResourceStrings2.GetString(-923320816);
        }

        /// <summary>
        /// Same test as MatchesEmptyHandle; used when storing rather than when looking up.
        /// </summary>
        internal bool IsEmptyHandle(string handle)
        {
            return handle == ResourceStrings2.GetString(-923320816);
        }
    }
}
