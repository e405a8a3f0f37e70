/*
 * Attribute allowed once per module that stores a single integer tag in a read-only field.
 */
using System;

[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
internal sealed class ModuleTagAttribute : Attribute
{
    public readonly int Tag;
    public ModuleTagAttribute(int tag)
    {
        this.Tag = tag;
    }
}
