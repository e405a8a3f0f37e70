/*
 * A color entry that reports the type name VIEWPORT and carries a start point, an end point, a
 * scale, a relative flag and child points. ReadData fills the points and scale from the float list
 * after the base class has read it. Translate shifts the start point by the manager's origin, and
 * Equals adds the two points to the base comparison.
 */
using System;
using System.Collections.Generic;

[Tag]
internal sealed class SceneSegment : ColorEntry
{
    private Vector4D startPoint;

    private Vector4D endPoint;

    private double scale = 0;

    private bool isRelative = false;
    private List<PointD3> children = new List<PointD3>();

    #region Getters and setters

    public SceneSegment()
    {
    }

    public Vector4D StartPoint()
    {
        return this.startPoint;
    }

    public void StartPoint(Vector4D value)
    {
        this.startPoint = value;
    }

    public Vector4D EndPoint()
    {
        return this.endPoint;
    }

    public void EndPoint(Vector4D value)
    {
        this.endPoint = value;
    }

    public double Scale()
    {
        return this.scale;
    }

    public void Scale(double value)
    {
        this.scale = value;
    }

    #endregion

    public override string GetTypeName()
    {
        return "VIEWPORT";
    }

    public bool IsRelative()
    {
        return this.isRelative;
    }

    public void IsRelative(bool value)
    {
        this.isRelative = value;
    }

    public List<PointD3> Children()
    {
        return this.children;
    }

    public void Children(List<PointD3> value)
    {
        this.children = value;
    }

    public override void ReadData(string s, List<int> codes, List<float> data, List<string> t)
    {
        base.ReadData(s, codes, data, t);

        // Needs at least six floats: the first three give the start point and the next three the
        // end point, each with w = 1. The value at index 6 is not read here, and scale comes from
        // index 7 only when present.
        this.startPoint = new Vector4D(data[0], data[1], data[2], 1);
        this.endPoint = new Vector4D(data[3], data[4], data[5], 1);

        if (data.Count > 7)
        {
            this.scale = data[7];
        }
    }

    public override void Translate(DwgPropertyObject mgr)
    {
        base.Translate(mgr);
        // Only the start point moves; the end point keeps its coordinates.
        this.startPoint.SetX(this.startPoint.GetX() + mgr.GetOrigin().X);
        this.startPoint.SetY(this.startPoint.GetY() + mgr.GetOrigin().Y);
        this.startPoint.SetZ(this.startPoint.GetZ() + mgr.GetOrigin().Z);
    }

    protected override string DescribeDirection(object enumVal)
    {
        // Forward becomes "+" and any other Direction an empty string, while non-Direction values
        // go to the base.
        if (!(enumVal is Direction))
        {
            return base.DescribeDirection(enumVal);
        }

        if (enumVal is Direction && ((Direction)enumVal) == Direction.Forward)
        {
            return "+";
        }

        return string.Empty;
    }

    public override bool Equals(object obj)
    {
        if (!base.Equals(obj))
        {
            return false;
        }

        SceneSegment cell;
        if ((cell = obj as SceneSegment) == null)
        {
            return false;
        }

        // Scale, the relative flag and the children do not take part in equality.
        return this.startPoint == cell.startPoint && this.endPoint == cell.endPoint;
    }

    public override int GetHashCode()
    {
        // Any two objects equal here already pass base.Equals, so reusing the base hash needs no
        // extra fields.
        return base.GetHashCode();
    }
}
