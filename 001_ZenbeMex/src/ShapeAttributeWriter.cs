/// <summary>
/// Turns attributes read from a node into RuleEntry values on an AttributeBuilder. ApplyAttributes
/// loads the eleven defaults first, then passes further entries to crqa for each attribute value it
/// recognises. Several attributes touch the same groups of keys, so a later step in the method can
/// give a key a second value. Attribute values are lowercased with ToLowerInvariant before being
/// compared with table strings. The MatchContext given at construction only decides whether
/// ApplyAttributes and ApplyDefaults add extra TextSymbol006 entries.
/// </summary>
internal sealed class ShapeAttributeWriter : AttributeWriterBase
{
	private readonly MatchContext matchContext;

	/// <summary>
	/// The defaults are four keys at OneScalar that integer attribute 1247738932 can replace, one
	/// key at ezod, and a 2-point CssLength that attribute 1247736656 can replace. Key 1247618226
	/// starts at TextSymbol088, and four color keys start at PresetColorTwo, which later steps
	/// switch to PresetColorOne or a parsed color.
	/// </summary>
	private static readonly PropertyBag2 DefaultRules = new PropertyBag2(new PropertyValue[11]
	{
		new RuleEntry(StringTable.cgza(1247612277), Value2.OneScalar),
		new RuleEntry(StringTable.cgza(1247615957), Value2.OneScalar),
		new RuleEntry(StringTable.cgza(1247612290), Value2.OneScalar),
		new RuleEntry(StringTable.cgza(1247615987), Value2.OneScalar),
		new RuleEntry(StringTable.cgza(1247615198), Value2.ezod),
		new RuleEntry(StringTable.cgza(1247618174), new CssLength(2.0, LengthUnit.Point)),
		new RuleEntry(StringTable.cgza(1247618226), Value2.TextSymbol088),
		new RuleEntry(StringTable.cgza(1247617221), Value2.PresetColorTwo),
		new RuleEntry(StringTable.cgza(1247617055), Value2.PresetColorTwo),
		new RuleEntry(StringTable.cgza(1247618927), Value2.PresetColorTwo),
		new RuleEntry(StringTable.cgza(1247618751), Value2.PresetColorTwo)
	});

	internal ShapeAttributeWriter(MatchContext context)
	{
		matchContext = context;
	}

