using System;

/// <summary>
/// A registered property of a ResourceContainer: how to read and write it, its value type and its names.
/// </summary>
internal sealed class PropertyDescriptor
{
    private readonly PropertyGetter<object> getter;
    private readonly Action<object> setter;
    private readonly Type type;
    private readonly string[] names;

    public PropertyDescriptor(PropertyGetter<object> getter, Action<object> setter, Type type, string[] names)
    {
        this.getter = getter;
        this.setter = setter;
        this.type = type;
        this.names = names;
    }
}
