/*
 * Reports its source and target Type and whether given types are accepted in either direction.
 */
using System;

internal interface IConversionCapability
{
  bool CanConvertFrom(Type p0);

  bool CanConvertTo(Type p0);

  Type SourceType();

  Type TargetType();
}