	protected override void ApplyAttributes(IEditableNameTree node, AttributeBuilder builder)
	{
		builder.crpy(DefaultRules);
		// A missing attribute reads as an empty string, so no branch matches and nothing is added.
		// Two values set key 1247194453 to TextSymbol044 or TextSymbol045. A third sets keys
		// 1247618061 and 1247615968 to TextSymbol009, which decimal attribute 1247736765 further
		// down can set again.
		string text = node.agtp(StringTable.cgza(1247604661), string.Empty).ToLowerInvariant();
		if (text == StringTable.cgza(1247104941))
		{
			builder.crqa(new RuleEntry(StringTable.cgza(1247194453), Value2.TextSymbol044));
		}
		else if (text == StringTable.cgza(1247259727))
		{
			builder.crqa(new RuleEntry(StringTable.cgza(1247194453), Value2.TextSymbol045));
		}
		else if (text == StringTable.cgza(1247037715))
		{
			builder.crqa(new RuleEntry(StringTable.cgza(1247618061), Value2.TextSymbol009));
			builder.crqa(new RuleEntry(StringTable.cgza(1247615968), Value2.TextSymbol009));
		}
		text = node.agtp(StringTable.cgza(1247609604), string.Empty).ToLowerInvariant();
		// Any of these five values marks keys 1247617259, 1247617097, 1247618971 and 1247618799
		// with TextSymbol120, swaps the default TextSymbol088 for TextSymbol087 and moves the four
		// color keys to PresetColorOne.
		if (text == StringTable.cgza(1247103498) || text == StringTable.cgza(1247570636) || text == StringTable.cgza(1247738972) || text == StringTable.cgza(1247738953) || text == StringTable.cgza(1247103659))
		{
			builder.crqa(new RuleEntry(StringTable.cgza(1247617259), Value2.TextSymbol120));
			builder.crqa(new RuleEntry(StringTable.cgza(1247617097), Value2.TextSymbol120));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618971), Value2.TextSymbol120));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618799), Value2.TextSymbol120));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618226), Value2.TextSymbol087));
			builder.crqa(new RuleEntry(StringTable.cgza(1247617221), Value2.PresetColorOne));
			builder.crqa(new RuleEntry(StringTable.cgza(1247617055), Value2.PresetColorOne));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618927), Value2.PresetColorOne));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618751), Value2.PresetColorOne));
		}
		// Read without a default, so value is null when the attribute is absent, and then neither
		// of the next two blocks runs.
		string value = node.agtp(StringTable.cgza(1247103472));
		// A camr result other than zero marks all four keys of that group with TextSymbol128.
		if (value != null && CharClass.camr(value) != 0)
		{
			builder.crqa(new RuleEntry(StringTable.cgza(1247617259), Value2.TextSymbol128));
			builder.crqa(new RuleEntry(StringTable.cgza(1247617097), Value2.TextSymbol128));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618971), Value2.TextSymbol128));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618799), Value2.TextSymbol128));
		}
		if (value != null)
		{
			// When ParseInteger yields null, OneScalar is used, so any present value sets the
			// second group of keys 1247617244, 1247617072, 1247618945 and 1247618775.
			Value2 scalar = Value2.ParseInteger(value);
			if (scalar == null)
			{
				scalar = Value2.OneScalar;
			}
			builder.crqa(new RuleEntry(StringTable.cgza(1247617244), scalar));
			builder.crqa(new RuleEntry(StringTable.cgza(1247617072), scalar));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618945), scalar));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618775), scalar));
		}
		// Each of the nine recognised values gives each of the four keys either TextSymbol120 or
		// TextSymbol128. Value 1247736713 uses 120 for all four and the last branch uses 128 for
		// all four. The others put 128 on one or two keys, for example 1247736710 on the first and
		// third. This runs after the blocks above, so it can reassign keys they set.
		text = node.agtp(StringTable.cgza(1247262717), string.Empty).ToLowerInvariant();
		if (text == StringTable.cgza(1247736713))
		{
			builder.crqa(new RuleEntry(StringTable.cgza(1247617259), Value2.TextSymbol120));
			builder.crqa(new RuleEntry(StringTable.cgza(1247617097), Value2.TextSymbol120));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618971), Value2.TextSymbol120));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618799), Value2.TextSymbol120));
		}
		else if (text == StringTable.cgza(1247232003))
		{
			builder.crqa(new RuleEntry(StringTable.cgza(1247617259), Value2.TextSymbol128));
			builder.crqa(new RuleEntry(StringTable.cgza(1247617097), Value2.TextSymbol120));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618971), Value2.TextSymbol120));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618799), Value2.TextSymbol120));
		}
		else if (text == StringTable.cgza(1247232023))
		{
			builder.crqa(new RuleEntry(StringTable.cgza(1247617259), Value2.TextSymbol120));
			builder.crqa(new RuleEntry(StringTable.cgza(1247617097), Value2.TextSymbol120));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618971), Value2.TextSymbol128));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618799), Value2.TextSymbol120));
		}
		else if (text == StringTable.cgza(1247736710))
		{
			builder.crqa(new RuleEntry(StringTable.cgza(1247617259), Value2.TextSymbol128));
			builder.crqa(new RuleEntry(StringTable.cgza(1247617097), Value2.TextSymbol120));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618971), Value2.TextSymbol128));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618799), Value2.TextSymbol120));
		}
		else if (text == StringTable.cgza(1247736684))
		{
			builder.crqa(new RuleEntry(StringTable.cgza(1247617259), Value2.TextSymbol120));
			builder.crqa(new RuleEntry(StringTable.cgza(1247617097), Value2.TextSymbol120));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618971), Value2.TextSymbol120));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618799), Value2.TextSymbol128));
		}
		else if (text == StringTable.cgza(1247736666))
		{
			builder.crqa(new RuleEntry(StringTable.cgza(1247617259), Value2.TextSymbol120));
			builder.crqa(new RuleEntry(StringTable.cgza(1247617097), Value2.TextSymbol128));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618971), Value2.TextSymbol120));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618799), Value2.TextSymbol120));
		}
		else if (text == StringTable.cgza(1247736689))
		{
			builder.crqa(new RuleEntry(StringTable.cgza(1247617259), Value2.TextSymbol120));
			builder.crqa(new RuleEntry(StringTable.cgza(1247617097), Value2.TextSymbol128));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618971), Value2.TextSymbol120));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618799), Value2.TextSymbol128));
		}
		else if (text == StringTable.cgza(1247103472) || text == StringTable.cgza(1247606219))
		{
			builder.crqa(new RuleEntry(StringTable.cgza(1247617259), Value2.TextSymbol128));
			builder.crqa(new RuleEntry(StringTable.cgza(1247617097), Value2.TextSymbol128));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618971), Value2.TextSymbol128));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618799), Value2.TextSymbol128));
		}
		text = node.agtp(StringTable.cgza(1247262717), string.Empty).ToLowerInvariant();
		// These are the same nine values as the chain above, so any match there also sets the
		// color keys to PresetColorOne.
		if (text == StringTable.cgza(1247736713) || text == StringTable.cgza(1247232003) || text == StringTable.cgza(1247232023) || text == StringTable.cgza(1247736710) || text == StringTable.cgza(1247736689) || text == StringTable.cgza(1247103472) || text == StringTable.cgza(1247736684) || text == StringTable.cgza(1247736666) || text == StringTable.cgza(1247606219))
		{
			builder.crqa(new RuleEntry(StringTable.cgza(1247617221), Value2.PresetColorOne));
			builder.crqa(new RuleEntry(StringTable.cgza(1247617055), Value2.PresetColorOne));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618927), Value2.PresetColorOne));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618751), Value2.PresetColorOne));
		}
		// A parsable integer here replaces the four OneScalar defaults together.
		Value2 marginValue = Value2.ParseInteger(node.agtp(StringTable.cgza(1247738932)));
		if (marginValue != null)
		{
			builder.crqa(new RuleEntry(StringTable.cgza(1247612277), marginValue));
			builder.crqa(new RuleEntry(StringTable.cgza(1247615957), marginValue));
			builder.crqa(new RuleEntry(StringTable.cgza(1247612290), marginValue));
			builder.crqa(new RuleEntry(StringTable.cgza(1247615987), marginValue));
		}
		// Replaces the default 2-point width with a parsed integer.
		Value2 widthValue = Value2.ParseInteger(node.agtp(StringTable.cgza(1247736656)));
		if (widthValue != null)
		{
			builder.crqa(new RuleEntry(StringTable.cgza(1247618174), widthValue));
		}
		Value2 firstDecimal = Value2.ParseDecimal(node.agtp(StringTable.cgza(1247736765)));
		if (firstDecimal != null)
		{
			builder.crqa(new RuleEntry(StringTable.cgza(1247618061), firstDecimal));
			builder.crqa(new RuleEntry(StringTable.cgza(1247615968), firstDecimal));
		}
		// Sets keys 1247615929 and 1247615912, which no other step here touches.
		Value2 secondDecimal = Value2.ParseDecimal(node.agtp(StringTable.cgza(1247736744)));
		if (secondDecimal != null)
		{
			builder.crqa(new RuleEntry(StringTable.cgza(1247615929), secondDecimal));
			builder.crqa(new RuleEntry(StringTable.cgza(1247615912), secondDecimal));
		}
		// These shared helpers run after the attribute-specific rules and before the color
		// attribute below, with the same node and builder.
		AttributeWriterBase.bjxh(node, builder);
		AttributeWriterBase.bjxi(node, builder);
		hjo.brpb(node, builder);
		// This comes after every other crqa color assignment in this method, so a parsable color
		// is the last value this method gives the four color keys.
		Value2 colorValue = Value2.ParseColor(node.agtp(StringTable.cgza(1247738950)));
		if (colorValue != null)
		{
			builder.crqa(new RuleEntry(StringTable.cgza(1247617221), colorValue));
			builder.crqa(new RuleEntry(StringTable.cgza(1247617055), colorValue));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618927), colorValue));
			builder.crqa(new RuleEntry(StringTable.cgza(1247618751), colorValue));
		}
		// Only the ezis context adds these three TextSymbol006 entries.
		if (matchContext == MatchContext.ezis)
		{
			builder.crqa(new RuleEntry(StringTable.cgza(1247103116), Value2.TextSymbol006));
			builder.crqa(new RuleEntry(StringTable.cgza(1247103586), Value2.TextSymbol006));
			builder.crqa(new RuleEntry(StringTable.cgza(1247614536), Value2.TextSymbol006));
		}
	}

	/// <summary>
	/// Adds four TextSymbol006 entries for the ezis context and nothing for any other.
	/// </summary>
	protected override void ApplyDefaults(IEditableNameTree node, AttributeBuilder builder)
	{
		if (matchContext == MatchContext.ezis)
		{
			builder.crqa(new RuleEntry(StringTable.cgza(1247207591), Value2.TextSymbol006));
			builder.crqa(new RuleEntry(StringTable.cgza(1247207573), Value2.TextSymbol006));
			builder.crqa(new RuleEntry(StringTable.cgza(1247613012), Value2.TextSymbol006));
			builder.crqa(new RuleEntry(StringTable.cgza(1247103544), Value2.TextSymbol006));
		}
	}
}
