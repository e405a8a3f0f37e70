/// <summary>
/// Keeps an optional integer and an optional double and registers each in the inherited entries
/// list as an ActionBinding of boxed getter, boxed setter, nullable type and a name from
/// StringTable. The boxed setters unbox through a nullable cast, so passing null clears the value,
/// while a boxed value of another type throws InvalidCastException.
/// </summary>
internal sealed class NullableSettings2 : PropertyContainer
{
    private int? intValue;

    private double? doubleValue;

    public NullableSettings2()
    {
        entries.Add(new ActionBinding(GetIntValueBoxed, SetIntValueBoxed, typeof(int?), new string[] { StringTable.GetString(1522740218) }));
        entries.Add(new ActionBinding(GetDoubleValueBoxed, SetDoubleValueBoxed, typeof(double?), new string[] { StringTable.GetString(1522740207) }));
    }

    public int? GetIntValue()
    {
        return intValue;
    }

    public void SetIntValue(int? a)
    {
        intValue = a;
    }

    public double? GetDoubleValue()
    {
        return doubleValue;
    }

    public void SetDoubleValue(double? a)
    {
        doubleValue = a;
    }

    private object GetIntValueBoxed()
    {
        return GetIntValue();
    }

    private void SetIntValueBoxed(object a)
    {
        SetIntValue((int?)a);
    }

    private object GetDoubleValueBoxed()
    {
        return GetDoubleValue();
    }

    private void SetDoubleValueBoxed(object a)
    {
        SetDoubleValue((double?)a);
    }
}
