/*
 * Attribute for classes and interfaces carrying one string, which is set only by the constructor,
 * because the setter is private, and read back with GetValue.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
internal sealed class StringValueAttribute : Attribute
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private string _value;

  public StringValueAttribute(string value)
  {
    this.SetValue(value);
  }

  public string GetValue()
  {
    return this._value;
  }

  private void SetValue(string value)
  {
    this._value = value;
  }
}
