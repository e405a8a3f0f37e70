/// <summary>
/// Describes a CssProperty.VerticalAlign property that reports IsConstant as false. Its keyword
/// table is filled once by the static constructor and maps eight strings from ResourceStrings2 to
/// StyleCatalog.Primitives2 coded values, from Baseline through TextBottom. CreateLookup hands out
/// that table, and CreateDefault returns Baseline.
/// </summary>
internal sealed class AlignmentPropertyDefinition : SymbolReferenceReader
{
  /// <summary>
  /// Built once per process by the static constructor. CreateLookup returns this same shared
  /// instance rather than a copy.
  /// </summary>
  private static Registry2<CodedValue> keywords;

  static AlignmentPropertyDefinition()
  {
    AlignmentPropertyDefinition.keywords = new Registry2<CodedValue>();
    AlignmentPropertyDefinition.keywords.Add(ResourceStrings2.GetString(-923524693), StyleCatalog.Primitives2.Baseline);
    AlignmentPropertyDefinition.keywords.Add(ResourceStrings2.GetString(-923431702), StyleCatalog.Primitives2.Sub);
    AlignmentPropertyDefinition.keywords.Add(ResourceStrings2.GetString(-923524141), StyleCatalog.Primitives2.Super);
    AlignmentPropertyDefinition.keywords.Add(ResourceStrings2.GetString(-923524699), StyleCatalog.Primitives2.Top);
    AlignmentPropertyDefinition.keywords.Add(ResourceStrings2.GetString(-923519192), StyleCatalog.Primitives2.TextTop);
    AlignmentPropertyDefinition.keywords.Add(ResourceStrings2.GetString(-923524742), StyleCatalog.Primitives2.Middle);
    AlignmentPropertyDefinition.keywords.Add(ResourceStrings2.GetString(-923347557), StyleCatalog.Primitives2.Bottom);
    AlignmentPropertyDefinition.keywords.Add(ResourceStrings2.GetString(-923519175), StyleCatalog.Primitives2.TextBottom);
  }

  public override string Keyword()
  {
    // The property's own keyword also comes from the resource table by numeric id, not from a
    // literal.
    return ResourceStrings2.GetString(-923516691);
  }

  public override CssProperty GetValueType()
  {
    return CssProperty.VerticalAlign;
  }

  public override bool IsConstant() => false;

  public override CodedValue CreateDefault() => StyleCatalog.Primitives2.Baseline;

  public override Registry2<CodedValue> CreateLookup() => AlignmentPropertyDefinition.keywords;
}
