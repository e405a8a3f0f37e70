/*
 * Builds bevel geometry for an array of glyphs. BuildWrapPaths keeps every glyph after index 0 as
 * it is. It replaces the first glyph, unless that glyph has no owner but has a material, with an
 * outline glyph made of inset contours. For each inset contour it adds facet glyphs that join the
 * outer contour to the inner one. Flat bevels add one quad per edge, stepped bevels add two, and
 * soft and round bevels add one quad per edge for each band of a curved profile. CountWrapPoints
 * tallies the same number of entries per bevel type. All faces go into the shared mPaths buffer,
 * which is trimmed to mPathCount at the end.
 */
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class WrapPolygonBuilder
{
    private readonly float mBevelWidth;
    private readonly float mBevelHeight;
    private readonly OutlineLevel2 mBevelType;
    private readonly IWarningCallback mWarningCallback;
    /// <summary>
    /// mPathCount and mPaths are reset at the start of each BuildWrapPaths call, and the face
    /// helpers append to them. The helpers are therefore only meaningful during a build.
    /// </summary>
    private int mPathCount;
    private Glyph2[] mPaths;
    private readonly ShapeType mShapeType;
    private readonly IPointTransform mPointTransform;

    internal WrapPolygonBuilder(EffectOptions options, IWarningCallback warningCallback, IPointTransform pointTransform)
    {
        mBevelHeight = options.GetBevelHeight();
        mBevelWidth = options.GetBevelWidth();
        mBevelType = options.GetBevelType();
        mShapeType = options.GetShapeType();
        mWarningCallback = warningCallback;
        mPointTransform = pointTransform;
    }

    internal Glyph2[] BuildWrapPaths(Glyph2[] glyphs, int capacity)
    {
        mPathCount = 0;
        // The capacity must cover every glyph plus every face added, or the appends go past the
        // end of the array.
        mPaths = new Glyph2[capacity];
        for (int i = 0; i < glyphs.Length; i++)
        {
            Glyph2 glyph = glyphs[i];
            // Because || binds looser than &&, only glyph 0 can be beveled, and only when it has
            // an owner or has no material.
            if (i > 0 || glyph.GetOwner() == null && glyph.GetMaterial() != null)
            {
                mPaths[mPathCount++] = glyph;
            }
            else
            {
                int index = mPathCount++;
                mPaths[index] = BuildBevel(glyph);
            }
        }

        // When an inset fails, no faces are added for that contour, so fewer entries than the
        // capacity are used. Here the result is copied into an exact-length array.
        if (mPathCount < mPaths.Length)
        {
            Glyph2[] result = new Glyph2[mPathCount];
            for (int i = 0; i < mPathCount; i++)
                result[i] = mPaths[i];
            return result;
        }
        return mPaths;
    }

    internal int CountWrapPoints(Glyph2[] glyphs)
    {
        int count = glyphs.Length;
        // Number of curved bands per edge. Soft uses a step of 0.09, giving (int)(11.11 + 1) = 12.
        // Round uses 0.03, giving (int)(33.33 + 1) = 34.
        int bandCount = (int)(1f / GetStep() + 1f);
        for (int i = 0; i < glyphs.Length; i++)
        {
            Glyph2 glyph = glyphs[i];
            if (i > 0)
                continue;
            if (glyph.GetOwner() == null && glyph.GetMaterial() != null)
                continue;

            // The per-contour tallies match BuildBevel: 2 quads per point for stepped, 1 for flat
            // and bandCount for soft or round. Other bevel types add nothing.
            foreach (Contour contour in glyph.GetContours())
            {
                switch (mBevelType)
                {
                    case OutlineLevel2.Stepped:
                        count += contour.GetCount() * 2;
                        break;
                    case OutlineLevel2.Flat:
                        count += contour.GetCount();
                        break;
                    case OutlineLevel2.Soft:
                    case OutlineLevel2.Round:
                        count += contour.GetCount() * bandCount;
                        break;
                }
            }
        }
        return count;
    }

    private Glyph2 BuildBevel(Glyph2 glyph)
    {
        // The contour count is passed on to the point transform, which receives it for every
        // inset.
        bool hasSeveralContours = glyph.GetCount() > 1;
        // The outline glyph keeps the source's normal, color and owner, but has no material. It
        // ends up holding the inset contours, or the original contour where an inset failed.
        Glyph2 result = new Glyph2(glyph.GetNormal(), FillMode2.Outline, glyph.GetColor(), null, glyph.GetOwner());
        for (int i = 0; i < glyph.GetCount(); i++)
        {
            Contour outer = glyph[i];
            Contour inner = InsetContour(outer, hasSeveralContours);
            if (inner == null)
            {
                result.Add(outer);
                // The outer contour is kept unbeveled, and a minor formatting-loss warning is
                // reported.
                WarningReporter2.Warn(mWarningCallback, WarningType.MinorFormattingLossCategory, WarningSource.Shapes, StringTable2.Lookup(-2076761561));
            }
            else
            {
                switch (mBevelType)
                {
                    case OutlineLevel2.Stepped:
                        AddSteppedFaces(outer, inner, glyph);
                        break;
                    case OutlineLevel2.Flat:
                        AddFlatFaces(outer, inner, glyph);
                        break;
                    case OutlineLevel2.Round:
                    case OutlineLevel2.Soft:
                        AddCurvedFaces(outer, inner, glyph);
                        break;
                }
                // The inner contour is added after its faces, so faces and contours appear in
                // mPaths and the result in contour order.
                result.Add(inner);
            }
        }
        return result;
    }

    private Contour InsetContour(Contour contour, bool hasSeveralContours)
    {
        // Contour points are converted to PointF for the 2D transform. The inset result is rebuilt
        // at the depth from GetDepth.
        PointF[] points = new PointF[contour.GetCount()];
        for (int i = 0; i < contour.GetCount(); i++)
            points[i] = UnitConverter.ToPointF(contour[i]);

        PointF[] inset = InsetPoints(points, hasSeveralContours);
        if (inset != null)
            return CreateContour(inset, GetDepth());
        return null;
    }

    private PointF[] InsetPoints(PointF[] points, bool hasSeveralContours)
    {
        // A null result from the transform means the inset failed. BuildBevel then keeps the outer
        // contour instead.
        PointF[] inset = mPointTransform.TransformPoints(points, GetInsetDistance(), hasSeveralContours);
        if (inset == null)
            return null;

        // The face builders read inner[i] and inner[next] by outer index, so when points were lost
        // (or the shape is IrregularSeal2), the inset is rebuilt with one entry per original
        // point. Each entry is the inset point nearest to it.
        if (points.Length > inset.Length || mShapeType == ShapeType.IrregularSeal2)
        {
            int lostCount = points.Length - inset.Length;
            // Between 150 and 350 points with more than 10 lost, the original points are snapped
            // directly. In other cases, corner-offset copies of the points are snapped instead.
            // For example, 200 points with 185 inset points loses 15 and snaps the originals,
            // while 100 points losing 20 uses the offsets.
            if (points.Length > 150 && points.Length < 350 && lostCount > 10)
                inset = SnapToNearest(points, inset);
            else
                inset = SnapToNearest(OffsetPoints(points), inset);
        }
        return inset;
    }

    /// <summary>
    /// For each point, picks the nearest candidate by brute force. Because the comparison is
    /// strict, a tie keeps the earlier candidate. The result always has points.Length entries, and
    /// candidates may repeat.
    /// </summary>
    private static PointF[] SnapToNearest(PointF[] points, PointF[] candidates)
    {
        PointF[] result = new PointF[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            float minDistance = float.MaxValue;
            int nearest = 0;
            for (int j = 0; j < candidates.Length; j++)
            {
                float distance = GeometryHelper3.Distance(points[i], candidates[j]);
                if (minDistance > distance)
                {
                    minDistance = distance;
                    nearest = j;
                }
            }
            result[i] = candidates[nearest];
        }
        return result;
    }

    private void AddFlatFaces(Contour outer, Contour inner, Glyph2 template)
    {
        int count = outer.GetCount();
        for (int i = 0; i < count; i++)
        {
            // The last edge wraps back to index 0, which closes the ring of quads.
            int next = i < count - 1 ? i + 1 : 0;
            ChangeSet[] corners = new ChangeSet[] { outer[i], inner[i], inner[next], outer[next] };
            mPaths[mPathCount++] = CreateFace(corners, template);
        }
    }

    private void AddSteppedFaces(Contour outer, Contour inner, Glyph2 template)
    {
        for (int i = 0; i < outer.GetCount(); i++)
        {
            int next = i < outer.GetCount() - 1 ? i + 1 : 0;
            // Clones of the inner points, flattened to z 0, form a middle edge. The first quad
            // joins the outer edge to that ledge, and the second joins the ledge to the real inner
            // edge. The original inner points are not modified.
            ChangeSet step = (ChangeSet)inner[i].Clone();
            ChangeSet nextStep = (ChangeSet)inner[next].Clone();
            step.SetZ(0d);
            nextStep.SetZ(0d);

            ChangeSet[] corners = new ChangeSet[] { outer[i], step, nextStep, outer[next] };
            mPaths[mPathCount++] = CreateFace(corners, template);

            corners = new ChangeSet[] { step, inner[i], inner[next], nextStep };
            mPaths[mPathCount++] = CreateFace(corners, template);
        }
    }

    private void AddCurvedFaces(Contour outer, Contour inner, Glyph2 template)
    {
        float step = GetStep();
        // Bands start at 0, step, 2·step and so on while the start is below 1. Each band covers
        // the profile from start to start+step on every edge.
        for (float start = 0f; start < 1f; start += step)
        {
            for (int i = 0; i < outer.GetCount(); i++)
            {
                ChangeSet[] corners = GetBandCorners(outer, inner, i, start, start + step);
                mPaths[mPathCount++] = CreateFace(corners, template);
            }
        }
    }

    private float GetStep()
    {
        if (mBevelType == OutlineLevel2.Soft)
            return 0.09f;
        return 0.03f;
    }

    /// <summary>
    /// Expects exactly four corners in ring order. The face normal comes from corners 0, 1 and 3.
    /// </summary>
    private static Glyph2 CreateFace(ChangeSet[] corners, Glyph2 template)
    {
        Contour contour = new Contour();
        contour.SetClosed(true);
        contour.Add(corners[0]);
        contour.Add(corners[1]);
        contour.Add(corners[2]);
        contour.Add(corners[3]);
        Glyph2 face = new Glyph2(ComputeNormal(contour), FillMode2.Facet, template.GetColor(), null, template.GetOwner());
        face.Add(contour);
        return face;
    }

    private float GetInsetDistance()
    {
        // Stepped bevels inset by half the width, so a width of 10 gives an inset of 5. All other
        // types use the full width.
        float distance = mBevelWidth;
        if (mBevelType == OutlineLevel2.Stepped)
            distance = mBevelWidth / 2f;
        return distance;
    }

    private float GetDepth()
    {
        // Round bevels sit at two-thirds of the height, so a height of 9 gives a depth of 6. Other
        // types use the full height.
        float depth = mBevelHeight;
        if (mBevelType == OutlineLevel2.Round)
            depth -= mBevelHeight / 3f;
        return depth;
    }

    private static Contour CreateContour(PointF[] points, float z)
    {
        Contour contour = new Contour(true);
        for (int i = 0; i < points.Length; i++)
        {
            PointF point = points[i];
            contour.Add(new ChangeSet(point.X, point.Y, z));
        }
        return contour;
    }

    /// <summary>
    /// Each point is offset using its two neighbours, with wraparound at both ends. For three
    /// points, index 0 uses (p2, p0, p1), index 1 uses (p0, p1, p2) and index 2 uses (p1, p2, p0).
    /// At least two points are required, because index 0 reads points[1].
    /// </summary>
    private PointF[] OffsetPoints(PointF[] points)
    {
        PointF[] result = new PointF[points.Length];
        float distance = GetInsetDistance();
        PointF previous = points[points.Length - 1];
        PointF current = PointF.Empty;
        PointF next = PointF.Empty;
        for (int i = 0; i < points.Length; i++)
        {
            if (i == 0)
            {
                current = points[i];
                next = points[i + 1];
            }
            else if (i == points.Length - 1)
            {
                previous = current;
                current = next;
                next = points[0];
            }
            else
            {
                previous = current;
                current = next;
                next = points[i + 1];
            }
            result[i] = GeometryHelper3.OffsetCorner(previous, current, next, distance)[0];
        }
        return result;
    }

    private ChangeSet[] GetBandCorners(Contour outer, Contour inner, int index, float start, float end)
    {
        // Outer points are cloned and inner points are used as they are. The next index wraps to 0
        // using the outer count.
        ChangeSet outerPoint = (ChangeSet)outer[index].Clone();
        ChangeSet outerNext = index < outer.GetCount() - 1 ? (ChangeSet)outer[index + 1].Clone() : (ChangeSet)outer[0].Clone();
        ChangeSet innerPoint = inner[index];
        ChangeSet innerNext = index < outer.GetCount() - 1 ? inner[index + 1] : inner[0];

        ChangeSet startPoint = InterpolateProfile(outerPoint, start, innerPoint);
        ChangeSet startNext = InterpolateProfile(outerNext, start, innerNext);
        ChangeSet endPoint = InterpolateProfile(outerPoint, end, innerPoint);
        ChangeSet endNext = InterpolateProfile(outerNext, end, innerNext);
        // Corners run start, end, end-next, start-next, so each band forms a ring across two
        // profile positions of one edge.
        return new ChangeSet[] { startPoint, endPoint, endNext, startNext };
    }

    private ChangeSet InterpolateProfile(ChangeSet outer, float t, ChangeSet inner)
    {
        // Only Soft and Round are handled. Any other type returns a fresh ChangeSet.
        ChangeSet result = new ChangeSet();
        if (mBevelType == OutlineLevel2.Soft)
            result = InterpolateSoft(outer, t, inner);
        if (mBevelType == OutlineLevel2.Round)
            result = InterpolateRound(outer, t, inner);
        return result;
    }

    private ChangeSet InterpolateRound(ChangeSet outer, float t, ChangeSet inner)
    {
        // Five control points: the outer point, the outer xy at the inner z, the midpoint xy at
        // 1.7 times the bevel height, the same midpoint at the inner z, and the inner point. For
        // example, a height of 9 puts the middle control point at z 15.3.
        ChangeSet[] controlPoints = new ChangeSet[] { (ChangeSet)outer.Clone(), null, null, null, null };
        controlPoints[1] = new ChangeSet(outer.GetX(), outer.GetY(), inner.GetZ());
        ChangeSet middle = new ChangeSet((outer.GetX() + inner.GetX()) / 2d, (outer.GetY() + inner.GetY()) / 2d, mBevelHeight * 1.7);
        controlPoints[2] = middle;
        ChangeSet lowered = (ChangeSet)middle.Clone();
        lowered.SetZ(inner.GetZ());
        controlPoints[3] = lowered;
        controlPoints[4] = new ChangeSet(inner.GetX(), inner.GetY(), inner.GetZ());
        return GeometryHelper3.GetBezierPoint(controlPoints, t);
    }

    private ChangeSet InterpolateSoft(ChangeSet outer, float t, ChangeSet inner)
    {
        // Four control points: the outer point, the outer point raised by height/5, the outer
        // point raised by height minus height/28, and the inner point. For a height of 28 the
        // raises are 5.6 and 27.
        ChangeSet[] controlPoints = new ChangeSet[] { (ChangeSet)outer.Clone(), null, null, null };
        ChangeSet raised = (ChangeSet)outer.Clone();
        raised.SetZ(raised.GetZ() + mBevelHeight / 5f);
        controlPoints[1] = raised;
        controlPoints[2] = new ChangeSet(outer.GetX(), outer.GetY(), outer.GetZ() + mBevelHeight - mBevelHeight / 28f);
        controlPoints[3] = (ChangeSet)inner.Clone();
        return GeometryHelper3.GetBezierPoint(controlPoints, t);
    }

    private static Brush2 ComputeNormal(Contour face)
    {
        // Values built from corners (0,1) and (0,3) are crossed in the order second × first and
        // then normalized. Swapping the order would flip the normal's direction.
        Brush2 first = new Brush2(face[0], face[1]);
        Brush2 second = new Brush2(face[0], face[3]);
        Brush2 normal = second.Cross(first);
        normal.Normalize();
        return normal;
    }
}
