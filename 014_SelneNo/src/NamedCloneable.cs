/*
 * Base for objects with a settable name and an abstract key name and code; cloning copies fields
 * shallowly, so clones share referenced objects.
 */
using System;

internal abstract class NamedCloneable : ICloneable
{
    private string name;

    public abstract string GetKeyName();

    public abstract int GetKeyCode();

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
    }

    public virtual NamedCloneable CloneShallow()
    {
        return MemberwiseClone() as NamedCloneable;
    }

    object ICloneable.Clone()
    {
        return CloneShallow();
    }
}
