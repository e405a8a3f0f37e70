/*
 * Marks classes with a kind plus values or sections; both constructors discard their arguments,
 * which survive only as attribute metadata.
 */
using System;

[AttributeUsage(AttributeTargets.Class)]
internal sealed class TypeOptionsAttribute : Attribute
{
    public TypeOptionsAttribute(byte kind, params int[] values)
    {
    }

    public TypeOptionsAttribute(FormatKind kind, params FormatSection[] sections)
    {
    }
}
