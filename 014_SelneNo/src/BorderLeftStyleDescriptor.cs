/*
 * Describes the non-inherited border-left-style CSS property: its name, its property kind, a
 * shared keyword-to-value-code table, its default code and one override of value resolution.
 */
using System.Runtime.CompilerServices;

internal sealed class BorderLeftStyleDescriptor : PropertyBase
{
  /// <summary>
  /// Shared by every instance. It is filled once by the static constructor and handed out by
  /// GetValueMap, so all callers see the same table.
  /// </summary>
  private static NamedDictionary<ValueCodeBase> valueMap;

  static BorderLeftStyleDescriptor()
  {
    BorderLeftStyleDescriptor.valueMap = new NamedDictionary<ValueCodeBase>();
    BorderLeftStyleDescriptor.valueMap.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.auae);
    BorderLeftStyleDescriptor.valueMap.Set(StringTable.GetString(1522927486), CssValues.CssValueSet.audy);
    BorderLeftStyleDescriptor.valueMap.Set(StringTable.GetString(1522927587), CssValues.CssValueSet.audz);
    BorderLeftStyleDescriptor.valueMap.Set(StringTable.GetString(1522927612), CssValues.CssValueSet.auea);
    BorderLeftStyleDescriptor.valueMap.Set(StringTable.GetString(1522927511), CssValues.CssValueSet.aueb);
    BorderLeftStyleDescriptor.valueMap.Set(StringTable.GetString(1522927574), CssValues.CssValueSet.auec);
    BorderLeftStyleDescriptor.valueMap.Set(StringTable.GetString(1522927557), CssValues.CssValueSet.aued);
    BorderLeftStyleDescriptor.valueMap.Set(StringTable.GetString(1522927523), CssValues.CssValueSet.auee);
    BorderLeftStyleDescriptor.valueMap.Set(StringTable.GetString(1522927560), CssValues.CssValueSet.auef);
    BorderLeftStyleDescriptor.valueMap.Set(StringTable.GetString(1522927548), CssValues.CssValueSet.aueg);
  }

  [SpecialName]
  public override string GetName() => StringTable.GetString(1522937420);

  [SpecialName]
  public override CssProperty2 GetPropertyKind() => CssProperty2.BorderLeftStyle;

  [SpecialName]
  public override bool IsInherited() => false;

  /// <summary>
  /// This is the same code as the first table entry.
  /// </summary>
  public override ValueCodeBase GetDefaultValue() => CssValues.CssValueSet.auae;

  public override NamedDictionary<ValueCodeBase> GetValueMap() => BorderLeftStyleDescriptor.valueMap;

  /// <summary>
  /// A value equal to aubt is replaced by the default auae. Every other value goes through the base
  /// resolution unchanged.
  /// </summary>
  public override ValueCodeBase ResolveValue(StyleNode a, StyleResolver b, string c, StyleScope g, ValueCodeBase l, int n)
  {
    return l != CssValues.CssValueSet.aubt ? base.ResolveValue(a, b, c, g, l, n) : CssValues.CssValueSet.auae;
  }
}
