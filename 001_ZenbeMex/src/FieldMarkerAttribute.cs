/*
 * Marker attribute with no data, allowed on properties, fields and parameters and not inherited.
 */
using System;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, Inherited = false)]
internal sealed class FieldMarkerAttribute
    : System.Attribute
{
  public FieldMarkerAttribute()
  {
  }
}
