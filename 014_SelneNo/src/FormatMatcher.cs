/*
 * Decides whether a named entry applies, given the object stack. Each of five known names requires
 * a PropertyDictionary at a set stack position: the top, position 1 or position 2. Any other name
 * returns false.
 */
#pragma warning disable

sealed class FormatMatcher : EntryFilter2
{
	public override bool MatchesEntry(string name, ObjectStack stack)
	{
		if (name == StringDecoder.DecodeString(312530919))
		{
			return stack.TopIsType<PropertyDictionary>();
		}
		if (name == StringDecoder.DecodeString(312646920))
		{
			return stack.IsTypeAt<PropertyDictionary>(1);
		}
		if (name == StringDecoder.DecodeString(312647026))
		{
			return stack.IsTypeAt<PropertyDictionary>(2);
		}
		if (name == StringDecoder.DecodeString(312946074))
		{
			return stack.TopIsType<PropertyDictionary>();
		}
		if (name == StringDecoder.DecodeString(312561416))
		{
			return stack.IsTypeAt<PropertyDictionary>(1);
		}
		return false;
	}
}
