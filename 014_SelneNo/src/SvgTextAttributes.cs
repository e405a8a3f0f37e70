/// <summary>
/// Describes a text-attribute value kind. A static table maps twelve decoded names to standard
/// property values, and GetLookup returns it. The static constructor builds the table once, and
/// every instance shares it. Empty values are not allowed, and CreateRoot starts from Underline.
/// </summary>
internal sealed class SvgTextAttributes : NamedValueReader
{
	/// <summary>
	/// The table.
	/// </summary>
	private static Registry<ValueBase> table;

	static SvgTextAttributes()
	{
		table = new Registry<ValueBase>();
		table.Add(StringDecoder.DecodeString(312694283), ValueCatalog.StandardProperties.Underline);
		table.Add(StringDecoder.DecodeString(312695104), ValueCatalog.StandardProperties.Strikeout);
		table.Add(StringDecoder.DecodeString(312694289), ValueCatalog.StandardProperties.Bold);
		table.Add(StringDecoder.DecodeString(312694335), ValueCatalog.StandardProperties.Italic);
		table.Add(StringDecoder.DecodeString(312695277), ValueCatalog.StandardProperties.AlignmentBaseline);
		table.Add(StringDecoder.DecodeString(312695290), ValueCatalog.StandardProperties.BaselineShift);
		table.Add(StringDecoder.DecodeString(312695238), ValueCatalog.StandardProperties.Kerning);
		table.Add(StringDecoder.DecodeString(312695256), ValueCatalog.StandardProperties.LetterSpacing);
		table.Add(StringDecoder.DecodeString(312695172), ValueCatalog.StandardProperties.FontSize);
		table.Add(StringDecoder.DecodeString(312695186), ValueCatalog.StandardProperties.FontStyle);
		table.Add(StringDecoder.DecodeString(312695203), ValueCatalog.StandardProperties.FontWeight);
		table.Add(StringDecoder.DecodeString(312695221), ValueCatalog.StandardProperties.DominantBaseline);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return StringDecoder.DecodeString(312674653);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetKind()
	{
		// The kind is fixed to AlignmentBaseline, whichever table entry a value comes from.
		return CssProperty.AlignmentBaseline;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsEmptyAllowed()
	{
		return false;
	}

	public override ValueBase CreateRoot()
	{
		return ValueCatalog.StandardProperties.Underline;
	}

	public override Registry<ValueBase> GetLookup()
	{
		// This returns the shared static table itself rather than a copy, so any change made
		// through it is seen by every instance.
		return table;
	}
}
