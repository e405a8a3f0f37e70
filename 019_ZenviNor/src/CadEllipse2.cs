/*
 * Holds one ellipse entity read from a list of floats. Initialize fills center, normal, major axis
 * and ratio, and takes start and end parameters when present or a full turn otherwise. It derives
 * the axis length as the major axis's distance from the origin. Insertion moves only the center,
 * and equality compares the geometric fields and layer after the base check.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.Primitives;

internal sealed class CadEllipse2 : ResultHolderBase
{
private float axisRatio;
private Point3D center;
private Point3D normal;
private Point3D majorAxis;
private string layer;
private float majorAxisLength;
private float startParameter;
private float endParameter;
private bool isHidden;
/// <summary>
/// Not compared by Equals, and neither is isHidden.
/// </summary>
private List<Vector3D2> attributes = new List<Vector3D2>();
public CadEllipse2()
{}
public Point3D GetCenter()
{return this.center;}
public void SetCenter(Point3D value)
{center = value;}
public float GetStartParameter()
{return this.startParameter;}
public void SetStartParameter(float value)
{startParameter = value;}
public float GetEndParameter()
{return this.endParameter;}
public void SetEndParameter(float value)
{endParameter = value;}
public Point3D GetNormal()
{return this.normal;}
public void SetNormal(Point3D value)
{normal = value;}
public Point3D GetMajorAxis()
{return this.majorAxis;}
public void SetMajorAxis(Point3D value)
{majorAxis = value;}
public string GetLayer()
{return this.layer;}
public void SetLayer(string value)
{layer = value;}
public float GetMajorAxisLength()
{return this.majorAxisLength;}
public void SetMajorAxisLength(float value)
{majorAxisLength = value;}
public float GetAxisRatio()
{return this.axisRatio;}
public void SetAxisRatio(float value)
{axisRatio = value;}
public Point3D GetNormalizedMajorAxis()
{return new Point3D(GetMajorAxis().X / GetMajorAxisLength(), GetMajorAxis().Y / GetMajorAxisLength(), GetMajorAxis().Z / GetMajorAxisLength(), 1d);}
[System.Runtime.CompilerServices.SpecialName]
public override string GetTypeName()
{return "Image";}
public bool GetIsHidden()
{return this.isHidden;}
public void SetIsHidden(bool value)
{isHidden = value;}
public List<Vector3D2> GetAttributes()
{return this.attributes;}
public void SetAttributes(List<Vector3D2> value)
{attributes = value;}
public override void Initialize(string name, List<int> intValues, List<float> floatValues, List<string> stringValues)
{
base.Initialize(name, intValues, floatValues, stringValues);
// Expects at least ten floats: indices 0–2 center, 3–5 normal, 6–8 major axis, 9 ratio.
center = new Point3D(floatValues[0], floatValues[1], floatValues[2], 1d);
normal = new Point3D(floatValues[3], floatValues[4], floatValues[5], 1d);
majorAxis = new Point3D(floatValues[6], floatValues[7], floatValues[8], 1d);
axisRatio = floatValues[9];
// With at least twelve floats, indices 10 and 11 give the start and end parameters.
if (floatValues.Count > 11)
{
startParameter = floatValues[10];
endParameter = floatValues[11];

}else{
{startParameter = 0;
// Without explicit parameters the ellipse covers a full sweep from 0 to 2π.
endParameter = 2 * 3.14159274F;
}}
// Computed from the raw axis vector, so it must follow the majorAxis assignment above.
majorAxisLength = (float) Point3D.Distance(new Point3D(0, 0, 0, 1d), majorAxis);
}
public override void OnInsert(CadInsertObject insert)
{
base.OnInsert(insert);
// Only the center is translated; normal, major axis and parameters keep their values.
center.X += (float) insert.InsertionPoint.X;
center.Y += (float) insert.InsertionPoint.Y;
center.Z += (float) insert.InsertionPoint.Z;
}
protected override string FormatValue(object value)
{if (value is TraversalOrder)
{return (TraversalOrder)value == TraversalOrder.Forward ? "F" : "T";}
return base.FormatValue(value);
}
public override bool Equals(object obj)
{
CadEllipse2 other;
if (!base.Equals(obj))
return false;
CadEllipse2 candidate = obj as CadEllipse2;
if (candidate != null)
other = candidate;
else
return false;
return axisRatio == other.axisRatio && center == other.center && normal == other.normal && majorAxis == other.majorAxis && layer == other.layer && majorAxisLength == other.majorAxisLength && startParameter == other.startParameter && endParameter == other.endParameter;}
public override int GetHashCode()
{return base.GetHashCode();}
}
