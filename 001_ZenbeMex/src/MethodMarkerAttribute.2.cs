/*
 * Empty marker attribute that may be applied only to methods and is not inherited by overriding
 * methods.
 */
using System;

[AttributeUsage(AttributeTargets.Method, Inherited = false)]
internal sealed class MethodMarkerAttribute
    : Attribute
{
}
