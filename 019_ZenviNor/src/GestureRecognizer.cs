/*
 * Classifies a polygon fed point by point as convex or concave and, while convex, finds its
 * winding. AddPoint skips repeated points, counts sign flips of each edge's x and y, and from the
 * third distinct point passes each edge to AddVector. AddVector compares the cross-product sign of
 * each edge pair with the first nonzero sign. Finish must follow the last point to add the turn
 * back into the first edge; once Concave, further points are ignored.
 */
using System;

/// <summary>
/// Tracks a sequence of points and decides whether they form a convex outline and in which direction it turns.
/// </summary>
internal sealed class GestureRecognizer {
    private Vector22 _priorPoint;
    private Vector22 _lastPoint;
    private Vector22 _previousVector;
    private Vector22 _lastVector;
    private Vector22 _firstVector;
    private int _pointCount;
    private int _sign;
    private ConvexityState _state;
    private WindingDirection _direction;
    private int _xChanges;
    private int _yChanges;
    private int _lastSignX;
    private int _lastSignY;

    public GestureRecognizer() {
        _state = ConvexityState.Convex;
        _direction = WindingDirection.Unknown;
        _yChanges = 0;
        _xChanges = 0;
        // Two lies outside SignOf's 0 or 1, so the first edge counts as one change on each axis; a
        // square then reaches exactly three x changes.
        _lastSignY = 2;
        _lastSignX = 2;
    }

    /// <summary>
    /// Zero counts with positives, so only negative components flip the sign.
    /// </summary>
    public static int SignOf(float value) {
        return value < 0f ? 1 : 0;
    }

    public static bool AreNear(float first, float second) {
        if (!MathUtil2.IsFinite(first) || !MathUtil2.IsFinite(second)) {
            return false;
        }

        int firstBits = MathUtil2.ToOrderedInt(first);
        int secondBits = MathUtil2.ToOrderedInt(second);
        // Non-finite values are never near; finite ones are near when their MathUtil2.ToOrderedInt
        // forms differ by less than 16.
        return firstBits < secondBits + 16 && secondBits < firstBits + 16;
    }

    public ConvexityState GetState() {
        return _state;
    }

    public WindingDirection GetDirection() {
        return _direction;
    }

    public void AddPoint(Vector22 point) {
        if (_state == ConvexityState.Concave) {
            return;
        }

        if (_pointCount == 0) {
            _lastPoint = point;
            _pointCount++;
            return;
        }

        Vector22 vector = point - _lastPoint;
        // Zero-length edges leave every count and point unchanged.
        if (vector.X != 0f || vector.Y != 0f) {
            _priorPoint = _lastPoint;
            _lastPoint = point;
            _pointCount++;
            if (_pointCount == 2) {
                // The first edge has no predecessor, so no turn is checked; it is kept for Finish.
                _firstVector = _lastVector = vector;
            } else {
                AddVector(vector);
            }

            int signX = SignOf(vector.X);
            int signY = SignOf(vector.Y);
            if (signX != _lastSignX) {
                _xChanges++;
            }

            if (signY != _lastSignY) {
                _yChanges++;
            }

            _lastSignX = signX;
            _lastSignY = signY;
            // More than three flips on either axis marks the outline concave.
            if (_xChanges > 3 || _yChanges > 3) {
                _state = ConvexityState.Concave;
            }
        }
    }

    public void Finish() {
        // Needs at least three distinct points; it checks the turn from the last edge into the
        // first edge.
        if (_pointCount > 2) {
            AddVector(_firstVector);
        }
    }

    private void AddVector(Vector22 vector) {
        _previousVector = _lastVector;
        _lastVector = vector;
        float cross = Vector22.Cross(_previousVector, _lastVector);
        float smallest = Math.Min(_lastPoint.X, Math.Min(_lastPoint.Y, Math.Min(_priorPoint.X, _priorPoint.Y)));
        // A magnitude scale of the two latest points, so a cross product too small to change it
        // counts as no turn: with largest 1000 and cross 0.00001, sign is 0.
        float largest = Math.Max(Math.Max(_lastPoint.X, Math.Max(_lastPoint.Y, Math.Max(_priorPoint.X, _priorPoint.Y))), -smallest);
        int sign = AreNear(largest, largest + cross) ? 0 : MathUtil2.Sign(cross);
        // The first nonzero sign fixes the winding: +1 Clockwise, -1 CounterClockwise.
        if (_sign == 0) {
            _sign = sign;
            if (sign == 1) {
                _direction = WindingDirection.Clockwise;
            } else if (sign == -1) {
                _direction = WindingDirection.CounterClockwise;
            }
        } else if (sign != 0 && _sign != sign) {
            // A later nonzero sign that disagrees marks the outline concave and clears the
            // winding.
            _state = ConvexityState.Concave;
            _direction = WindingDirection.Unknown;
        }
    }
}
