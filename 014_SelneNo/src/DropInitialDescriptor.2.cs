/*
 * Describes the non-inherited drop-initial-after-adjust CSS property: its name, its kind, a shared
 * table of seven keyword-to-value-code entries and its default code.
 */
using System.Runtime.CompilerServices;

internal sealed class DropInitialDescriptor : TokenResolver
{
  /// <summary>
  /// Built once by the static constructor and returned by GetEntries to every caller.
  /// </summary>
  private static NamedDictionary<ValueCodeBase> values;

  static DropInitialDescriptor()
  {
    DropInitialDescriptor.values = new NamedDictionary<ValueCodeBase>();
    // This key and its aubi code also appear in VerticalAlignDescriptor's table.
    DropInitialDescriptor.values.Set(StringTable.GetString(1522926913), CssValues.CssValueSet.aubh);
    DropInitialDescriptor.values.Set(StringTable.GetString(1522926903), CssValues.CssValueSet.aubi);
    DropInitialDescriptor.values.Set(StringTable.GetString(1522926906), CssValues.CssValueSet.aubj);
    DropInitialDescriptor.values.Set(StringTable.GetString(1522926869), CssValues.CssValueSet.aubk);
    DropInitialDescriptor.values.Set(StringTable.GetString(1522926851), CssValues.CssValueSet.aubl);
    DropInitialDescriptor.values.Set(StringTable.GetString(1522927101), CssValues.CssValueSet.aubm);
    DropInitialDescriptor.values.Set(StringTable.GetString(1522927058), CssValues.CssValueSet.aubn);
  }

  [SpecialName]
  public override string GetName() => StringTable.GetString(1522947771);

  [SpecialName]
  public override CssProperty2 GetPropertyKind() => CssProperty2.DropInitialAfterAdjust;

  [SpecialName]
  public override bool IsInherited() => false;

  /// <summary>
  /// This is the same code as the fourth table entry.
  /// </summary>
  public override ValueCodeBase GetDefaultValue() => CssValues.CssValueSet.aubk;

  public override NamedDictionary<ValueCodeBase> GetEntries() => DropInitialDescriptor.values;
}
