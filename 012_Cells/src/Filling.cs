/*
 * Builds the outline of a bent arrow as a GraphicsPath: a shaft of thickness l runs up one side of
 * the rectangle, turns across the far edge through optional rounded corners, and returns along the
 * other side to end in a triangular head. CreatePath first derives the lengths l, t, r, radius and
 * b from the shorter side. It replaces them with stored adjustment values when ShapeSettings holds
 * all five. It then picks one of four mirror-image layouts by ShapeKind and one of three corner
 * styles by radius. ComputeVertices repeats the same measurements from a separate adjustment list
 * and returns five points of layout 1, and SourceAdapter wraps a FieldElement2 so it can be
 * encoded as an ASN.1 octet string.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Represents the outline of a U-shaped arrow.
/// </summary>
/// <remarks><para>For internal use only.</para></remarks>
/// <module>GridDesktop/.NET</module>
internal sealed class CornerShapePath : ShapeBase3
{
    /// <summary>
    /// Returns the outline path.
    /// </summary>
    override sealed internal GraphicsPath CreatePath(RectangleF rect)
    {
        float left = rect.X;
        float top = rect.Y;
        float right = rect.X + rect.Width;
        float bottom = rect.Y + rect.Height;
        float width = rect.Width;
        float height = rect.Height;
        // R is the shorter side; every default length scales with it, so the shape keeps its
        // proportions in both tall and wide rectangles.
        float R = Math.Min(width, height);
        // l is the shaft thickness, t is half the arrowhead width, and r is the arrowhead length,
        // since the head's base lies at b - r and its tip at b.
        float l = R * 0.25f;
        float t = R * 0.25f;
        float r = R * 0.25f;
        // radius is the outer corner radius; the inner corner uses radius - l, so the inner and
        // outer arcs share a centre.
        float radius = R * 0.42665f;
        // b is the distance from the turning edge to the arrow tip, and both branches give 75% of
        // the height: for width 100 and height 200, R = 100 and b = 100 * 75000 / (100000 * 0.5) =
        // 150.
        float b = (height > width) ? R * (75000f / (100000f * (width / height))) : R * 0.75f;
        if (ShapeSettings.bfno() != null)
        {
            // Stored adjustment values are in units of 1/100000 of the shorter side. They are read
            // only when the list holds all five; otherwise the defaults above stay.
            if (ShapeSettings.bfno().avsr.Count > 4)
            {
                l = R * (Convert.ToSingle(ShapeSettings.bfno().avsr[0]) / 100000f);
                t = R * Convert.ToSingle(ShapeSettings.bfno().avsr[1]) / 100000f;
                r = R * Convert.ToSingle(ShapeSettings.bfno().avsr[2]) / 100000f;
                radius = R * Convert.ToSingle(ShapeSettings.bfno().avsr[3]) / 100000f;
                // On tall rectangles the stored value is divided by width / height, so a stored
                // 75000 still yields 0.75 of the height, matching the default.
                b = (height > width)
                    ? R * Convert.ToSingle(ShapeSettings.bfno().avsr[4]) / (100000f * width / height)
                    : R * Convert.ToSingle(ShapeSettings.bfno().avsr[4]) / 100000f;
            }
        }
        // With a zero head half-width, l is taken as a quarter of ShapeSettings.bfmk().bckf() and
        // r is set to zero.
        if (t == 0f)
        {
            l = ShapeSettings.bfmk().bckf() / 4f;
            r = 0f;
        }
        GraphicsPath path = new GraphicsPath();
        // ltd2 is the inset of the shaft's outer edge from the head's outer base corner, which
        // centres the shaft of width l on the tip. With l = t = 25 this gives ltd2 = 12.5, shaft
        // edges at right - 12.5 and right - 37.5, the tip at right - 25, and the head spanning
        // right - 50 to right.
        float ltd2 = t - l / 2;
        // arcRight is where the straight segment along the turning edge meets the far corner arc;
        // that arc's box ends at right - ltd2, the far leg's outer edge.
        float arcRight = left + (width - radius - ltd2);
        // A zero b forces innerRadius to zero, which sends any positive radius to the branch with
        // square inner corners.
        float innerRadius = (b == 0f) ? 0f : radius - l;
        // Kind 1 turns along the top with the head at the right pointing down. Kind 2 mirrors it
        // vertically, kind 3 mirrors it both ways so the head is at the left pointing up, and kind
        // 4 mirrors it horizontally. Any other value adds no segments.
        switch (ShapeSettings.ShapeKind)
        {
            case 1:
                // Rounded outer and inner corners: the outline starts on the near leg's outer
                // edge, crosses the turn, goes down the far leg to the head, and returns along the
                // inner edge to the near leg's foot.
                if (radius > 0f && innerRadius > 0f)
                {
                    // The outer arcs sweep from 180° to 270° and from 270° to 360°, meeting the
                    // straight top segment at left + radius and at arcRight.
                    path.AddArc(left, top, radius * 2f, radius * 2f, 180f, 90f);
                    path.AddLine(left + radius, top, arcRight, top);
                    path.AddArc(arcRight - radius, top, 2f * radius, 2f * radius, 270f, 90f);
                    path.AddLine(left + (width - ltd2), top + radius, left + (width - ltd2), top + (b - r));
                    path.AddLine(left + (width - ltd2), top + (b - r), right, top + (b - r));
                    // The head runs out to the right edge, in to the tip at (right - t, top + b),
                    // then back to the inner base corner at right - 2t.
                    path.AddLine(right, top + (b - r), left + (width - t), top + b);
                    path.AddLine(left + (width - t), top + b, right - 2f * t, top + (b - r));
                    path.AddLine(right - 2f * t, top + (b - r), left + (width - 2f * t) + ltd2, top + (b - r));
                    // The far leg's inner edge lies at right - t - l / 2, which equals arcRight +
                    // innerRadius, so the inner arc joins it without a gap.
                    path.AddLine(left + (width - 2f * t) + ltd2, top + (b - r), left + (width - 2f * t) + ltd2, top + (l + innerRadius));
                    // The inner arcs use negative sweeps because the outline now runs back toward
                    // the near leg; their centres sit at top + radius, level with the outer arcs'
                    // centres.
                    path.AddArc(arcRight - innerRadius, top + l, 2f * innerRadius, 2f * innerRadius, 0f, -90f);
                    path.AddArc(left + l, top + l, 2f * innerRadius, 2f * innerRadius, 270f, -90f);
                    path.AddLine(left + l, top + radius, left + l, bottom);
                    path.AddLine(left + l, bottom, left, bottom);
                    path.AddLine(left, bottom, left, top + radius);
                }
                else if (radius == 0f)
                {
                    // Square corners throughout; the tip x, right - (l / 2 + ltd2), equals right -
                    // t.
                    path.AddLine(left, top, right - ltd2, top);
                    path.AddLine(right - ltd2, top, right - ltd2, top + b - r);
                    path.AddLine(right - ltd2, top + b - r, right, top + b - r);
                    path.AddLine(right, top + b - r, right - (l / 2f + ltd2), top + b);
                    path.AddLine(right - (l / 2f + ltd2), top + b, right - 2f * t, top + b - r);
                    path.AddLine(right - 2f * t, top + b - r, right - 2f * t + ltd2, top + b - r);
                    path.AddLine(right - 2f * t + ltd2, top + b - r, right - 2f * t + ltd2, top + l);
                    path.AddLine(right - 2f * t + ltd2, top + l, left + l, top + l);
                    path.AddLine(left + l, top + l, left + l, bottom);
                    path.AddLine(left + l, bottom, left, bottom);
                    path.AddLine(left, bottom, left, top);
                }
                else if (radius > 0f && innerRadius <= 0f)
                {
                    // Rounded outside and square inside, reached when radius <= l or b is zero;
                    // the inner turn becomes straight segments meeting at (right - t - l / 2, top
                    // + l) and (left + l, top + l).
                    path.AddArc(left, top, radius * 2f, radius * 2f, 180f, 90f);
                    path.AddLine(left + radius, top, arcRight, top);
                    path.AddArc(arcRight - radius, top, 2f * radius, 2f * radius, 270f, 90f);
                    path.AddLine(left + (width - ltd2), top + radius, left + (width - ltd2), top + (b - r));
                    path.AddLine(left + (width - ltd2), top + (b - r), right, top + (b - r));
                    path.AddLine(right, top + (b - r), left + (width - t), top + b);
                    path.AddLine(left + (width - t), top + b, right - 2f * t, top + (b - r));
                    path.AddLine(right - 2f * t, top + (b - r), left + (width - 2f * t) + ltd2, top + (b - r));
                    path.AddLine(right - 2f * t + ltd2, top + (b - r), right - 2f * t + ltd2, top + l);
                    path.AddLine(right - 2f * t + ltd2, top + l, left + l, top + l);
                    path.AddLine(left + l, top + l, left + l, bottom);
                    path.AddLine(left + l, bottom, left, bottom);
                    path.AddLine(left, bottom, left, top + radius);
                }
                break;
            case 2:
                // This is the kind 1 outline with each y measured up from bottom instead of down
                // from top; the arc sweeps change sign so the path stays continuous.
                if (radius > 0f && innerRadius > 0f)
                {
                    path.AddArc(left, bottom - 2f * radius, radius * 2f, radius * 2f, 180f, -90f);
                    path.AddLine(left + radius, bottom, arcRight, bottom);
                    path.AddArc(arcRight - radius, bottom - 2f * radius, 2f * radius, 2f * radius, 90f, -90f);
                    path.AddLine(left + (width - ltd2), bottom - radius, left + (width - ltd2), bottom - (b - r));
                    path.AddLine(left + (width - ltd2), bottom - (b - r), right, bottom - (b - r));
                    path.AddLine(right, bottom - (b - r), left + (width - t), bottom - b);
                    path.AddLine(left + (width - t), bottom - b, right - 2f * t, bottom - (b - r));
                    path.AddLine(right - 2f * t, bottom - (b - r), left + (width - 2f * t) + ltd2, bottom - (b - r));
                    path.AddLine(left + (width - 2f * t) + ltd2, bottom - (b - r), left + (width - 2f * t) + ltd2, bottom - (l + innerRadius));
                    path.AddArc(arcRight - innerRadius, bottom - l - 2f * innerRadius, 2f * innerRadius, 2f * innerRadius, 0f, 90f);
                    path.AddArc(left + l, bottom - l - 2f * innerRadius, 2f * innerRadius, 2f * innerRadius, 90f, 90f);
                    path.AddLine(left + l, bottom - radius, left + l, top);
                    path.AddLine(left + l, top, left, top);
                    path.AddLine(left, top, left, bottom - radius);
                }
                else if (radius == 0f)
                {
                    path.AddLine(left, bottom, right - ltd2, bottom);
                    path.AddLine(right - ltd2, bottom, right - ltd2, bottom - b + r);
                    path.AddLine(right - ltd2, bottom - b + r, right, bottom - b + r);
                    path.AddLine(right, bottom - b + r, right - (l / 2f + ltd2), bottom - b);
                    path.AddLine(right - (l / 2f + ltd2), bottom - b, right - 2f * t, bottom - b + r);
                    path.AddLine(right - 2f * t, bottom - b + r, right - 2f * t + ltd2, bottom - b + r);
                    path.AddLine(right - 2f * t + ltd2, bottom - b + r, right - 2f * t + ltd2, bottom - l);
                    path.AddLine(right - 2f * t + ltd2, bottom - l, left + l, bottom - l);
                    path.AddLine(left + l, bottom - l, left + l, top);
                    path.AddLine(left + l, top, left, top);
                    path.AddLine(left, top, left, bottom);
                }
                else if (radius > 0f && innerRadius <= 0f)
                {
                    path.AddArc(left, bottom - 2f * radius, radius * 2f, radius * 2f, 180f, -90f);
                    path.AddLine(left + radius, bottom, arcRight, bottom);
                    path.AddArc(arcRight - radius, bottom - 2f * radius, 2f * radius, 2f * radius, 90f, -90f);
                    path.AddLine(left + (width - ltd2), bottom - radius, left + (width - ltd2), bottom - (b - r));
                    path.AddLine(left + (width - ltd2), bottom - (b - r), right, bottom - (b - r));
                    path.AddLine(right, bottom - (b - r), left + (width - t), bottom - b);
                    path.AddLine(left + (width - t), bottom - b, right - 2f * t, bottom - (b - r));
                    path.AddLine(right - 2f * t, bottom - (b - r), left + (width - 2f * t) + ltd2, bottom - (b - r));
                    path.AddLine(right - 2f * t + ltd2, bottom - (b - r), right - 2f * t + ltd2, bottom - l);
                    path.AddLine(right - 2f * t + ltd2, bottom - l, left + l, bottom - l);
                    path.AddLine(left + l, bottom - l, left + l, top);
                    path.AddLine(left + l, top, left, top);
                    path.AddLine(left, top, left, bottom - radius);
                }
                break;
            case 3:
                // Kind 1 mirrored in both axes: the turn runs along the bottom, x is measured from
                // right, and the head sits near the left edge with its tip at left + t.
                if (radius > 0f && innerRadius > 0f)
                {
                    path.AddArc(right - 2f * radius, bottom - 2f * radius, radius * 2f, radius * 2f, 0f, 90f);
                    path.AddLine(right - radius, bottom, left + ltd2 + radius, bottom);
                    path.AddArc(left + ltd2, bottom - 2f * radius, 2f * radius, 2f * radius, 90f, 90f);
                    // right - (width - ltd2) is left + ltd2, the far leg's outer edge.
                    path.AddLine(right - (width - ltd2), bottom - radius, right - (width - ltd2), bottom - (b - r));
                    path.AddLine(right - (width - ltd2), bottom - (b - r), left, bottom - (b - r));
                    path.AddLine(left, bottom - (b - r), right - (width - t), bottom - b);
                    path.AddLine(right - (width - t), bottom - b, right - (width - 2f * t), bottom - (b - r));
                    path.AddLine(right - (width - 2f * t), bottom - (b - r), right - (width - 2f * t + ltd2), bottom - (b - r));
                    path.AddLine(right - (width - 2f * t + ltd2), bottom - (b - r), right - (width - 2f * t + ltd2), bottom - (l + innerRadius));
                    path.AddArc(left + l + ltd2, bottom - l - 2f * innerRadius, 2f * innerRadius, 2f * innerRadius, 180f, -90f);
                    // right - l - 2 * (radius - l) equals right - l - 2 * innerRadius here,
                    // because innerRadius > 0 rules out the zero-b case.
                    path.AddArc(right - l - 2f * (radius - l), bottom - l - 2f * innerRadius, 2f * innerRadius, 2f * innerRadius, 90f, -90f);
                    path.AddLine(right - l, bottom - radius, right - l, top);
                    path.AddLine(right - l, top, right, top);
                    path.AddLine(right, top, right, bottom - radius);
                }
                else if (radius == 0f)
                {
                    path.AddLine(right, bottom, left + ltd2, bottom);
                    path.AddLine(left + ltd2, bottom, left + ltd2, bottom - b + r);
                    path.AddLine(left + ltd2, bottom - b + r, left, bottom - b + r);
                    path.AddLine(left, bottom - b + r, left + (l / 2f + ltd2), bottom - b);
                    path.AddLine(left + (l / 2f + ltd2), bottom - b, left + 2f * t, bottom - b + r);
                    path.AddLine(left + 2f * t, bottom - b + r, left + 2f * t - ltd2, bottom - b + r);
                    path.AddLine(left + 2f * t - ltd2, bottom - b + r, left + 2f * t - ltd2, bottom - l);
                    path.AddLine(left + 2f * t - ltd2, bottom - l, right - l, bottom - l);
                    path.AddLine(right - l, bottom - l, right - l, top);
                    path.AddLine(right - l, top, right, top);
                    path.AddLine(right, top, right, bottom);
                }
                else if (radius > 0f && innerRadius <= 0f)
                {
                    path.AddArc(right - 2f * radius, bottom - 2f * radius, radius * 2f, radius * 2f, 0f, 90f);
                    path.AddLine(right - radius, bottom, left + ltd2 + radius, bottom);
                    path.AddArc(left + ltd2, bottom - 2f * radius, 2f * radius, 2f * radius, 90f, 90f);
                    path.AddLine(left + ltd2, bottom - radius, left + ltd2, bottom - (b - r));
                    path.AddLine(left + ltd2, bottom - (b - r), left, bottom - (b - r));
                    path.AddLine(left, bottom - (b - r), left + t, bottom - b);
                    path.AddLine(left + t, bottom - b, left + 2f * t, bottom - (b - r));
                    path.AddLine(left + 2f * t, bottom - (b - r), left + 2f * t - ltd2, bottom - (b - r));
                    path.AddLine(left + 2f * t - ltd2, bottom - (b - r), left + 2f * t - ltd2, bottom - l);
                    path.AddLine(left + 2f * t - ltd2, bottom - l, right - l, bottom - l);
                    path.AddLine(right - l, bottom - l, right - l, top);
                    path.AddLine(right - l, top, right, top);
                    path.AddLine(right, top, right, bottom - radius);
                }
                break;
            case 4:
                // Kind 1 mirrored horizontally: the turn stays on the top edge and the head, near
                // the left edge, points down.
                if (radius > 0f && innerRadius > 0f)
                {
                    path.AddArc(right - 2f * radius, top, radius * 2f, radius * 2f, 0f, -90f);
                    path.AddLine(right - radius, top, left + ltd2 + radius, top);
                    path.AddArc(left + ltd2, top, 2f * radius, 2f * radius, 270f, -90f);
                    path.AddLine(right - (width - ltd2), top + radius, right - (width - ltd2), top + (b - r));
                    path.AddLine(right - (width - ltd2), top + (b - r), left, top + (b - r));
                    path.AddLine(left, top + (b - r), right - (width - t), top + b);
                    path.AddLine(right - (width - t), top + b, right - (width - 2f * t), top + (b - r));
                    path.AddLine(right - (width - 2f * t), top + (b - r), right - (width - 2f * t + ltd2), top + (b - r));
                    path.AddLine(right - (width - 2f * t + ltd2), top + (b - r), right - (width - 2f * t + ltd2), top + (l + innerRadius));
                    path.AddArc(left + l + ltd2, top + l, 2f * innerRadius, 2f * innerRadius, 180f, 90f);
                    path.AddArc(right - l - 2f * innerRadius, top + l, 2f * innerRadius, 2f * innerRadius, 270f, 90f);
                    path.AddLine(right - l, top + radius, right - l, bottom);
                    path.AddLine(right - l, bottom, right, bottom);
                    path.AddLine(right, bottom, right, top + radius);
                }
                else if (radius == 0f)
                {
                    path.AddLine(right, top, left + ltd2, top);
                    path.AddLine(left + ltd2, top, left + ltd2, top + b - r);
                    path.AddLine(left + ltd2, top + b - r, left, top + b - r);
                    path.AddLine(left, top + b - r, left + (l / 2f + ltd2), top + b);
                    path.AddLine(left + (l / 2f + ltd2), top + b, left + 2f * t, top + b - r);
                    path.AddLine(left + 2f * t, top + b - r, left + 2f * t - ltd2, top + b - r);
                    path.AddLine(left + 2f * t - ltd2, top + b - r, left + 2f * t - ltd2, top + l);
                    path.AddLine(left + 2f * t - ltd2, top + l, right - l, top + l);
                    path.AddLine(right - l, top + l, right - l, bottom);
                    path.AddLine(right - l, bottom, right, bottom);
                    path.AddLine(right, bottom, right, top);
                }
                else if (radius > 0f && innerRadius <= 0f)
                {
                    path.AddArc(right - 2f * radius, top, radius * 2f, radius * 2f, 0f, -90f);
                    path.AddLine(right - radius, top, left + ltd2 + radius, top);
                    path.AddArc(left + ltd2, top, 2f * radius, 2f * radius, 270f, -90f);
                    path.AddLine(left + ltd2, top + radius, left + ltd2, top + (b - r));
                    path.AddLine(left + ltd2, top + (b - r), left, top + (b - r));
                    path.AddLine(left, top + (b - r), left + t, top + b);
                    path.AddLine(left + t, top + b, left + 2f * t, top + (b - r));
                    path.AddLine(left + 2f * t, top + (b - r), left + 2f * t - ltd2, top + (b - r));
                    path.AddLine(left + 2f * t - ltd2, top + (b - r), left + 2f * t - ltd2, top + l);
                    path.AddLine(left + 2f * t - ltd2, top + l, right - l, top + l);
                    path.AddLine(right - l, top + l, right - l, bottom);
                    path.AddLine(right - l, bottom, right, bottom);
                    path.AddLine(right, bottom, right, top + radius);
                }
                break;
        }
        // Each branch already ends where it began; CloseFigure marks the outline as one closed
        // figure.
        path.CloseFigure();
        return path;
    }

    /// <summary>
    /// Derives five points of the kind 1 layout from rect and an optional adjustment list, whatever
    /// ShapeKind is. Y1, Y2, Z2 and A2 play the roles of l, t, r and b in CreatePath, and with a
    /// null list or fewer than five items the defaults hold. For a 100 by 200 rectangle, D = 100,
    /// A2 = 150 and eqn = 12.5, giving (50,125), (75,150), (100,125), (43.75,0) and (12.5,200).
    /// </summary>
    internal static PointF[] ComputeVertices(RectangleF rect, CopyableItem adjustments)
    {
        float left = rect.X;
        float top = rect.Y;
        float right = rect.X + rect.Width;
        float bottom = rect.Y + rect.Height;
        float Y1, Y2, Z2;
        float width = rect.Width;
        float height = rect.Height;
        float D = Math.Min(width, height);
        Y1 = D * 0.25f;
        Y2 = D * 0.25f;
        Z2 = D * 0.25f;
        // On tall rectangles, dividing by width / height makes A2 0.75 of the height, the same
        // rule as b in CreatePath.
        float A2 = D * 0.75f / ((height > width) ? width / height : 1.0f);

        // Here the adjustment values are used directly as fractions of the shorter side, not
        // divided by 100000. They are read only when all five items are present.
        if (adjustments != null && adjustments.GetOrCreateItems().Count > 4)
        {
            Y1 = D * (float)adjustments.GetOrCreateItems()[0].argg();
            Y2 = D * (float)adjustments.GetOrCreateItems()[1].argg();
            Z2 = D * (float)adjustments.GetOrCreateItems()[2].argg();
            adjustments.GetOrCreateItems()[3].argg();
            A2 = D * (float)adjustments.GetOrCreateItems()[4].argg() / ((height > width) ? width / height : 1.0f);
        }
        // eqn matches ltd2 in CreatePath: the inset of the far leg's outer edge from right.
        float eqn = Y2 - Y1 / 2;

        PointF[] Points = new PointF[5];

        // The first three points are the head's inner base corner, its tip, and its outer base
        // corner on the right edge.
        Points[0] = new PointF(right - 2 * Y2, top + A2 - Z2);
        Points[1] = new PointF(right - Y2, top + A2);
        Points[2] = new PointF(right, Points[0].Y);
        // This point lies on the top edge, midway between left and the far leg's outer edge.
        Points[3] = new PointF(left + (width - eqn) / 2f, top);
        // This point is the middle of the near leg on the bottom edge.
        Points[4] = new PointF(left + Y1 / 2f, bottom);

        return Points;
    }
}

/// <summary>
/// Wraps a field value so that it can be written as an octet string.
/// </summary>
/// <remarks><para>For internal use only.</para></remarks>
/// <module>GridDesktop/.NET</module>
sealed class SourceAdapter : SerializableBase
{
    /// <summary>
    /// Set only by the constructor; GetIdentity encodes it and GetSource returns it as given.
    /// </summary>
    FieldElement2 source;

    public SourceAdapter(FieldElement2 source)
    {
        this.source = source;
    }

    /// <summary>
    /// Returns the wrapped value.
    /// </summary>
    public FieldElement2 GetSource()
    {
        return source;
    }

    /// <summary>
    /// The octet string length comes from ByteLengthHelper.ByteCountFromBits(source), and
    /// source.lli() is passed through FitToLength with that length before it is wrapped.
    /// </summary>
    public override Asn1Object GetIdentity()
    {
        int length = ByteLengthHelper.ByteCountFromBits(source);
        return new AsnOctetString(ByteLengthHelper.FitToLength(source.lli(), length));
    }
}
