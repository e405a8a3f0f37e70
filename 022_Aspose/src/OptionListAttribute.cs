/*
 * Marker attribute for constructors, methods and properties; both constructors accept value lists
 * yet keep nothing.
 */
using System;

[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property)]
internal sealed class OptionListAttribute : Attribute
{
    public OptionListAttribute(params int[] values)
    {
    }

    public OptionListAttribute(params FormatSection[] sections)
    {
    }
}
