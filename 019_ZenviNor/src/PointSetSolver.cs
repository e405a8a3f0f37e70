/// <summary>
/// Derives two direction vectors from the control points of a line, quadratic or cubic segment held
/// in curve. SolveDirections fills directions, swapped and firstValid in one pass. The getters only
/// report the state left by the last call.
/// </summary>
internal sealed class PointSetSolver
{
    /// <summary>
    /// True when the final two directions are not parallel by the tolerant cross product.
    /// </summary>
    private bool firstValid;

    private bool swapped;

    private BezierCurveModel curve = new BezierCurveModel();

    private Vector2D[] directions = new Vector2D[2];

    public Vector2D[] GetDirections()
    {
        return directions;
    }

    public bool IsFirstValid()
    {
        return firstValid;
    }

    public bool IsSwapped()
    {
        return swapped;
    }

    public void SolveDirections(SegmentKind kind)
    {
        // Starts true and is cleared only in one cubic branch below.
        swapped = true;
        directions[0] = curve[1] - curve[0];
        if (SegmentKind.Line == kind)
        {
            // A line has a single direction, so both slots match and firstValid is forced false
            // without the cross-product test.
            directions[1] = directions[0];
            firstValid = false;
            return;
        }
        directions[1] = curve[2] - curve[0];
        double maxCoordinate = 0.0;
        // Largest absolute x or y over control points 0 to the degree of kind.
        for (int i = 0; i <= CurveMath.GetDegree(kind); i++)
        {
            maxCoordinate = System.Math.Max(maxCoordinate, System.Math.Max(System.Math.Abs(curve[i].GetX()), System.Math.Abs(curve[i].GetY())));
        }
        if (SegmentKind.Cubic != kind)
        {
            if (NumericComparer.AreEqualRelativeLoose(directions[0].GetX(), maxCoordinate) && NumericComparer.AreEqualRelativeLoose(directions[0].GetY(), maxCoordinate))
            {
                directions[0] = directions[1];
            }
        }
        else
        {
            Vector2D lastDirection = curve[3] - curve[0];
            if (directions[0].GetX() == 0.0 && directions[0].GetY() == 0.0)
            {
                directions[0] = directions[1];
                directions[1] = lastDirection;
                if (NumericComparer.AreEqualRelativeLoose(directions[0].GetX(), maxCoordinate) && NumericComparer.AreEqualRelativeLoose(directions[0].GetY(), maxCoordinate))
                {
                    directions[0] = directions[1];
                    curve[1] = curve[3];
                }
            }
            else
            {
                double firstCross = directions[0].CrossProductTolerant(lastDirection);
                double secondCross = lastDirection.CrossProductTolerant(directions[1]);
                // Written with a negation so that a NaN product also enters this branch; for
                // example, first 2 and second -3 give -6 and enter.
                if (!(firstCross * secondCross >= 0.0))
                {
                    double thirdCross = directions[1].CrossProductTolerant(directions[0]);
                    // When the second and third cross products also differ in sign, the second
                    // direction replaces the first and swapped is cleared.
                    if (secondCross * thirdCross < 0.0)
                    {
                        directions[0] = directions[1];
                        swapped = false;
                    }
                    directions[1] = lastDirection;
                }
            }
        }
        // A zero tolerant cross product means the two chosen directions are treated as parallel.
        firstValid = directions[0].CrossProductTolerant(directions[1]) != 0.0;
    }
}
