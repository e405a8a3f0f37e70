/*
 * Converts conversion modes to and from text keys, using the same resource string for each mode in
 * both directions; an unknown mode or unknown text throws ArgumentException.
 */
using System;

internal sealed class ModeConverter11 : EnumConverterBase<ConversionMode>
{
	public override string Encode(ConversionMode value)
	{
		return value switch
		{
			ConversionMode.Standard => ResourceStrings2.GetString(-923326288), 
			ConversionMode.Simplified => ResourceStrings2.GetString(-923524439), 
			ConversionMode.Detailed => ResourceStrings2.GetString(-923524422), 
			ConversionMode.Custom => ResourceStrings2.GetString(-923524470), 
			_ => throw new ArgumentException(ResourceStrings2.GetString(-923334613)), 
		};
	}

	public override bool TryParse(string item, out ConversionMode value)
	{
		// Input is lowercased with the current culture before comparing, so only keys whose stored
		// form is lowercase can match; a null item throws NullReferenceException.
		string text = item.ToLower();
		if (text == ResourceStrings2.GetString(-923326288))
		{
			value = ConversionMode.Standard;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923524439))
		{
			value = ConversionMode.Simplified;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923524422))
		{
			value = ConversionMode.Detailed;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923524470))
		{
			value = ConversionMode.Custom;
			return true;
		}
		// Parsing never returns false: text matching none of the four keys throws instead.
		throw new ArgumentException(ResourceStrings2.GetString(-923431729));
	}
}
