/*
 * Memberless marker attribute for properties, fields and parameters, not inherited.
 */
using System;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, Inherited = false)]
internal sealed class PropertyFieldParameterAttribute : System.Attribute
{
}
