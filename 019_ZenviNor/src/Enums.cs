/*
 * Two converters map enum values to text and back, with every string coming from ResourceStrings2
 * by numeric ID. Encode picks the string for a value with a switch. TryParse lowercases its input
 * and looks for the entry that shares that string. Encode and TryParse must use the same ID for
 * each member, or a value written by Encode will not read back.
 */
using System;

#pragma warning disable 168, 169, 1591, 1573, 1587
internal sealed class ModeConverter4 : EnumConverterBase<Mode5>
{
	/// <summary>
	/// Converts value to string.
	/// </summary>
	public override string Encode(Mode5 value)
	{
		// Unhandled values, including integers cast to Mode5 that name no member, fall to the
		// default branch and throw.
		switch (value)
		{
			case Mode5.Normal:
				return ResourceStrings2.GetString(-923434261);
			case Mode5.Unspecified:
				return ResourceStrings2.GetString(-923431702);
			case Mode5.Pixels:
				return ResourceStrings2.GetString(-923524141);
			default:
				throw new ArgumentException(ResourceStrings2.GetString(-923334613));
		}
	}

	/// <summary>
	/// Converts a string to value.
	/// </summary>
	public override bool TryParse(string text, out Mode5 result)
	{
		// Lowercasing makes matching case-insensitive on the input side only, so a match is
		// possible only when the resource string itself has no uppercase letters; a null text
		// throws NullReferenceException here.
		string lowered = text.ToLower();
		if (lowered == ResourceStrings2.GetString(-923434261))
		{
			result = Mode5.Normal;
			return true;
		}
		if (lowered == ResourceStrings2.GetString(-923431702))
		{
			result = Mode5.Unspecified;
			return true;
		}
		if (lowered == ResourceStrings2.GetString(-923524141))
		{
			result = Mode5.Pixels;
			return true;
		}
		// Unmatched text raises ArgumentException, so every return from this method is true.
		throw new ArgumentException(ResourceStrings2.GetString(-923334613));
	}
}

internal sealed class ResultConverter : EnumConverterBase<EscapedTextDecoder.ShapeDescriptor>
{
	/// <summary>
	/// Converts value to string.
	/// </summary>
	public override string Encode(EscapedTextDecoder.ShapeDescriptor value)
	{
		switch (value)
		{
			case EscapedTextDecoder.ShapeDescriptor.Jpeg:
				return ResourceStrings2.GetString(-923523964);
			case EscapedTextDecoder.ShapeDescriptor.Png:
				return ResourceStrings2.GetString(-923524860);
			case EscapedTextDecoder.ShapeDescriptor.Jpeg2000:
				return ResourceStrings2.GetString(-923523947);
			case EscapedTextDecoder.ShapeDescriptor.Bmp:
				return ResourceStrings2.GetString(-923523999);
			case EscapedTextDecoder.ShapeDescriptor.Tiff:
				return ResourceStrings2.GetString(-923523981);
			case EscapedTextDecoder.ShapeDescriptor.Gif:
				return ResourceStrings2.GetString(-923524028);
			case EscapedTextDecoder.ShapeDescriptor.Wmf:
				return ResourceStrings2.GetString(-923524012);
			default:
				throw new ArgumentException(ResourceStrings2.GetString(-923334613));
		}
	}

	/// <summary>
	/// Converts a string to value.
	/// </summary>
	public override bool TryParse(string text, out EscapedTextDecoder.ShapeDescriptor result)
	{
		string lowered = text.ToLower();
		// The hash narrows the search to one candidate, and the string comparison that follows
		// confirms it, so two inputs with the same hash cannot be mistaken for each other.
		uint num = Fnv1aHasher2.ComputeFnvHash(lowered);
		// The nested comparisons form a binary search over the seven hash constants; for example,
		// a hash of 1761125480 passes both upper-bound checks and leads only to the Bmp
		// comparison. Each constant must equal ComputeFnvHash of its lowercased resource string,
		// so changing a string means recomputing its constant.
		if (num <= 2132358628)
		{
			if (num <= 1761125480)
			{
				if (num != 111583397)
				{
					if (num == 1761125480)
					{
						if (lowered == ResourceStrings2.GetString(-923523999))
						{
							result = EscapedTextDecoder.ShapeDescriptor.Bmp;
							return true;
						}
					}
				}
				else
				{
					if (lowered == ResourceStrings2.GetString(-923523964))
					{
						result = EscapedTextDecoder.ShapeDescriptor.Jpeg;
						return true;
					}
				}
			}
			else
			{
				if (num == 2132358628)
				{
					if (lowered == ResourceStrings2.GetString(-923523947))
					{
						result = EscapedTextDecoder.ShapeDescriptor.Jpeg2000;
						return true;
					}
				}
			}
		}
		else
		{
			if (num <= 3300482109)
			{
				if (num != 2374006294)
				{
					if (num == 3300482109)
					{
						if (lowered == ResourceStrings2.GetString(-923523981))
						{
							result = EscapedTextDecoder.ShapeDescriptor.Tiff;
							return true;
						}
					}
				}
				else
				{
					if (lowered == ResourceStrings2.GetString(-923524028))
					{
						result = EscapedTextDecoder.ShapeDescriptor.Gif;
						return true;
					}
				}
			}
			else
			{
				if (num != 3983960977)
				{
					if (num == 4158381342)
					{
						if (lowered == ResourceStrings2.GetString(-923524860))
						{
							result = EscapedTextDecoder.ShapeDescriptor.Png;
							return true;
						}
					}
				}
				else
				{
					if (lowered == ResourceStrings2.GetString(-923524012))
					{
						result = EscapedTextDecoder.ShapeDescriptor.Wmf;
						return true;
					}
				}
			}
		}
		// Both an unknown hash and a matching hash whose string comparison fails end here.
		throw new ArgumentException(ResourceStrings2.GetString(-923431729));
	}
}
