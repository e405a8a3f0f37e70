/*
 * Attribute class with no members, itself tagged Marker, carrying no data.
 */
using System;

[Marker]
internal sealed class MarkerAttribute : System.Attribute
{
    public MarkerAttribute()
    {
    }
}
