/*
 * Describes the non-inherited vertical-align CSS property: its name, its kind, a shared table of
 * eight keyword-to-value-code entries, and its default code auau, which is the first entry.
 */
using System.Runtime.CompilerServices;

internal sealed class VerticalAlignDescriptor : TokenResolver
{
  /// <summary>
  /// Created once by the static constructor and shared through GetEntries.
  /// </summary>
  private static NamedDictionary<ValueCodeBase> values;

  static VerticalAlignDescriptor()
  {
    VerticalAlignDescriptor.values = new NamedDictionary<ValueCodeBase>();
    VerticalAlignDescriptor.values.Set(StringTable.GetString(1522928260), CssValues.CssValueSet.auau);
    VerticalAlignDescriptor.values.Set(StringTable.GetString(1522927469), CssValues.CssValueSet.auav);
    VerticalAlignDescriptor.values.Set(StringTable.GetString(1522927447), CssValues.CssValueSet.auaw);
    VerticalAlignDescriptor.values.Set(StringTable.GetString(1522928310), CssValues.CssValueSet.auax);
    VerticalAlignDescriptor.values.Set(StringTable.GetString(1522937112), CssValues.CssValueSet.audi);
    // The same key and code appear in DropInitialDescriptor's table.
    VerticalAlignDescriptor.values.Set(StringTable.GetString(1522926903), CssValues.CssValueSet.aubi);
    VerticalAlignDescriptor.values.Set(StringTable.GetString(1522928312), CssValues.CssValueSet.auay);
    VerticalAlignDescriptor.values.Set(StringTable.GetString(1522937097), CssValues.CssValueSet.audj);
  }

  [SpecialName]
  public override string GetName() => StringTable.GetString(1522935190);

  [SpecialName]
  public override CssProperty2 GetPropertyKind() => CssProperty2.VerticalAlign;

  [SpecialName]
  public override bool IsInherited() => false;

  public override ValueCodeBase GetDefaultValue() => CssValues.CssValueSet.auau;

  public override NamedDictionary<ValueCodeBase> GetEntries() => VerticalAlignDescriptor.values;
}
