/*
 * Registers one property descriptor for a nullable int, with agfa as getter and wwo as setter.
 */
using System;
internal sealed partial class NullableIntegerBinding: ResourceContainer
{
    private int? value;
    public NullableIntegerBinding()
    {
        this.items.Add(new PropertyDescriptor(new PropertyGetter<object>(this.agfa), new Action<object>(this.wwo), typeof(int?), new string[] {StringTable.szd(1625628405)}));
    }
}
