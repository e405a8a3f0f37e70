/*
 * Marker attribute that can be put once on a constructor; it carries no data.
 */
using System;

[AttributeUsage(AttributeTargets.Constructor, AllowMultiple = false)]
internal sealed class DefaultConstructorAttribute : Attribute
{
    public DefaultConstructorAttribute()
    {
    }
}
