/*
 * Fills the matcher's parts list, at construction, with three strings from
 * StringDecoder.DecodeString.
 */
using System.Collections.Generic;

internal sealed class KnownTagSet : PartsMatcher
{
	public KnownTagSet()
	{
		parts = new List<string>
		{
			StringDecoder.DecodeString(312648295),
			StringDecoder.DecodeString(312648310),
			StringDecoder.DecodeString(312648196)
		};
	}
}
