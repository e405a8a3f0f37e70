/*
 * Registers three property descriptors at construction: an int level, a nullable bool and a
 * nullable double. Each descriptor pairs a getter and a setter with its value type and two name
 * strings, and every name is either empty or taken from the string table.
 */
using System;

internal sealed partial class PropertyBindings : ResourceContainer
{
    private int level = 0;
    private bool? enabled = null;
    private double? ratio = null;

    public PropertyBindings()
    {
        items.Add(new PropertyDescriptor(new PropertyGetter<object>(GetLevel), new Action<object>(SetLevel), typeof(int), new string[] { StringTable.szd(1625646693), StringTable.szd(1625626809) }));
        items.Add(new PropertyDescriptor(new PropertyGetter<object>(EnabledValue), new Action<object>(EnabledValue), typeof(bool?), new string[] { string.Empty, StringTable.szd(1625646675) }));
        items.Add(new PropertyDescriptor(new PropertyGetter<object>(RatioValue), new Action<object>(RatioValue), typeof(double?), new string[] { string.Empty, StringTable.szd(1625646667) }));
    }
}
