/// <summary>
/// Describes a three-dimensional extent through minimum and maximum Point3D values, with a validity
/// check and a Contains test that takes a single double.
/// </summary>
[Label]
internal interface IBoundsInfo
{
    Point3D GetMin();
    Point3D GetMax();
    bool IsValid();
    bool Contains(double value);
}
