/*
 * Declares a marker attribute with no members for fields, properties, parameters and return
 * values, and it is not inherited.
 */
using System;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.ReturnValue | AttributeTargets.Parameter, Inherited = false)]
internal sealed class PlainValueAttribute : Attribute
{
}
