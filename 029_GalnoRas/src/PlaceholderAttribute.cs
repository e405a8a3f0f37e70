/*
 * An empty attribute class with no members, itself marked with MarkerAttribute2.
 */
using System;

[MarkerAttribute2]
internal sealed class PlaceholderAttribute : Attribute
{
}
