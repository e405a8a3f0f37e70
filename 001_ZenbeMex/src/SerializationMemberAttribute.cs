/*
 * Attribute allowed once per field or property, deriving from SerializationAttribute and carrying
 * no data.
 */
using System;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
internal sealed class SerializationMemberAttribute
    : SerializationAttribute
{
    public SerializationMemberAttribute() { }
}
