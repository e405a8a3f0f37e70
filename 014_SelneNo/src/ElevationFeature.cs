/*
 * Resolver for the Elevation CSS property. It is inherited, maps five named keywords to value
 * codes, and defaults to aubv, the same code as the second keyword.
 */
using SelneNo.FileFormats.Psd;

internal sealed class ElevationFeature : ValueResolver
{
  /// <summary>
  /// Filled once in the static constructor and returned as it is by GetLookupTable, so it is shared
  /// by every instance.
  /// </summary>
  private static NamedDictionary<ValueCodeBase> lookupTable;

  static ElevationFeature()
  {
    ElevationFeature.lookupTable = new NamedDictionary<ValueCodeBase>();
    ElevationFeature.lookupTable.Set(StringTable.GetString(1522926103), CssValues.CssValueSet.aubu);
    ElevationFeature.lookupTable.Set(StringTable.GetString(1522926107), CssValues.CssValueSet.aubv);
    ElevationFeature.lookupTable.Set(StringTable.GetString(1522926095), CssValues.CssValueSet.aubw);
    ElevationFeature.lookupTable.Set(StringTable.GetString(1522926323), CssValues.CssValueSet.aubx);
    ElevationFeature.lookupTable.Set(StringTable.GetString(1522926310), CssValues.CssValueSet.auby);
  }

  public ElevationFeature()
  {
  }

  public override string GetName() => StringTable.GetString(1522936075);

  public override CssProperty2 GetBreakKind() => CssProperty2.Elevation;

  public override bool IsInherited() => true;

  public override ValueCodeBase GetDefaultValue() => (ValueCodeBase) CssValues.CssValueSet.aubv;

  public override NamedDictionary<ValueCodeBase> GetLookupTable() => ElevationFeature.lookupTable;
}
