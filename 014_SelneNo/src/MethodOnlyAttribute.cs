/*
 * Marker attribute allowed once per method and not inherited by overrides.
 */
using System;

[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
internal sealed class MethodOnlyAttribute : Attribute
{
}
