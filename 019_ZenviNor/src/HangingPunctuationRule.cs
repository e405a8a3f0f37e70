/*
 * Defines a constant-valued style property of type HangingPunctuation. A static Registry2 maps
 * five keyword strings to StyleCatalog values through droj, and GetLookupTable hands that one
 * table to every caller.
 */
using System.Runtime.CompilerServices;

internal sealed class HangingPunctuationRule : ObjectReader2
{
	/// <summary>
	/// Built once in the static constructor and shared by all instances.
	/// </summary>
	private static Registry2<CodedValue> dvan;

	static HangingPunctuationRule()
	{
		dvan = new Registry2<CodedValue>();
		dvan.droj(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.fjst);
		dvan.droj(ResourceStrings2.GetString(-923517810), StyleCatalog.Primitives2.fkcx);
		dvan.droj(ResourceStrings2.GetString(-923517806), StyleCatalog.Primitives2.fjwa);
		dvan.droj(ResourceStrings2.GetString(-923517833), StyleCatalog.Primitives2.fkcy);
		dvan.droj(ResourceStrings2.GetString(-923517849), StyleCatalog.Primitives2.fkcz);
	}

	[SpecialName]
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923512004);
	}

	[SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.HangingPunctuation;
	}

	[SpecialName]
	public override bool IsConstant()
	{
		return true;
	}

	/// <summary>
	/// The default is the same value the first registry entry maps to.
	/// </summary>
	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.fjst;
	}

	public override Registry2<CodedValue> GetLookupTable()
	{
		return dvan;
	}
}
