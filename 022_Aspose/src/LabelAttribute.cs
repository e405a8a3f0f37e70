/*
 * Attribute that carries one optional label string, set by constructor or property, and can be
 * placed on any target.
 */
using System;

[AttributeUsage(AttributeTargets.All)]
internal sealed class LabelAttribute : Attribute
{
  string label;

  public LabelAttribute()
  {
  }

  public LabelAttribute(string a) => this.label = a;

  public string Label
  {
    get => this.label;
    set => this.label = value;
  }
}
