/*
 * Declares the abstract shape operations that subclasses implement: containment and intersection
 * tests, transformation, origin and center points, reset and copying.
 */
using System.Drawing;
internal abstract class Geometry
{
    public abstract bool Contains(IAcceptanceRule shapeArg);
    public abstract void Apply(TransformMatrix visitor);
    public abstract PointF GetOrigin();
    public abstract PointF GetCenter();
    public abstract void Reset();
    public abstract Geometry Copy();
    public abstract bool Intersects(Geometry localLine);
}
