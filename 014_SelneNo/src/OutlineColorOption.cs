/*
 * Describes the outline-color style property. It reports its CSS property id, is always enabled,
 * defaults to the solid value, and resolves names through a shared static registry with one entry
 * mapped to that value.
 */
using System.Runtime.CompilerServices;

internal sealed class OutlineColorOption : OutlineStyleBase
{
  private static NamedDictionary<ValueCodeBase> values;

  [SpecialName]
  public override string GetLabel()
  {
    return StringTable.GetString(1522936603);
  }

  [SpecialName]
  public override CssProperty2 GetPropertyId()
  {
    return CssProperty2.OutlineColor;
  }

  [SpecialName]
  public override bool IsEnabled()
  {
    return true;
  }

  public override ValueCodeBase GetDefaultValue()
  {
    return CssValues.CssValueSet.Solid;
  }

  protected override NamedDictionary<ValueCodeBase> GetValueRegistry()
  {
    return OutlineColorOption.values;
  }

  /// <summary>
  /// Fills the registry before any instance exists, so GetValueRegistry sees it populated.
  /// </summary>
  static OutlineColorOption()
  {
    OutlineColorOption.values = new NamedDictionary<ValueCodeBase>();
    OutlineColorOption.values.Set(StringTable.GetString(1522934985), CssValues.CssValueSet.Solid);
  }
}
