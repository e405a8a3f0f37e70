/*
 * Converts line end join styles (Bevel, Miter, Round) to and from names stored in
 * ResourceStrings2. Encode and TryParse use the same three resource strings, and any other value
 * or name throws ArgumentException.
 */
using System;

internal sealed class ModeNameConverter7 : EnumConverterBase<DwfWhipAttributeLineEndJoinStyle>
{
	public override string Encode(DwfWhipAttributeLineEndJoinStyle value)
	{
		switch (value)
		{
			case DwfWhipAttributeLineEndJoinStyle.Bevel:
				return ResourceStrings2.GetString(-923518825);
			case DwfWhipAttributeLineEndJoinStyle.Miter:
				return ResourceStrings2.GetString(-923518822);
			case DwfWhipAttributeLineEndJoinStyle.Round:
				return ResourceStrings2.GetString(-923518865);
			default:
				throw new ArgumentException(ResourceStrings2.GetString(-923334613));
		}
	}

	/// <summary>
	/// The input is lowercased with the current culture before comparison, and null input throws on
	/// ToLower. Unknown names throw instead of returning false, so any return carries true.
	/// </summary>
	public override bool TryParse(string value, out DwfWhipAttributeLineEndJoinStyle result)
	{
		string name = value.ToLower();
		if (name == ResourceStrings2.GetString(-923518825))
			result = DwfWhipAttributeLineEndJoinStyle.Bevel;
		else if (name == ResourceStrings2.GetString(-923518822))
			result = DwfWhipAttributeLineEndJoinStyle.Miter;
		else if (name == ResourceStrings2.GetString(-923518865))
			result = DwfWhipAttributeLineEndJoinStyle.Round;
		else
			throw new ArgumentException(ResourceStrings2.GetString(-923334613));
		return true;
	}
}
