using System;

/// <summary>
/// AllowMultiple lets one class or struct carry several labels, each read through GetLabel.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
internal sealed class CssNameAttribute : Attribute
{
  private string label;

  /// <summary>
  /// Initializes a new instance of this attribute class
  /// with a specific value.
  /// </summary>
  /// <param name="label">The label this attribute holds.</param>
  public CssNameAttribute(string label)
  {
    SetLabel(label);
  }

  /// <summary>
  /// Gets the label this attribute holds.
  /// </summary>
  public string GetLabel()
  {
    return this.label;
  }

  private void SetLabel(string value)
  {
    this.label = value;
  }
}
