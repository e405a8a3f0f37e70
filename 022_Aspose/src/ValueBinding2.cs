/*
 * Stores one value of type T0 and registers it in the inherited adhe list as a BindingDescriptor.
 * The descriptor's getter and setter box and unbox the value, and it also carries typeof(T0) and
 * two names from StringTable.
 */
using System;
using System.Collections.Generic;

internal sealed class ValueBinding2<T0> : SettingsBase
{
    private T0 value;

    public ValueBinding2()
    {
        Provider<object> a = null;
        Action<object> b = null;
        List<BindingDescriptor> g = adhe;

        if (a == null)
        {
            a = new Provider<object>(GetBoxedValue);
        }

        Provider<object> k = a;

        if (b == null)
        {
            b = new Action<object>(SetBoxedValue);
        }

        Action<object> l = b;
        Type m = typeof(T0);
        string[] c = new string[2];
        c[0] = StringTable.DecodeString(2109654961);
        c[1] = StringTable.DecodeString(2109500516);
        g.Add(new BindingDescriptor(k, l, m, c));
    }


    public T0 GetValue()
    {
        return value;
    }

    public void SetValue(T0 a)
    {
        value = a;
    }

    private Object GetBoxedValue()
    {
        return this.GetValue();
    }

    private void SetBoxedValue(Object a)
    {
        // Casting null to a value-type T0 throws, and an object of another type throws
        // InvalidCastException.
        this.SetValue((T0)a);
    }

}
