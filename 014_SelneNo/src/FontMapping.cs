/*
 * Supplies the lookup data for the FontStretch property. A static registry maps eight decoded name
 * strings to standard catalog values and is filled once by the static constructor. GetLookup hands
 * out that same shared registry, CreateRoot returns bvji as the root value, and IsEmptyAllowed
 * reports true.
 */
using System.Runtime.CompilerServices;

internal sealed class FontMapping : NamedValueReader
{
  private static Registry<ValueBase> lookup = new Registry<ValueBase>();

  [SpecialName]
  public override string GetName() => StringDecoder.DecodeString(312702311);

  static FontMapping()
  {
    // Each ceqf call pairs one decoded key with one catalog value. The registry is static, so
    // every instance sees the same eight entries.
    FontMapping.lookup.ceqf(StringDecoder.DecodeString(312697289), ValueCatalog.StandardProperties.bvrw);
    FontMapping.lookup.ceqf(StringDecoder.DecodeString(312697299), ValueCatalog.StandardProperties.bvrx);
    FontMapping.lookup.ceqf(StringDecoder.DecodeString(312697341), ValueCatalog.StandardProperties.bvry);
    FontMapping.lookup.ceqf(StringDecoder.DecodeString(312697229), ValueCatalog.StandardProperties.bvrz);
    FontMapping.lookup.ceqf(StringDecoder.DecodeString(312697238), ValueCatalog.StandardProperties.bvsa);
    FontMapping.lookup.ceqf(StringDecoder.DecodeString(312697250), ValueCatalog.StandardProperties.bvsb);
    FontMapping.lookup.ceqf(StringDecoder.DecodeString(312697269), ValueCatalog.StandardProperties.bvsc);
    FontMapping.lookup.ceqf(StringDecoder.DecodeString(312697182), ValueCatalog.StandardProperties.bvsd);
  }

  [SpecialName]
  public override CssProperty GetKind() => CssProperty.FontStretch;

  [SpecialName]
  public override bool IsEmptyAllowed() => true;

  public override ValueBase CreateRoot() => ValueCatalog.StandardProperties.bvji;

  public override Registry<ValueBase> GetLookup() => FontMapping.lookup;
}
