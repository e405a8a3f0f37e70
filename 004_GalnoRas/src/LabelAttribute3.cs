/*
 * Attribute that stores a text label on a class, struct or interface. Several may be applied to
 * one type. The parameterless constructor stores an empty string instead of leaving the label
 * null.
 */
using System;
using System.Diagnostics;

/// <summary>Attaches a text label to a type.</summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface, AllowMultiple = true)]
internal sealed class LabelAttribute3 : Attribute
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private string value;

  public LabelAttribute3()
  {
    this.SetValue("");
  }

  public LabelAttribute3(string value)
  {
    this.SetValue(value);
  }

  /// <summary>Gets the label.</summary>
  /// <returns>The label.</returns>
  public string Value()
  {
    return this.value;
  }

  private void SetValue(string value)
  {
    this.value = value;
  }
}
