/*
 * Stores a name, a nullable index and a Descriptor2 behind plain get/set pairs. Private
 * object-typed wrappers cast each value to and from its field type, so passing a value of another
 * type to a wrapper setter makes the cast throw.
 */
using System;

/// <summary>
/// Holds a name, an optional index and a descriptor.
/// </summary>
internal sealed class OptionHolder : ElementContainer
{
    private string name;
    private int? index;
    private Descriptor2 descriptor;

    public string GetName() => name;

    public void SetName(string value) => name = value;

    public int? GetIndex() => index;

    public void SetIndex(int? value) => index = value;

    public Descriptor2 GetDescriptor() => descriptor;

    public void SetDescriptor(Descriptor2 value) => descriptor = value;

    private object GetNameObject() => GetName();

    private void SetNameObject(object value) => SetName((String) value);

    private object GetIndexObject() => GetIndex();

    /// <summary>
    /// A null object becomes a null index, and a boxed int unboxes to int?.
    /// </summary>
    private void SetIndexObject(object value) => SetIndex((int?) value);

    private object GetDescriptorObject() => GetDescriptor();

    private void SetDescriptorObject(object value) => SetDescriptor((Descriptor2) value);
}
