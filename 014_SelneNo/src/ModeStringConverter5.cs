/// <summary>
/// Converts OnOffMode to and from text. Encode maps BuiltIn and Custom to strings and throws for
/// any other value. TryParse lowercases its input before comparing and throws instead of returning
/// false when nothing matches.
/// </summary>
internal sealed class ModeStringConverter5 : ValueConverter<OnOffMode>
{
	public override string Encode(OnOffMode value)
	{
		return value switch
		{
			OnOffMode.BuiltIn => StringDecoder.DecodeString(312695084), 
			OnOffMode.Custom => StringDecoder.DecodeString(312695487), 
			_ => throw new System.ArgumentException(StringDecoder.DecodeString(312690325)), 
		};
	}

	public override bool TryParse(string value, out OnOffMode result)
	{
		string text = value.ToLower();
		if (text == StringDecoder.DecodeString(312695084))
		{
			result = OnOffMode.BuiltIn;
			return true;
		}
		if (text == StringDecoder.DecodeString(312695487))
		{
			result = OnOffMode.Custom;
			return true;
		}
		throw new System.ArgumentException(StringDecoder.DecodeString(312694503));
	}
}
