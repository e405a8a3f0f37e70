/*
 * Holds a label and three integers and registers each of them as a BindingDescriptor in adhe. Each
 * descriptor pairs boxed getter and setter wrappers with the value type and a one-element name
 * array. Label is passed through ByteOrderMark.NormalizeBom on every set and every get, and the
 * getter stores the normalized result back in the field.
 */
using System;

internal sealed class ResourceBindings : SettingsBase
{
    private string label;
    private int priority;
    private int order;
    private int level;

    public ResourceBindings()
    {
        // The order of these four registrations fixes the order of the entries in adhe.
        adhe.Add(new BindingDescriptor(new Provider<object>(GetLabelValue), new Action<object>(SetLabelValue), typeof(string), new[] { StringTable.DecodeString(2109505418) }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetPriorityValue), new Action<object>(SetPriorityValue), typeof(int), new[] { StringTable.DecodeString(2109651560) }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetOrderValue), new Action<object>(SetOrderValue), typeof(int), new[] { StringTable.DecodeString(2109580283) }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetLevelValue), new Action<object>(SetLevelValue), typeof(int), new[] { StringTable.DecodeString(2109651349) }));
    }

    public string Label
    {
        get
        {
            label = ByteOrderMark.NormalizeBom(label);
            return label;
        }

        set => label = ByteOrderMark.NormalizeBom(value);
    }

    public int GetPriority()
    {
        return priority;
    }

    public void SetPriority(int value)
    {
        priority = value;
    }

    public int GetOrder()
    {
        return order;
    }

    public void SetOrder(int value)
    {
        order = value;
    }

    public int GetLevel()
    {
        return level;
    }

    public void SetLevel(int value)
    {
        level = value;
    }

    private object GetLabelValue()
    {
        return Label;
    }

    private void SetLabelValue(object value)
    {
        Label = (string) value;
    }

    private object GetPriorityValue()
    {
        return GetPriority();
    }

    /// <summary>
    /// The object wrappers cast directly. A boxed value of another type throws
    /// InvalidCastException, and null passed to an integer setter throws NullReferenceException on
    /// unboxing.
    /// </summary>
    private void SetPriorityValue(object value)
    {
        SetPriority((int) value);
    }

    private object GetOrderValue()
    {
        return GetOrder();
    }

    private void SetOrderValue(object value)
    {
        SetOrder((int) value);
    }

    private object GetLevelValue()
    {
        return GetLevel();
    }

    private void SetLevelValue(object value)
    {
        SetLevel((int) value);
    }
}
