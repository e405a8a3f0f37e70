/*
 * Token resolver for the Left property. A single keyword maps to auad, which is also the default,
 * and IsEnabled always returns false.
 */
using SelneNo.FileFormats.Psd;

internal sealed class HorizontalAnchorFeature : TokenResolver
{
  /// <summary>
  /// Built once in the static constructor and shared by all instances.
  /// </summary>
  private static NamedDictionary<ValueCodeBase> entries;

  static HorizontalAnchorFeature()
  {
    HorizontalAnchorFeature.entries = new NamedDictionary<ValueCodeBase>();
    HorizontalAnchorFeature.entries.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.auad);
  }

  public HorizontalAnchorFeature()
  {
  }

  public override string Name() => StringTable.GetString(1522928303);

  public override CssProperty2 Anchor() => CssProperty2.Left;

  public override bool IsEnabled() => false;

  public override ValueCodeBase DefaultValue() => (ValueCodeBase) CssValues.CssValueSet.auad;

  public override NamedDictionary<ValueCodeBase> GetEntries() => HorizontalAnchorFeature.entries;
}
