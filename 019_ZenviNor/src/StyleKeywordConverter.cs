/*
 * Converts between Binding4 members and resource-backed keyword strings in both directions. Encode
 * maps each of the eighteen handled members to one resource string and throws ArgumentException
 * for any other value. TryParse lowercases the input and hashes it. For each member it compares
 * the hash with a stored constant, then compares the text with the same resource string Encode
 * uses.
 */
using System;

internal sealed class StyleKeywordConverter : EnumConverterBase<Binding4>
{
	public override string Encode(Binding4 value)
	{
		switch (value)
		{
			// Each case uses the same resource id as the matching test in TryParse; change both
			// together.
			case Binding4.Attribute:
			{
				return ResourceStrings2.GetString(-923524676);
			}

			case Binding4.Background:
			{
				return ResourceStrings2.GetString(-923523618);
			}

			case Binding4.BackgroundAttachment:
			{
				return ResourceStrings2.GetString(-923329222);
			}

			case Binding4.BackgroundColor:
			{
				return ResourceStrings2.GetString(-923523666);
			}

			case Binding4.BackgroundImage:
			{
				return ResourceStrings2.GetString(-923523664);
			}

			case Binding4.BackgroundPosition:
			{
				return ResourceStrings2.GetString(-923523707);
			}

			case Binding4.BackgroundRepeat:
			{
				return ResourceStrings2.GetString(-923523690);
			}

			case Binding4.Border:
			{
				return ResourceStrings2.GetString(-923523738);
			}

			case Binding4.BorderColor:
			{
				return ResourceStrings2.GetString(-923523722);
			}

			case Binding4.BorderStyle:
			{
				return ResourceStrings2.GetString(-923523769);
			}

			case Binding4.BorderWidth:
			{
				return ResourceStrings2.GetString(-923523753);
			}

			case Binding4.Font:
			{
				return ResourceStrings2.GetString(-923523801);
			}

			case Binding4.FontFamily:
			{
				return ResourceStrings2.GetString(-923523800);
			}

			case Binding4.FontSize:
			{
				return ResourceStrings2.GetString(-923523783);
			}

			case Binding4.FontStyle:
			{
				return ResourceStrings2.GetString(-923523826);
			}

			case Binding4.FontWeight:
			{
				return ResourceStrings2.GetString(-923523821);
			}

			case Binding4.FontVariant:
			{
				return ResourceStrings2.GetString(-923523356);
			}

			case Binding4.LineHeight:
			{
				return ResourceStrings2.GetString(-923523351);
			}
		}

		// Reached for any Binding4 value without a case, including integers cast to Binding4
		// outside its declared members.
		throw new ArgumentException(ResourceStrings2.GetString(-923334613));
	}

	public override bool TryParse(string text, out Binding4 value)
	{
		// ToLower follows the current culture, unlike the invariant lowering in
		// BackgroundStyleWriter, so culture-specific case rules can change the compared text; a
		// null text throws NullReferenceException here.
		var lowered = text.ToLower();
		// Each hash test runs first, so a resource string is fetched and compared only when the
		// hashes agree. The string comparison still decides, so two texts sharing a hash are not
		// confused.
		var hash = Fnv1aHasher2.ComputeFnvHash(lowered);
		// Attribute's resource string is also the keyword BackgroundStyleWriter drops from a
		// background shorthand.
		if (hash == 2453644182u && lowered == ResourceStrings2.GetString(-923524676))
		{
			value = Binding4.Attribute;
			return true;
		}

		if (hash == 3490291555u && lowered == ResourceStrings2.GetString(-923523618))
		{
			value = Binding4.Background;
			return true;
		}

		if (hash == 2470140894u && lowered == ResourceStrings2.GetString(-923329222))
		{
			value = Binding4.BackgroundAttachment;
			return true;
		}

		if (hash == 2740943146u && lowered == ResourceStrings2.GetString(-923523666))
		{
			value = Binding4.BackgroundColor;
			return true;
		}

		if (hash == 407568404u && lowered == ResourceStrings2.GetString(-923523664))
		{
			value = Binding4.BackgroundImage;
			return true;
		}

		if (hash == 2339103823u && lowered == ResourceStrings2.GetString(-923523707))
		{
			value = Binding4.BackgroundPosition;
			return true;
		}

		if (hash == 3676190395u && lowered == ResourceStrings2.GetString(-923523690))
		{
			value = Binding4.BackgroundRepeat;
			return true;
		}

		if (hash == 2893946985u && lowered == ResourceStrings2.GetString(-923523738))
		{
			value = Binding4.Border;
			return true;
		}

		if (hash == 671045740u && lowered == ResourceStrings2.GetString(-923523722))
		{
			value = Binding4.BorderColor;
			return true;
		}

		if (hash == 1561441712u && lowered == ResourceStrings2.GetString(-923523769))
		{
			value = Binding4.BorderStyle;
			return true;
		}

		if (hash == 1472109498u && lowered == ResourceStrings2.GetString(-923523753))
		{
			value = Binding4.BorderWidth;
			return true;
		}

		if (hash == 1364165433u && lowered == ResourceStrings2.GetString(-923523801))
		{
			value = Binding4.Font;
			return true;
		}

		if (hash == 4177292349u && lowered == ResourceStrings2.GetString(-923523800))
		{
			value = Binding4.FontFamily;
			return true;
		}

		if (hash == 3185987134u && lowered == ResourceStrings2.GetString(-923523783))
		{
			value = Binding4.FontSize;
			return true;
		}

		if (hash == 2301512864u && lowered == ResourceStrings2.GetString(-923523826))
		{
			value = Binding4.FontStyle;
			return true;
		}

		if (hash == 3406319174u && lowered == ResourceStrings2.GetString(-923523821))
		{
			value = Binding4.FontWeight;
			return true;
		}

		if (hash == 946971642u && lowered == ResourceStrings2.GetString(-923523356))
		{
			value = Binding4.FontVariant;
			return true;
		}

		if (hash == 848251934u && lowered == ResourceStrings2.GetString(-923523351))
		{
			value = Binding4.LineHeight;
			return true;
		}

		throw new ArgumentException(ResourceStrings2.GetString(-923431729));
	}
}
