/*
 * Extends a polygon entity with a weight and a second 3D point, both filled from parsed value
 * lists by Initialize and compared by value in Equals.
 */
using System.Collections.Generic;
using ZenviNor.Primitives;

internal sealed class WeightedPoint : PolygonBase
{
    private Point3D _point3D;
    private float _floatValue;

    public float GetWeight()
    {
        return _floatValue;
    }

    public void SetWeight(float value)
    {
        _floatValue = value;
    }

    public Point3D GetPosition3()
    {
        return _point3D;
    }

    public void SetPosition3(Point3D point)
    {
        _point3D = point;
    }

    public override string GetTypeName()
    {
        return "Original2DMidEnd";
    }

    public override void Initialize(string entityStr, List<int> intValues, List<float> floatValues, List<string> stringValues)
    {
        base.Initialize(entityStr, intValues, floatValues, stringValues);
        // Needs at least ten floats: indices 0–2 give the base position, 3 gives the weight, and
        // 7–9 give the second point; 4–6 are not read here.
        SetPosition(new Point3D(floatValues[0], floatValues[1], floatValues[2], 1d));
        _floatValue = floatValues[3];
        this._point3D = new Point3D(floatValues[7], floatValues[8], floatValues[9], 1d);
    }

    public override bool Equals(object value)
    {
        if (!base.Equals(value))
            return false;
        // Equal only when the base comparison passes, the other object is a WeightedPoint, and
        // both the weight and the second point match.
        return !(!(value is WeightedPoint other) || other == null) && (_point3D == other._point3D && _floatValue == other._floatValue);
    }

    public override int GetHashCode()
    {
        // Keeps the base hash, so objects that Equals treats as equal still hash alike.
        return base.GetHashCode();
    }
}
