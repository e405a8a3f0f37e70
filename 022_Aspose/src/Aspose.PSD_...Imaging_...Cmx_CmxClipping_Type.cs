/*
 * Exposes an integer threshold to the SettingsBase binding list: the constructor registers one
 * descriptor whose get and set delegates box and unbox Threshold as type int.
 */
using System;
using System.Collections.Generic;

internal sealed class ThresholdSetting : SettingsBase
{
    public ThresholdSetting()
    {
        List<BindingDescriptor> categories = base.adhe;
        Provider<object> get = new Provider<object>(this.GetThresholdValue);
        Action<object> set = new Action<object>(this.SetThresholdValue);
        Type typeFromHandle = typeof(int);
        string[] fields = new string[]
        {
            StringTable.DecodeString(2109649763),
            string.Empty
        };
        categories.Add(new BindingDescriptor(get, set, typeFromHandle, fields));
    }

    public int Threshold
    {
        get
        {
            return this.threshold;
        }
        set
        {
            this.threshold = value;
        }
    }

    private object GetThresholdValue()
    {
        return this.Threshold;
    }

    private void SetThresholdValue(object value)
    {
        // A boxed value that is not an int throws InvalidCastException, and null throws
        // NullReferenceException.
        this.Threshold = (int)value;
    }

    private int threshold;
}
