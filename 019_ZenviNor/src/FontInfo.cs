/// <summary>
/// Constant property for CssProperty.FontLanguageOverride whose default is
/// StyleCatalog.Primitives2.fjsu; its static lookup table, shared by all instances, registers that
/// same value under one resource-string key.
/// </summary>
internal sealed class FontInfo : ObjectReader2
{
  private static Registry2<CodedValue> lookupTable;

  static FontInfo()
  {
    FontInfo.lookupTable = new Registry2<CodedValue>();
    FontInfo.lookupTable.droj(ResourceStrings2.GetString(-923434261), StyleCatalog.Primitives2.fjsu);
  }

  public override string Keyword() => ResourceStrings2.GetString(-923511823);

  public override CssProperty GetValueType() => CssProperty.FontLanguageOverride;

  public override bool IsConstant() => true;

  public override CodedValue CreateDefault() => StyleCatalog.Primitives2.fjsu;

  public override Registry2<CodedValue> GetLookupTable()
  {
    return FontInfo.lookupTable;
  }
}
