/*
 * Converts ObjectKind2 values to and from text drawn from resource strings. Encode maps each of
 * seven kinds to its string and throws ArgumentException for any other value; TryParse lowercases
 * the input, switches on its hash and confirms each candidate with a string comparison.
 */
using System;

/// <summary>
/// Converts object kinds to and from text.
/// </summary>
internal sealed class KindNameConverter3 : EnumConverterBase<ObjectKind2>
{
	/// <summary>
	/// Converts a domain object to text.
	/// </summary>
	/// <param name="value">the value.</param>
	/// <returns>The text.</returns>
	public override string Encode(ObjectKind2 value)
	{
		switch (value)
		{
			case ObjectKind2.Normal: return ResourceStrings2.GetString(-923524676);
			case ObjectKind2.Copy: return ResourceStrings2.GetString(-923304159);
			case ObjectKind2.Darken: return ResourceStrings2.GetString(-923331336);
			case ObjectKind2.Highlight: return ResourceStrings2.GetString(-923519822);
			case ObjectKind2.Lighten: return ResourceStrings2.GetString(-923353367);
			case ObjectKind2.Multiply: return ResourceStrings2.GetString(-923353346);
			case ObjectKind2.Replace: return ResourceStrings2.GetString(-923331340);
		}

		throw new ArgumentException(ResourceStrings2.GetString(-923334613));
	}

	/// <summary>
	/// Converts a text to a domain object.
	/// </summary>
	/// <param name="value">the text.</param>
	/// <param name="result">the converted value.</param>
	/// <returns>True if converted.</returns>
	public override bool TryParse(string value, out ObjectKind2 result)
	{
		// Lowercasing makes parsing case-insensitive, so the hash and the string comparisons below
		// both run on the lowered key.
		var key = value.ToLower();

		// The hash only picks a candidate case; the string comparison inside each case confirms
		// the match, so other text with the same hash falls through to the throw.
		switch (Fnv1aHasher2.ComputeFnvHash(key))
		{
			case 2453644182U:
				if (key == ResourceStrings2.GetString(-923524676)) { result = ObjectKind2.Normal; return true; }
				break;
			case 93078660U:
				if (key == ResourceStrings2.GetString(-923304159)) { result = ObjectKind2.Copy; return true; }
				break;
			case 1787721130U:
				if (key == ResourceStrings2.GetString(-923331336)) { result = ObjectKind2.Darken; return true; }
				break;
			case 2887479055U:
				if (key == ResourceStrings2.GetString(-923519822)) { result = ObjectKind2.Highlight; return true; }
				break;
			case 306900080U:
				if (key == ResourceStrings2.GetString(-923353367)) { result = ObjectKind2.Lighten; return true; }
				break;
			case 2028154341U:
				if (key == ResourceStrings2.GetString(-923353346)) { result = ObjectKind2.Multiply; return true; }
				break;
			case 182978943U:
				if (key == ResourceStrings2.GetString(-923519868)) { result = ObjectKind2.Replace; return true; }
				break;
		}

		// Unrecognised text throws instead of returning false, so callers get true or an
		// exception, never false.
		throw new ArgumentException(ResourceStrings2.GetString(-923334613));
	}
}
