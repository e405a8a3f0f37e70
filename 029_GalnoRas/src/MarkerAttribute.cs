/*
 * Defines an empty attribute class that applies itself to its own declaration.
 */
using System;

[Marker]
internal sealed class MarkerAttribute : Attribute
{ }
