/*
 * Empty attribute that can be applied at most once to a constructor.
 */
using System;

[AttributeUsage(AttributeTargets.Constructor, AllowMultiple = false)]
internal sealed class ConstructorMarkerAttribute : Attribute
{
}
