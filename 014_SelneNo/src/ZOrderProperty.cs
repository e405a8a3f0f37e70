/// <summary>
/// Describes the z-index style property. Its name and its one-entry keyword table, which maps a
/// string to Auto, come from the string table; the table is static and shared by all instances. The
/// default value is Auto and the property is not transient. ResolveToken keeps the base result,
/// except that a value with code 1 and a secondary code other than 23 that is ColorData with a
/// secondary code other than 1 throws an invalid-value error.
/// </summary>
internal sealed class ZOrderProperty : TokenResolver {
  private static NamedDictionary<ValueCodeBase> entries;

  static ZOrderProperty() {
    entries = new NamedDictionary<ValueCodeBase>();
    entries.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.Auto);
  }

  public ZOrderProperty() {
  }

  public override string GetName() {
    return StringTable.GetString(1522934802);
  }

  public override CssProperty2 GetSortOrder() {
    return CssProperty2.ZIndex;
  }

  public override bool IsTransient() {
    return false;
  }

  public override ValueCodeBase GetDefaultValue() {
    return CssValues.CssValueSet.Auto;
  }

  public override NamedDictionary<ValueCodeBase> GetEntries() {
    return entries;
  }

  public override ValueCodeBase ResolveToken(INodeTree tree, StyleResolver resolver) {
    ValueCodeBase value = base.ResolveToken(tree, resolver);
    if (value.GetCode() == 1 && ((TypedRecord) value).GetCode2() != 23) {
      ColorData color = value as ColorData;
      if (color != null && color.GetCode2() != 1) {
        throw ErrorFactory.CreateInvalidValueError(color.Serialize());
      }
    }
    return value;
  }
}
