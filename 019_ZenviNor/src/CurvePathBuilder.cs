/*
 * Places one transform per interior point of a polyline: each transform moves to the point,
 * rotates, scales and then shifts by the given offset. ExpandSegments adds child nodes with fresh
 * transforms, and RenderGeometry later fills those transforms in list order.
 */
using System;
using System.Collections.Generic;

internal sealed class CurvePathBuilder : SymbolBuilderBase
{
    protected override void RenderGeometry(
    Offset2D[] pickBoxPoints,
    float x,
    float y,
    List<Transform2> matrx,
    float initRotationAngle,
    float rotationAngle,
    float angle,
    bool isRotatable,
    float scaleFactor)
    {
        int length = pickBoxPoints.Length;
        int count = matrx.Count;
        // Interior points are all but the first and last; 5 points give 3, and interior point i
        // uses the matrix at index i − 1.
        int num1 = length - 2;
        if (length < 3)
            throw new ArgumentException(ResourceStrings2.GetString(-922767654));
        if (count < num1)
            throw new ArgumentException(string.Format(ResourceStrings2.GetString(-922767717), (object) num1));
        // Without rotation every interior point keeps this fixed angle.
        float num4 = angle;
        for (int num3 = 1; num3 <= num1; ++num3)
        {
            Transform2 matrix = matrx[num3 - 1];
            Offset2D point1 = pickBoxPoints[num3 - 1];
            Offset2D point2 = pickBoxPoints[num3];
            Offset2D point3 = pickBoxPoints[num3 + 1];
            if (isRotatable)
            {
                // Directions are in degrees from Atan2: for points (0,0), (0,1), (1,1) the
                // incoming segment gives 90 and the outgoing segment gives 0.
                float dx = point3.GetX() - point2.GetX();
                float num5 = (float) (Math.Atan2((double) (point3.GetY() - point2.GetY()), (double) dx) * 180.0 / Math.PI);
                dx = point2.GetX() - point1.GetX();
                num4 = (float) (Math.Atan2((double) (point2.GetY() - point1.GetY()), (double) dx) * 180.0 / Math.PI);
                // The rotation is the mean of the incoming and outgoing directions; in the example
                // it is 0.5 × (90 + 0) = 45 degrees.
                num4 = 0.5f * (num5 + num4);
            }
            matrix.Translate((double) point2.GetX(), (double) point2.GetY());
            matrix.Rotate((double) num4);
            matrix.Scale((double) scaleFactor, (double) scaleFactor);
            matrix.Translate((double) x, (double) y);
        }
    }

    protected override void ExpandSegments(
    VisitableNode2 node,
    Offset2D[] pointArray,
    ref List<VisitableNode2> paths,
    ref List<Transform2> matrx)
    {
        // Adds pointArray.Length − 3 children, so 5 points give 2 and fewer than 4 give none; each
        // child's transform also goes into matrx, in the same order as paths.
        int num = pointArray.Length - 3;
        if (num <= 0)
            return;
        int index = 0;
        while (index < num)
        {
            VisitableNode2 child = new VisitableNode2();
            child.SetCurrent(new Transform2());
            paths.Add(child);
            matrx.Add(child.GetCurrent());
            node.AddChild(child);
            ++index;
        }
    }

    protected override string ReferenceKey() => ResourceStrings2.GetString(-922767814);
}
