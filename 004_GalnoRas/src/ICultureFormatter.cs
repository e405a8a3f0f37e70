/*
 * Localises a string, optionally against an explicitly passed CultureInfo.
 */
using System.Globalization;

internal interface ICultureFormatter
{
  string Localize(string p0);

  string LocalizeWithCulture(string p0, CultureInfo p1);
}
