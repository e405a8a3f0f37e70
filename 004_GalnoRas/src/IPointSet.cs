/// <summary>
/// Set with settable origin and target IMeasurable2 values, containment tests for points and point
/// arrays, minimum X and Y, area, subset and superset tests against another IPointSet, and a
/// redeclared Equals.
/// </summary>
internal interface IPointSet
{
    IMeasurable2 Origin();

    void SetOrigin(IMeasurable2 p0);

    IMeasurable2 Target();

    void SetTarget(IMeasurable2 p0);

    bool Contains(IMeasurable2 p0, IMeasurable2 p1);

    bool ContainsAll(IPointSet p0, IMeasurable2[] p1);

    double MinX();

    double MinY();

    double Area();

    bool IsSubsetOf(IPointSet p0);

    bool IsSupersetOf(IPointSet p0);

    bool Equals(object p0);
}
