/*
 * Reader for the LineStackingRuby style property. Its keyword and its two accepted values come
 * from resource strings, and fkfb is the default value.
 */
#nullable disable

internal sealed class RubyTextStyle : NamedValueReader2
{
  private static Registry2<CodedValue> lookupTable;

  public override string Keyword() => ResourceStrings2.GetString(-923511619);

  public override CssProperty GetValueType() => CssProperty.LineStackingRuby;

  public override bool IsConstant() => false;

  public override CodedValue CreateDefault() => StyleCatalog.Primitives2.fkfb;

  public override Registry2<CodedValue> GetLookupTable() => RubyTextStyle.lookupTable;

  /// <summary>
  /// Fills the shared lookup table once for the type, mapping two keywords to fkfb and fkfc.
  /// </summary>
  static RubyTextStyle()
  {
    RubyTextStyle.lookupTable = new Registry2<CodedValue>();
    RubyTextStyle.lookupTable.droj(ResourceStrings2.GetString(-923517930), StyleCatalog.Primitives2.fkfb);
    RubyTextStyle.lookupTable.droj(ResourceStrings2.GetString(-923517469), StyleCatalog.Primitives2.fkfc);
  }
}
