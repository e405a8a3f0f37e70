/*
 * Two-way object converter that reports which source types it accepts.
 */
using System;

internal interface ITypeConverter
{
  object Convert(object p0);

  object ConvertBack(object p0);

  bool CanConvertFrom(Type p0);
}
