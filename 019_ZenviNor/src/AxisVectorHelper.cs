/// <summary>
/// Turns a dimensional entity's direction and its two optional reference lists into Vector34
/// values, and reads its magnitude. Each reader supplies a unit axis or unit length where data is
/// missing or zero.
/// </summary>
internal class AxisVectorHelper
{
    public static Vector34 ReadVector(IIfcDimensionalEntity entity)
    {
        ZenviNor.FileFormats.Ifc.IfcCollection<double> ratios = entity.GetDirection().GetDirectionRatios();
        return new Vector34(ratios[0], ratios[1], ratios[2]);
    }

    public static double ReadLengthOrDefault(IIfcDimensionalEntity entity)
    {
        // An exact zero magnitude is treated as unset, so callers get 1.0 instead. Any other
        // value, negative ones included, passes through unchanged.
        if (entity.GetMagnitude() == 0.0)
            return 1.0;
        return entity.GetMagnitude();
    }

    public static Vector34 ReadXAxis(IIfcDimensionalEntity entity)
    {
        Vector34 axis = ToVector(entity.GetSpatialRef());
        if (axis == null)
            axis = new Vector34(1.0, 0.0, 0.0);
        return axis;
    }

    public static Vector34 ReadYAxis(IIfcDimensionalEntity entity)
    {
        Vector34 axis = ToVector(entity.GetPlacementRef());
        if (axis == null)
            axis = new Vector34(0.0, 1.0, 0.0);
        return axis;
    }

    protected static Vector34 ToVector(IIfcDoubleList list)
    {
        // A null list means the reference is absent. ReadXAxis and ReadYAxis rely on this null to
        // substitute (1,0,0) or (0,1,0).
        if (list == null) return null;

        ZenviNor.FileFormats.Ifc.IfcCollection<double> values = list.GetValues();
        return new Vector34(values[0], values[1], values[2]);
    }
}
