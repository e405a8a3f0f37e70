/*
 * Declares a marker attribute with no members that can be applied only to fields.
 */
using System;

[AttributeUsage(AttributeTargets.Field)]
internal sealed class FieldMarkerAttribute : Attribute
{
}
