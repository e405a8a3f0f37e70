/*
 * Describes a non-constant margin-right style property: its keyword, its default value, and a
 * shared lookup that maps one resource string to the keyword-value primitive. The lookup is built
 * once in the static constructor and returned by CreateLookup.
 */
#nullable enable
internal sealed class MarginRightDescriptor : SymbolReferenceReader
{
  private static Registry2<CodedValue> lookup;

  static MarginRightDescriptor()
  {
    MarginRightDescriptor.lookup = new Registry2<CodedValue>();
    MarginRightDescriptor.lookup.Add(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.KeywordValue);
  }

  public override string Keyword() => ResourceStrings2.GetString(-923513827);

  public override CssProperty GetValueType() => CssProperty.MarginRight;

  public override bool IsConstant() => false;

  public override CodedValue CreateDefault() => StyleCatalog.Primitives2.DefaultValue;

  public override Registry2<CodedValue> CreateLookup() => MarginRightDescriptor.lookup;
}
