/// <summary>
/// Handles the outline width property, keyword "WidthFactor", with Medium as its default. A lookup
/// built once in the static constructor and shared maps three keywords to Thin, Medium and Thick.
/// CreateExpression throws a value error when the parsed value has code 1, its secondary code is
/// not 23 and its numeric value at index 1 is negative. ResolveExpression first reads the computed
/// outline style and returns Zero if that is None or Hidden, compared by reference; otherwise the
/// base resolution applies.
/// </summary>
internal sealed class OutlineStyleMap: SymbolReferenceReader
{
private static Registry2<CodedValue> lookup;
static OutlineStyleMap()
	{
	lookup = new Registry2<CodedValue>();
	lookup.Add(ResourceStrings2.GetString(-923524271), StyleCatalog.Primitives2.Thin);
	lookup.Add(ResourceStrings2.GetString(-923525056), StyleCatalog.Primitives2.Medium);
	lookup.Add(ResourceStrings2.GetString(-923524275), StyleCatalog.Primitives2.Thick);
	}
[System.Runtime.CompilerServices.SpecialName]
public override string Keyword()
	{
	return "WidthFactor";
	}
[System.Runtime.CompilerServices.SpecialName]
public override CssProperty GetValueType()
	{
	return CssProperty.OutlineWidth;
	}
[System.Runtime.CompilerServices.SpecialName]
public override bool IsConstant()
	{
	return false;
	}
public override CodedValue CreateDefault()
	{
	return StyleCatalog.Primitives2.Medium;
	}
public override Registry2<CodedValue> CreateLookup()
	{
	return lookup;
	}
public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
	{
	CodedValue value = base.CreateExpression(accessor, resolver);
	if (value.GetCode() == 1)
	{
	KeyedPropertyBase property = (KeyedPropertyBase)(object)value;
	if (property.GetCode2() != 23)
	{
		if (property.GetNumericValue(1) < 0f)
		{
		throw CharTables.CreateValueError(value.BuildName());
		}
	}
	}
	return value;
	}
public override CodedValue ResolveExpression(IResourceStore store, StyleResolver resolver, string name, ObjectFlagTable flags, CodedValue value, int index)
	{
	var style = resolver.GetComputedValue(store, name, resolver.GetPropertyIndex(CssProperty.OutlineStyle));
	if ((object)StyleCatalog.Primitives2.None == (object)style || (object)StyleCatalog.Primitives2.Hidden == (object)style)
		return StyleCatalog.Primitives2.Zero;
	return base.ResolveExpression(store, resolver, name, flags, value, index);
	}
}
