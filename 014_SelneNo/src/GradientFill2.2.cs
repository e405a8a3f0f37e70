/*
 * Holds gradient data filled by Load from a float list: start color (0–2), end color (3–5),
 * direction (6–8), scale (9) and, when present, start and end angles (10–11). Magnitude is stored
 * at load time as the distance from (0,0,0,1) to the direction, and GetNormalizedDirection divides
 * by it. Write shifts the start color by the insert position. Equals adds a comparison of the
 * gradient fields to the base check.
 */
using System;
using System.Collections.Generic;

[LabelAttribute]
internal sealed class GradientFill2 : CadValueBase
{
    private float scale;
    private Vector4 startColor;
    private Vector4 endColor;
    private Vector4 direction;
    private string name;
    private float magnitude;
    private float startAngle;
    private float endAngle;
    private bool closed;
    private System.Collections.Generic.List<Point3D> points = new System.Collections.Generic.List<Point3D>();

    public Vector4 GetStartColor() { return startColor; }
    public void SetStartColor(Vector4 value) { startColor = value; }
    public float GetStartAngle() { return startAngle; }
    public void SetStartAngle(float value) { startAngle = value; }
    public float GetEndAngle() { return endAngle; }
    public void SetEndAngle(float value) { endAngle = value; }
    public Vector4 GetEndColor() { return endColor; }
    public void SetEndColor(Vector4 value) { endColor = value; }
    public Vector4 GetDirection() { return direction; }
    public void SetDirection(Vector4 value) { direction = value; }
    public string GetName() { return name; }
    public void SetName(string value) { name = value; }
    public float GetMagnitude() { return magnitude; }
    public void SetMagnitude(float value) { magnitude = value; }
    public float GetScale() { return scale; }
    public void SetScale(float value) { scale = value; }
    /// <summary>
    /// Divides x, y and z by the stored magnitude, so a direction of (3,4,0) with magnitude 5 gives
    /// (0.6,0.8,0,1). A zero magnitude yields float NaN or infinity.
    /// </summary>
    public Vector4 GetNormalizedDirection() { return new Vector4(GetDirection().GetX() / GetMagnitude(), GetDirection().GetY() / GetMagnitude(), GetDirection().GetZ() / GetMagnitude(), 1f); }

    public override string GetTypeKey() { return StringTable.GetString(1522663988); }

    public bool IsClosed() { return closed; }
    public void SetClosed(bool value) { closed = value; }

    public System.Collections.Generic.List<Point3D> GetPoints() { return points; }
    public void SetPoints(System.Collections.Generic.List<Point3D> value) { points = value; }

    public override void Load(string key, System.Collections.Generic.List<int> ints, System.Collections.Generic.List<float> floats, System.Collections.Generic.List<string> strings)
    {
        base.Load(key, ints, floats, strings);
        // At least 10 floats are required; with fewer, the List indexer throws
        // ArgumentOutOfRangeException.
        startColor = new Vector4(floats[0], floats[1], floats[2], 1f);
        endColor = new Vector4(floats[3], floats[4], floats[5], 1f);
        direction = new Vector4(floats[6], floats[7], floats[8], 1f);
        scale = floats[9];
        // Angles are read only when there are 12 or more floats. Otherwise they cover a full
        // circle, from 0 to 2π.
        if (floats.Count > 11)
        {
            startAngle = floats[10];
            endAngle = floats[0xb];
        }
        else
        {
            startAngle = 0f;
            endAngle = (float)System.Math.PI * 2;
        }
        magnitude = (float)Vector4.Distance(new Vector4(0f, 0f, 0f, 1f), direction);
    }
    public override void Write(InsertEntity insert)
    {
        base.Write(insert);
        // Only the start color is moved, by adding the insert position's x, y and z to its
        // components.
        startColor.SetX(startColor.GetX() + (float)insert.GetPosition().GetX());
        startColor.SetY(startColor.GetY() + (float)insert.GetPosition().GetY());
        startColor.SetZ(startColor.GetZ() + (float)insert.GetPosition().GetZ());
    }
    protected override string FormatValue(object value)
    {
        // Forward maps to one string and every other Direction2 value to another; other value
        // types fall back to the base.
        if (value is Direction2)
        {
            if ((Direction2)value != Direction2.Forward)
            {
                return StringTable.GetString(1522679246);
            }
            return StringTable.GetString(1523047406);
        }
        return base.FormatValue(value);
    }

    public override bool Equals(object obj)
    {

        if (!base.Equals(obj))
        {
            return false;
        }
        GradientFill2 other = obj as GradientFill2;
        if (other == null)
        {
            return false;
        }

        // The closed flag and the points list do not take part in equality.
        if (scale == other.scale
            && startColor == other.startColor
            && endColor == other.endColor
            && direction == other.direction
            && name == other.name
            && magnitude == other.magnitude
            && startAngle == other.startAngle
            && endAngle == other.endAngle
            )
        {
            return true;
        }
        return false;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
