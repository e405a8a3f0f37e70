/*
 * Computes the layout rectangles of one drawing shape. Raw bounds come from a BoundsCalculator,
 * geometry bounds are chosen from an ordered set of shape cases, and base extents are derived from
 * them. CreateShapeLayout builds a calculator, runs ApplyLayout and copies the bpgs and bpgq
 * results into a LayoutResult3 for the parent group. ApplyLayout fills RawBounds first because
 * both Compute overrides read it. It also calls bpgt before ComputeBaseBounds, which begins from
 * bpgs().
 */
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing;

internal class ShapeBoundsCalculator : ShapeLayoutBase2
{
    /// <summary>
    /// Initializes new instance of this class.
    /// </summary>
    internal ShapeBoundsCalculator(ShapeGroup parent, ZenbeMex.Drawing.ShapeBase shapeBase) : base(parent, shapeBase)
    {
    }

    #region Public Fields

    internal override void ApplyLayout()
    {
        RawBounds = CalculateRawBounds();
        bpgt(ComputeBounds());
        bpgr(ComputeBaseBounds());
        bpgn(true);
    }

    internal static LayoutResult3 CreateShapeLayout(ShapeGroup parent, ZenbeMex.Drawing.ShapeBase shapeBase)
    {
        ShapeBoundsCalculator calc = new ShapeBoundsCalculator(parent, shapeBase);
        calc.ApplyLayout();

        LayoutResult3 result = new LayoutResult3(parent);
        result.eobz(calc.bpgs());
        result.eoca(calc.bpgq());

        return result;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Calculates the shape geometry bounds.
    /// </summary>
    protected override RectangleF ComputeBounds()
    {
        // Cases are tried in order and the first match wins. The order is: non-WordArt 3D content,
        // lines, the inline case, wrapped or grouped shapes whose asan is not efpn, non-top-level
        // shapes, and finally BoundsWithEffects.
        bool hasLikeWordArt = bpgp().feqe().annz() == ShapeType2.WordArt;
        bool hasTextWrapping = bpgp().feqj() != null;
        if (!hasLikeWordArt && Is3d(bpgp()))
            return Is3d(bpgp(), RawBounds, hasTextWrapping);

        if (this.IsLine())
            return bpgp().AdjustWithEffects(RawBounds);

        // emptyExtrusionCol holds when astu is null or its acac() is not above zero.
        // emptyShapeMask holds when astv and astw are both null. nonEmptyExtrusionColor holds when
        // annu's arib and arhy are both zero.
        bool emptyExtrusionCol = hasTextWrapping
            && (bpgp().feqj().astu() == null || !(bpgp().feqj().astu().acac() > 0));

        bool emptyShapeMask = hasTextWrapping
            && bpgp().feqj().astv() == null && bpgp().feqj().astw() == null;

        bool nonEmptyExtrusionColor = !CheckTextWrap(bpgp());

        if (hasTextWrapping && emptyExtrusionCol && emptyShapeMask && nonEmptyExtrusionColor
            && bpgp().feqj().dqgz().feoi())
        {
            return CalculateINLINEBounds(bpgp(), RawBounds);
        }

        if (hasTextWrapping || bpgp().IsGroup)
        {
            if (!MathUtil.efpn(bpgp().feqe().asan()))
            {
                // A rectangle at the origin sized to SizeInPoints is passed to bpgn together with
                // RawBounds.
                RectangleF r = new RectangleF(new PointF(0, 0), bpgp().SizeInPoints);
                return ShapeLayoutBase2.bpgn(RawBounds, r, bpgp());
            }
        }

        if (!bpgp().IsTopLevel)
            return RawBounds;

        return bpgp().BoundsWithEffects;
    }

    /// <summary>Calculates the shape layout extents.</summary>
    protected override RectangleF ComputeBaseBounds()
    {
        var docShape = bpgp() as Shape;
        RectangleF result = bpgs();
        if (docShape != null)
        {
            bool canDeflateVertically, canDeflateHorizontally;
            if (!RawBounds.IsEmpty)
            {
                if (CheckLine(docShape))
                {
                    // Connectors take RawBounds only when feoi holds, they are stroked and the
                    // weight is under 2.25. A weight of 2 qualifies; 2.25 does not.
                    if (docShape.feoi() && docShape.Stroked && docShape.StrokeWeight < 2.25)
                        result = RawBounds;
                }
                else
                {
                    // Images take RawBounds only with zero rotation and no extrusion or shadow.
                    // They must also have no feqj, or an feqj whose astu is null or has an acac()
                    // not above zero. Every other case keeps bpgs().
                    canDeflateVertically = docShape.feqj() == null
                        || (docShape.feqj().astu() == null || !(docShape.feqj().astu().acac() > 0));
                    canDeflateHorizontally = docShape.Rotation == 0d;

                    if (docShape.IsImage && canDeflateVertically && canDeflateHorizontally && !docShape.ExtrusionEnabled && !docShape.ShadowEnabled)
                        result = RawBounds;
                }
            }
        }

        return ShapeLayoutBase2.bpgn(result);
    }

    private RectangleF CalculateRawBounds()
    {
        // Lines get a calculator built with false; every other shape gets one built with true.
        BoundsCalculator calculator = new BoundsCalculator(!this.IsLine());
        return calculator.dtwu((Drawable)bpgo());
    }

    private static RectangleF CalculateINLINEBounds(ZenbeMex.Drawing.ShapeBase shape, RectangleF extents)
    {
        // Shape heights below 0.05 collapse the result's height to zero but keep its position and
        // width. With Height 0.02 and extents (10, 20, 50, 8), the result is (10, 20, 50, 0).
        return shape.Height < 0.05 ? new RectangleF(extents.X, extents.Y, extents.Width, 0) : extents;
    }

    private static RectangleF Is3d(ZenbeMex.Drawing.ShapeBase shape, RectangleF layout, bool hasTextWrapping)
    {
        if (hasTextWrapping && !shape.feoi())
        {
            // Uses the axsm().ebba() rectangle, adjusted with effects, when it is non-empty.
            // Otherwise the caller's layout is kept.
            bool useLayoutInCell = !shape.feqj().axsm().ebba().IsEmpty;

            if (useLayoutInCell)
                return shape.AdjustWithEffects(shape.feqj().axsm().ebba());
        }

        return layout;
    }

    private static bool CheckTextWrap(ZenbeMex.Drawing.ShapeBase shape)
    {
        if (shape.feqj() == null)
            return false;

        // True when either annu value is non-zero. False when the shape has no feqj.
        return shape.feqj().annu().arib() != 0 ||
                shape.feqj().annu().arhy() != 0;
    }
    private static bool Is3d(ZenbeMex.Drawing.ShapeBase shape)
    {
        if (!shape.femy())
            return false;

        // With fepw set, the shape alone decides. Otherwise every descendant Shape is checked and
        // one match is enough, so a shape without Shape descendants gives false.
        if (shape.fepw())
            return Is3dTextWrapped(shape);

        bool result = false;
        foreach (Shape child in shape.GetChildNodes(NodeType.Shape, true))
            result |= Is3dTextWrapped(child);

        return result;
    }
    private static bool Is3dTextWrapped(ZenbeMex.Drawing.ShapeBase shape)
    {
        // A null feqj or a null axsm gives false before axsn and axsq are queried.
        if (shape.feqj() == null || shape.feqj().axsm() == null)
            return false;

        return shape.feqj().axsn() ||
                shape.feqj().axsq();
    }

    private static bool CheckLine(Shape shape)
    {
        ShapeType2 type = shape.feqe().annz();

        // Only the three connector types count; the plain Line type is handled by IsLine.
        if (type == ShapeType2.StraightConnector || type == ShapeType2.BentConnector || type == ShapeType2.CurvedConnector)
            return true;

        return false;
    }

    private bool IsLine()
    {
        return bpgp().feqe().annz() == ShapeType2.Line;
    }

    private RectangleF RawBounds
    {
        get { return m_bbox; }
        set { m_bbox = value; }
    }

    #endregion
    RectangleF m_bbox;
}
