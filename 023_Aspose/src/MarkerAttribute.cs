/*
 * Attribute type with no members, itself tagged with the Marker attribute.
 */
using System;

[Marker]
internal sealed class MarkerAttribute : Attribute
{
}
