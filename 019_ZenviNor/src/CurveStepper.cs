/*
 * Evaluates a curve at a fraction between a node and its parent, and reports whether the curve is
 * mostly horizontal or vertical there.
 */
using System;

internal sealed class CurveStepper
{
    public CurveStepper Next;
    public ConstraintNode Curve;
    public Vector22 Frame;
    public double Parameter;
    public Vector2D Tangent;
    public bool IsInitialized;

    public ArcFlags IsHorizontalAt(ConstraintNode node, double fraction)
    {
        Next = null;
        Curve = node;
        // The parameter interpolates between the node's weight and its parent's weight. For
        // example, weights 2 and 4 with a fraction of 0.25 give 2×0.75 + 4×0.25 = 2.5.
        Parameter = node.GetWeight() * (1d - fraction) + node.GetParent().GetWeight() * fraction;

        CurveSegment segment = node.GetFace();
        Tangent = segment.EvaluateTangent(Parameter);
        Frame = segment.GetControlPointAt(Parameter);

        IsInitialized = true;

        // A tangent with equal X and Y magnitudes counts as horizontal.
        return Math.Abs(Tangent.GetX()) < Math.Abs(Tangent.GetY()) ? ArcFlags.Vertical : ArcFlags.Horizontal;
    }
}
