/*
 * Describes one property kind whose allowed keyword values come from a single static registry,
 * filled once in the static constructor with five decoded-name-to-value pairs from
 * ValueCatalog.StandardProperties. Every instance returns that same shared table from
 * GetTypeTable, reports empty values as allowed, and starts from bvky as its root value.
 */
using System.Runtime.CompilerServices;

internal sealed class ElevationProperty : ReferenceReader
{
  private static Registry<ValueBase> typeTable;

  static ElevationProperty()
  {
    ElevationProperty.typeTable = new Registry<ValueBase>();
    ElevationProperty.typeTable.ceqf(StringDecoder.DecodeString(312696568), ValueCatalog.StandardProperties.bvkx);
    ElevationProperty.typeTable.ceqf(StringDecoder.DecodeString(312696460), ValueCatalog.StandardProperties.bvky);
    ElevationProperty.typeTable.ceqf(StringDecoder.DecodeString(312696448), ValueCatalog.StandardProperties.bvkz);
    ElevationProperty.typeTable.ceqf(StringDecoder.DecodeString(312696468), ValueCatalog.StandardProperties.bvla);
    ElevationProperty.typeTable.ceqf(StringDecoder.DecodeString(312696489), ValueCatalog.StandardProperties.bvlb);
  }

  [SpecialName]
  public override string GetName() => StringDecoder.DecodeString(312702364);

  [SpecialName]
  public override CssProperty GetKind() => CssProperty.Elevation;

  [SpecialName]
  public override bool IsEmptyAllowed() => true;

  /// <summary>
  /// The root value is the entry that is also registered second in typeTable.
  /// </summary>
  public override ValueBase CreateRoot() => ValueCatalog.StandardProperties.bvky;

  public override Registry<ValueBase> GetTypeTable() => ElevationProperty.typeTable;
}
