/*
 * Describes a required option whose default is the first of six CodedValue constants, with values
 * looked up by name in a registry shared by all instances. The static constructor fills that
 * registry before any member is used, mapping six resource-string names to their constants.
 * GetDefaultOption returns the same constant as the first registration.
 */
using System.Runtime.CompilerServices;

internal sealed class FormatterDefaults : DictionaryObjectReaderBase
{
	private static Registry2<CodedValue> registry;

	[SpecialName]
	public override string GetLabel()
	{
		return ResourceStrings2.GetString(-923511447);
	}

	[SpecialName]
	public override CssProperty GetDefaultRest()
	{
		return CssProperty.RestAfter;
	}

	[SpecialName]
	public override bool IsOptional()
	{
		return false;
	}

	public override CodedValue GetDefaultOption()
	{
		return StyleCatalog.Primitives2.fjst;
	}

	public override Registry2<CodedValue> GetObjectFactory()
	{
		return registry;
	}

	static FormatterDefaults()
	{
		registry = new Registry2<CodedValue>();
		registry.droj(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.fjst);
		registry.droj(ResourceStrings2.GetString(-923520464), StyleCatalog.Primitives2.fjvl);
		registry.droj(ResourceStrings2.GetString(-923520509), StyleCatalog.Primitives2.fjvm);
		registry.droj(ResourceStrings2.GetString(-923525056), StyleCatalog.Primitives2.fjtu);
		registry.droj(ResourceStrings2.GetString(-923520504), StyleCatalog.Primitives2.fjvn);
		registry.droj(ResourceStrings2.GetString(-923520485), StyleCatalog.Primitives2.fjvo);
	}
}
