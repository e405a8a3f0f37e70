/// <summary>
/// Maps the bottom border width property to keyword values and resolves a width against the
/// element's computed bottom border style. Three resource-string keywords go once into a static
/// lookup table that every instance shares, and CreateLookup returns that same table.
/// ResolveExpression asks the resolver for the computed BorderBottomStyle first, so that style must
/// be resolvable whenever the width is resolved.
/// </summary>
internal sealed class BorderBottomWidthHandler : SymbolReferenceReader
{
  private static Registry2<CodedValue> lookupTable;

  static BorderBottomWidthHandler()
  {
    BorderBottomWidthHandler.lookupTable = new Registry2<CodedValue>();
    BorderBottomWidthHandler.lookupTable.droj(ResourceStrings2.GetString(-923524271), StyleCatalog.Primitives2.fjtt);
    BorderBottomWidthHandler.lookupTable.droj(ResourceStrings2.GetString(-923525056), StyleCatalog.Primitives2.fjtu);
    BorderBottomWidthHandler.lookupTable.droj(ResourceStrings2.GetString(-923524275), StyleCatalog.Primitives2.fjtv);
  }

  [global::System.Runtime.CompilerServices.SpecialName]
  public override string Keyword()
  {
    return ResourceStrings2.GetString(-923514364);
  }

  [global::System.Runtime.CompilerServices.SpecialName]
  public override CssProperty GetValueType()
  {
    return CssProperty.BorderBottomWidth;
  }

  [global::System.Runtime.CompilerServices.SpecialName]
  public override bool IsConstant()
  {
    return false;
  }

  public override CodedValue CreateDefault()
  {
    return StyleCatalog.Primitives2.fjtu;
  }

  public override Registry2<CodedValue> CreateLookup()
  {
    return BorderBottomWidthHandler.lookupTable;
  }

  public override CodedValue ResolveExpression(IResourceStore store, StyleResolver resolver, string name, ObjectFlagTable flags, CodedValue value, int index)
  {
    // The style check comes before the value check: when the style is fjst or fjwn, the result is
    // fjrr whatever width was given.
    CodedValue style = resolver.GetComputedValue(store, name, resolver.GetPropertyIndex(CssProperty.BorderBottomStyle));
    if ((object) StyleCatalog.Primitives2.fjst == (object) style || (object) StyleCatalog.Primitives2.fjwn == (object) style)
      return StyleCatalog.Primitives2.fjrr;
    // An fjui value resolves to fjtu, the same value CreateDefault returns; every other value goes
    // to the base resolution.
    return (object) StyleCatalog.Primitives2.fjui == (object) value ? StyleCatalog.Primitives2.fjtu : base.ResolveExpression(store, resolver, name, flags, value, index);
  }
}
