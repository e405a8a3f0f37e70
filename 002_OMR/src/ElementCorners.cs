/*
 * Holds five mark candidates labelled A to E, plus a rotation point position and an angle, each
 * read and written through a getter and setter pair. GetPoints collects four of the points into a
 * list in a fixed order.
 */
using System.Collections.Generic;
using Aspose.OMR.Generation;

internal sealed class ElementCorners
{
    private MarkCandidate _pointA;

    private MarkCandidate _pointB;

    private MarkCandidate _pointC;

    private MarkCandidate _pointD;

    private MarkCandidate _pointE;

    private RotationPointPosition _rotationPoint;

    private float _angle;

    internal MarkCandidate GetPointA()
    {
        return _pointA;
    }

    internal void SetPointA(MarkCandidate point)
    {
        _pointA = point;
    }

    internal MarkCandidate GetPointB()
    {
        return _pointB;
    }

    internal void SetPointB(MarkCandidate point)
    {
        _pointB = point;
    }

    internal MarkCandidate GetPointC()
    {
        return _pointC;
    }

    internal void SetPointC(MarkCandidate point)
    {
        _pointC = point;
    }

    internal MarkCandidate GetPointD()
    {
        return _pointD;
    }

    internal void SetPointD(MarkCandidate point)
    {
        _pointD = point;
    }

    internal MarkCandidate GetPointE()
    {
        return _pointE;
    }

    internal void SetPointE(MarkCandidate point)
    {
        _pointE = point;
    }

    internal RotationPointPosition GetRotationPoint()
    {
        return _rotationPoint;
    }

    internal void SetRotationPoint(RotationPointPosition position)
    {
        _rotationPoint = position;
    }

    internal float GetAngle()
    {
        return _angle;
    }

    internal void SetAngle(float angle)
    {
        _angle = angle;
    }

    /// <summary>
    /// Point A is not included, and the order is B, C, E, D, so a caller walking the list gets that
    /// sequence. Any point that was never set appears as its type's default value.
    /// </summary>
    internal List<MarkCandidate> GetPoints()
    {
        return new List<MarkCandidate>(4) { GetPointB(), GetPointC(), GetPointE(), GetPointD() };
    }
}
