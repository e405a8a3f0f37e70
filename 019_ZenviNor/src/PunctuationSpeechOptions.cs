/// <summary>
/// Describes the SpeakPunctuation style property. It is flagged constant, defaults to one coded
/// value, and resolves keywords through a lookup table that maps two resource-string names to coded
/// values.
/// </summary>
internal sealed class PunctuationSpeechOptions : NamedValueReader2
{
	private static Registry2<CodedValue> lookupTable;

	/// <summary>
	/// The table is filled once when the type is first used and is shared by all instances.
	/// </summary>
	static PunctuationSpeechOptions()
	{
		lookupTable = new Registry2<CodedValue>();
		lookupTable.droj(ResourceStrings2.GetString(-923520176), StyleCatalog.Primitives2.fkcb);
		lookupTable.droj(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.fjst);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923512918);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.SpeakPunctuation;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsConstant()
	{
		return true;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.fjst;
	}

	public override Registry2<CodedValue> GetLookupTable()
	{
		return lookupTable;
	}
}
