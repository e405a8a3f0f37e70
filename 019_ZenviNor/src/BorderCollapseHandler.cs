/// <summary>
/// Describes the border-collapse property: its keyword, two resource-string values held in a static
/// table shared by every instance, and fjwx as its default.
/// </summary>
internal sealed class BorderCollapseHandler : NamedValueReader2
{
  private static Registry2<CodedValue> lookupTable;

  static BorderCollapseHandler()
  {
    BorderCollapseHandler.lookupTable = new Registry2<CodedValue>();
    BorderCollapseHandler.lookupTable.droj(ResourceStrings2.GetString(-923524185), StyleCatalog.Primitives2.fjww);
    BorderCollapseHandler.lookupTable.droj(ResourceStrings2.GetString(-923524184), StyleCatalog.Primitives2.fjwx);
  }

  [global::System.Runtime.CompilerServices.SpecialName]
  public override string Keyword()
  {
    return ResourceStrings2.GetString(-923514445);
  }

  [global::System.Runtime.CompilerServices.SpecialName]
  public override CssProperty GetValueType()
  {
    return CssProperty.BorderCollapse;
  }

  [global::System.Runtime.CompilerServices.SpecialName]
  public override bool IsConstant()
  {
    // Returns true, where the bottom border width handler, whose value depends on another
    // property, returns false.
    return true;
  }

  public override CodedValue CreateDefault()
  {
    return StyleCatalog.Primitives2.fjwx;
  }

  /// <summary>
  /// Returns the shared static table, so a change made through it reaches every instance.
  /// </summary>
  public override Registry2<CodedValue> GetLookupTable()
  {
    return BorderCollapseHandler.lookupTable;
  }
}
