/*
 * Settings object that exposes one int and one double to the base class's binding list, each
 * through boxed getter and setter delegates.
 */
using System;

internal sealed class NumericSettings : SettingsBase
{
    private int id;
    private double weight;

    public NumericSettings()
    {
        // Each binding pairs a getter, a setter, the value type and a name array whose second
        // entry is empty.
        this.bindings.Add(new BindingDescriptor(
            new Provider<object>(this.GetIntBoxed),
            new Action<object>(this.SetIntBoxed),
            typeof(int),
            new string[] { StringTable.DecodeString(2109649496), string.Empty }));
        this.bindings.Add(new BindingDescriptor(
            new Provider<object>(this.GetDoubleBoxed),
            new Action<object>(this.SetDoubleBoxed),
            typeof(double),
            new string[] { StringTable.DecodeString(2109649479), string.Empty }));
    }

    public int GetIntSetting()
    {
        return id;
    }

    public void SetIntSetting(int value)
    {
        this.id = value;
    }

    public double GetDoubleSetting()
    {
        return weight;
    }

    public void SetDoubleSetting(double value)
    {
        this.weight = value;
    }

    private object GetIntBoxed()
    {
        return GetIntSetting();
    }

    private void SetIntBoxed(object value)
    {
        // Unboxing needs exactly a boxed int, so a boxed long or double throws
        // InvalidCastException; the double setter likewise throws for anything but a boxed double.
        SetIntSetting((int)value);
    }

    private object GetDoubleBoxed()
    {
        return GetDoubleSetting();
    }

    private void SetDoubleBoxed(object value)
    {
        SetDoubleSetting((double)value);
    }
}
