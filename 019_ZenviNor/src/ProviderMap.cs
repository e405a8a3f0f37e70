/// <summary>
/// A named style value reader whose accepted keywords map to five coded values through a static
/// table. Its default is the value registered for the first keyword, and it is never constant.
/// </summary>
internal sealed class ProviderMap : NamedValueReader2 {
private static Registry2<CodedValue> lookupTable;

/// <summary>
/// Built once for the type and shared by every instance.
/// </summary>
static ProviderMap() {
lookupTable = new Registry2<CodedValue>();
lookupTable.droj(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.fjss);
lookupTable.droj(ResourceStrings2.GetString(-923524335), StyleCatalog.Primitives2.fjzx);
lookupTable.droj(ResourceStrings2.GetString(-923523868), StyleCatalog.Primitives2.fjzy);
lookupTable.droj(ResourceStrings2.GetString(-923353367), StyleCatalog.Primitives2.fjsx);
lookupTable.droj(ResourceStrings2.GetString(-923353346), StyleCatalog.Primitives2.fjtb);
}

[System.Runtime.CompilerServices.SpecialName]
public override string Keyword() {
return ResourceStrings2.GetString(-923513184);
}

[System.Runtime.CompilerServices.SpecialName]
public override CssProperty GetValueType() {
return CssProperty.PageBreakAfter;
}

[System.Runtime.CompilerServices.SpecialName]
public override bool IsConstant() {
return false;
}

public override CodedValue CreateDefault() {
// The same value that the table registers for its first keyword.
return StyleCatalog.Primitives2.fjss;
}

public override Registry2<CodedValue> GetLookupTable() {
return lookupTable;
}
}
