/*
 * Defines a constant font-size style property whose default is Medium. The static constructor
 * builds, once, a lookup shared by all instances that maps keyword strings to the size primitives
 * from XxSmall to XxxLarge, plus Larger and Smaller. ResolveExpression swaps locked results whose
 * GetCode2 is 2 or 3 for LockedDefault. CreateExpression turns Initial into the default and
 * rejects negative lengths.
 */
using System.Runtime.CompilerServices;

internal sealed class TextFormatDefinition : SymbolReferenceReader
{
	private static Registry2<CodedValue> lookup;

	[SpecialName]
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923519617);
	}

	[SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.FontSize;
	}

	[SpecialName]
	public override bool IsConstant()
	{
		return true;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.Medium;
	}

	public override Registry2<CodedValue> CreateLookup()
	{
		// Returns the same shared registry on every call.
		return lookup;
	}

	public override CodedValue ResolveExpression(IResourceStore store, StyleResolver resolver, string text, ObjectFlagTable flags, CodedValue fallback, int index)
	{
		CodedValue resolved = base.ResolveExpression(store, resolver, text, flags, fallback, index);
		if (flags.IsLocked(index))
		{
			// The cast assumes a locked result is a KeyedPropertyBase; any other type throws
			// InvalidCastException.
			KeyedPropertyBase property = (KeyedPropertyBase)resolved;
			if (property.GetCode2() == 2 || property.GetCode2() == 3)
			{
				return StyleCatalog.Primitives2.LockedDefault;
			}
		}
		return resolved;
	}

	public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
	{
		CodedValue value = base.CreateExpression(accessor, resolver);
		// This is a reference comparison, so only the shared Initial instance is replaced.
		if (ReferenceEquals(value, StyleCatalog.Primitives2.Initial))
		{
			return CreateDefault();
		}
		UnsupportedRecordBase record = value as UnsupportedRecordBase;
		// Only unit and length values are checked: -2 throws, while 0 passes.
		if (record != null && (record is UnitDimension || record is LengthValue) && record.GetNumericValue(record.GetCode2()) < 0f)
		{
			throw CharTables.CreateValueError(record.BuildName());
		}
		return value;
	}

	static TextFormatDefinition()
	{
		Registry2<CodedValue> registry = new Registry2<CodedValue>();
		registry.Register(ResourceStrings2.GetString(-923524967), StyleCatalog.Primitives2.XxSmall);
		registry.Register(ResourceStrings2.GetString(-923525014), StyleCatalog.Primitives2.XSmall);
		registry.Register(ResourceStrings2.GetString(-923524996), StyleCatalog.Primitives2.Small);
		registry.Register(ResourceStrings2.GetString(-923525056), StyleCatalog.Primitives2.Medium);
		registry.Register(ResourceStrings2.GetString(-923525037), StyleCatalog.Primitives2.Large);
		registry.Register(ResourceStrings2.GetString(-923525081), StyleCatalog.Primitives2.XLarge);
		registry.Register(ResourceStrings2.GetString(-923525079), StyleCatalog.Primitives2.XxLarge);
		registry.Register(ResourceStrings2.GetString(-923525062), StyleCatalog.Primitives2.XxxLarge);
		registry.Register(ResourceStrings2.GetString(-923520357), StyleCatalog.Primitives2.Larger);
		registry.Register(ResourceStrings2.GetString(-923520375), StyleCatalog.Primitives2.Smaller);
		lookup = registry;
	}
}
