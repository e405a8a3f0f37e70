/*
 * Marker attribute with no members or data of its own.
 */
using System;

internal sealed class InternalMarkerAttribute : Attribute
{
    public InternalMarkerAttribute()
    {
    }
}
