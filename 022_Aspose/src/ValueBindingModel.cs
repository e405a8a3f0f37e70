/*
 * Holds three settings, an int, a nullable bool and a nullable double, and registers each in the
 * inherited Bindings list. Each descriptor carries an object-typed getter, a setter, the setting's
 * type and two strings. The private adapter methods box on read and cast on write, so generic
 * binding code can reach the typed Get and Set methods.
 */
using System;

internal sealed class ValueBindingModel : SettingsBase
{
    private int intSetting;

    private bool? boolSetting;

    private double? doubleSetting;

    public ValueBindingModel()
    {
        Bindings.Add(new BindingDescriptor(
            new Provider<object>(GetIntSettingValue),
            new Action<object>(SetIntSettingValue),
            typeof(int),
            new string[2] { StringTable.DecodeString(2109649379), StringTable.DecodeString(2109649586) }));
        Bindings.Add(new BindingDescriptor(
            new Provider<object>(GetBoolSettingValue),
            new Action<object>(SetBoolSettingValue),
            typeof(bool?),
            new string[2] { string.Empty, StringTable.DecodeString(2109649389) }));
        Bindings.Add(new BindingDescriptor(
            new Provider<object>(GetDoubleSettingValue),
            new Action<object>(SetDoubleSettingValue),
            typeof(double?),
            new string[2] { string.Empty, StringTable.DecodeString(2109649173) }));
    }

    public int GetIntSetting()
    {
        return intSetting;
    }

    public void SetIntSetting(int value)
    {
        intSetting = value;
    }

    public bool? GetBoolSetting()
    {
        return boolSetting;
    }

    public void SetBoolSetting(bool? value)
    {
        boolSetting = value;
    }

    public double? GetDoubleSetting()
    {
        return doubleSetting;
    }

    public void SetDoubleSetting(double? value)
    {
        doubleSetting = value;
    }

    private object GetIntSettingValue()
    {
        return GetIntSetting();
    }

    private void SetIntSettingValue(object value)
    {
        // The unboxing cast throws for null or for a boxed value of any type other than int.
        SetIntSetting((int)value);
    }

    private object GetBoolSettingValue()
    {
        // A bool? without a value boxes to null, so callers see null for an unset setting.
        return GetBoolSetting();
    }

    private void SetBoolSettingValue(object value)
    {
        // Unlike the int setter, this one accepts null and clears the value.
        SetBoolSetting((bool?)value);
    }

    private object GetDoubleSettingValue()
    {
        return GetDoubleSetting();
    }

    private void SetDoubleSettingValue(object value)
    {
        SetDoubleSetting((double?)value);
    }
}
