/*
 * Stores a name, a format and its arguments. ToString combines the name, the format and
 * FormatArray's rendering of the arguments through a resource template.
 */
using System;

internal sealed class FormattedError : NamedBase
{
 private readonly string format;
 private readonly object[] arguments;
 public FormattedError(string name, string format, params object[] arguments) : base(name)
 {
  if (string.IsNullOrEmpty(format))
  {
   throw new System.ArgumentException(ResourceStrings2.GetString(-923678216));
  }
  // A call with no trailing arguments yields an empty array, which passes this check; only an
  // explicit null throws.
  if (arguments == null)
  {
   throw new System.ArgumentNullException(ResourceStrings2.GetString(-923678261));
  }
  this.format = format;
  this.arguments = arguments;
 }
 public override string ToString()
 {
  return string.Format(ResourceStrings2.GetString(-923678256), base.GetName(), this.format, FormatArray(this.arguments));
 }
}
