/*
 * Attribute carrying one string, allowed several times on constructors, properties and methods.
 * Its value is set only by the constructor.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Method, AllowMultiple = true)]
internal sealed class TagAttribute : Attribute
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private string value;

  public TagAttribute(string value) => this.SetValue(value);

  public string GetValue() => this.value;

  private void SetValue(string value) => this.value = value;
}
