/// <summary>
/// A style property whose value is a list. The default holds one entry, and a parsed value holds
/// one entry for each accessor in a chain.
/// </summary>
internal sealed class StyleDescriptor : PropertyRecordFactory {
[System.Runtime.CompilerServices.SpecialName]
public override string Keyword() {
return ResourceStrings2.GetString(-923512716);
}

[System.Runtime.CompilerServices.SpecialName]
public override CssProperty GetValueType() {
return CssProperty.BorderTopLeftRadius;
}

[System.Runtime.CompilerServices.SpecialName]
public override bool IsConstant() {
return false;
}

public override CodedValue CreateDefault() {
// The default is a list with exactly one value, not a single value.
return new NodeList(new CodedValue[] { StyleCatalog.Primitives2.fjrr });
}

public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver) {
NodeList list = new NodeList();
// Follows the chain until it reaches null, converting each node with the base method and appending
// it in order; a null accessor gives an empty list.
for (;accessor != null;accessor = accessor.__n645b89b8844a44c3ceaa77aa()) {
list.Add(base.CreateExpression(accessor, resolver));
}
return list;
}
}
