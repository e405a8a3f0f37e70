/*
 * Empty marker attribute for fields, properties, parameters and return values, not inherited.
 */
using System;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.ReturnValue, Inherited = false)]
internal sealed class ExcludedMemberAttribute : Attribute
{
}
