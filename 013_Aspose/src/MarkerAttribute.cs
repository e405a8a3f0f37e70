/*
 * Carries no data; the MarkerKind argument is accepted and discarded.
 */
using System;

[Marker]
internal sealed class MarkerAttribute : Attribute
{
    public MarkerAttribute()
    {
    }

    public MarkerAttribute(MarkerKind kind)
    {
    }
}
