/*
 * Exposes two properties, an int and a list of doubles. Each is registered as a descriptor whose
 * getter and setter are the mlk or mll method group, under a name taken from the string table.
 */
using System;
using System.Collections.Generic;

internal sealed partial class NumericAttributeSet : ResourceContainer, IPropertyHolder
{
    private int number;
    private List<double> numbers;
    public NumericAttributeSet()
    {
        items.Add(new PropertyDescriptor(new PropertyGetter<object>(mlk), new Action<object>(mlk), typeof(int), new string[] { StringTable.szd(1625570672) }));
        items.Add(new PropertyDescriptor(new PropertyGetter<object>(mll), new Action<object>(mll), typeof(List<double>), new string[] { StringTable.szd(1625633601) }));
    }
}
