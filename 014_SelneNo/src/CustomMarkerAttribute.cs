/*
 * Empty attribute class, itself tagged with MarkerAttribute, carrying no data.
 */
using System;

[MarkerAttribute]
internal sealed class CustomMarkerAttribute : Attribute
{
}
