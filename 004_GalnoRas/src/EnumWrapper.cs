/*
 * Wraps an Enum value, putting EnumSentinel.Value in its place when the argument is null.
 */
using System;

internal sealed partial class EnumWrapper : ValueWrapper
{
    private System.Enum enumValue = default(global::System.Enum);
    public EnumWrapper(System.Enum value)
        : this()
    {
        this.enumValue = value ?? (Enum)EnumSentinel.Value;
    }

    private enum EnumSentinel : int
    {
        Value = 0
    }
}
