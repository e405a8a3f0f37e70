/*
 * Describes a non-constant column-gap style property whose default and only lookup entry are the
 * same catalog value; the lookup registry is static, built once by the static constructor, and
 * shared by every instance.
 */
#nullable disable

internal sealed class ColumnGapSetting : SymbolReferenceReader
{
  private static Registry2<CodedValue> lookup;

  static ColumnGapSetting()
  {
    lookup = new Registry2<CodedValue>();
    lookup.droj(ResourceStrings2.GetString(-923434261), StyleCatalog.Primitives2.fjsu);
  }

  public override string Keyword() => ResourceStrings2.GetString(-923512385);

  public override CssProperty GetValueType() => CssProperty.ColumnGap;

  public override bool IsConstant() => false;

  public override CodedValue CreateDefault() => StyleCatalog.Primitives2.fjsu;

  public override Registry2<CodedValue> CreateLookup() => ColumnGapSetting.lookup;
}
