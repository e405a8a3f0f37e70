/*
 * A marker attribute for fields, properties and parameters, with Inherited set to false.
 */
using System;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter, Inherited = false)]
internal sealed class NoCopyAttribute : Attribute
{
}
