/*
 * Exposes through plain getters two point providers, a double, an array of child mesh elements and
 * a 3D position. None of its methods assign these private fields.
 */
using ZenviNor.Primitives;

internal sealed class ArcSegment3D : ContentBlock, ISpatialItem, IChildProvider
{
    private IPointProvider startPoint;
    
    private IPointProvider endPoint;
    
    private double arcValue;
    
    private IMeshElement[] children;
    
    private Point3D position;

    public IPointProvider GetStartPoint()
    {
        return startPoint;
    }

    public IPointProvider GetEndPoint()
    {
        return endPoint;
    }

    public double __na2fa27c23d0f2b061541abce()
    {
        return arcValue;
    }

    public IMeshElement[] GetChildren()
    {
        return children;
    }

    public Point3D GetPosition()
    {
        return position;
    }

    /// <summary>
    /// Ignores scope and lookup and always returns the constant 8.
    /// </summary>
    protected override int ReadValue(ContextScope scope, IStringLookup lookup)
    {
        return 8;
    }
}
