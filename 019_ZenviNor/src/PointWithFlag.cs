/*
 * Pairs a 3D point with an enabled flag. Both are set only by the constructor because the setters
 * are private, so an instance does not change after creation.
 */
using ZenviNor.Primitives;

internal sealed class PointWithFlag
{
    private Point3D location;
    private bool enabled;


    internal PointWithFlag(Point3D point, bool isEnabled)
    {
        SetLocation(point);
        SetEnabled(isEnabled);
    }


    internal Point3D GetLocation()
    {
        var self = this;
        return self.location;
    }


    private void SetLocation(Point3D value)
    {
        location = value;
    }


    internal bool GetEnabled()
    {
        var self = this;
        return self.enabled;
    }


    private void SetEnabled(bool value)
    {
        enabled = value;
    }
}
