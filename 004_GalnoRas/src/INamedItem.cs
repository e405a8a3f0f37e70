/*
 * CSS at-rule value that also supplies a display name through GetDisplayName.
 */
using System;

internal interface INamedItem : AtRule, CssRule, ICssValue, IEquatable<AtRule>
{
  string GetDisplayName();
}
