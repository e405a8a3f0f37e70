/*
 * Data-free marker attribute for methods, applied at most once and not inherited.
 */
using System;

[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
internal sealed class MethodMarkerAttribute : Attribute
{
    public MethodMarkerAttribute()
    {
    }
}
