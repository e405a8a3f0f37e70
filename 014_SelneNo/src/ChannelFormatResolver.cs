/*
 * Maps a document type string, compared against StringTable entries, to a channel count: one type
 * gives 3, another 4, and two give 1.
 */
using System;

internal static class ChannelFormatResolver
{
	public static int ResolveChannelCount(string document_type, bool throw_if_not_supported)
	{
		if (string.IsNullOrEmpty(document_type))
		{
			throw new ArgumentException(StringTable.GetString(1522693537));
		}
		if (document_type == StringTable.GetString(1522694869))
		{
			return 3;
		}
		if (document_type == StringTable.GetString(1522694853))
		{
			return 4;
		}
		if (document_type == StringTable.GetString(1522695909) || document_type == StringTable.GetString(1522693532))
		{
			return 1;
		}
		// Unrecognised types throw NotSupportedException with the type in the message when
		// requested; otherwise they default to 3.
		if (throw_if_not_supported)
		{
			string text = StringTable.GetString(1522693506);
			throw new NotSupportedException(string.Format(text, document_type));
		}
		return 3;
	}

	public static bool IsKnownFormat(string chunkType)
	{
		// Accepts only the 3-channel type, the 4-channel type and the first 1-channel string, not
		// the second.
		if (chunkType == StringTable.GetString(1522694869) || chunkType == StringTable.GetString(1522694853) || chunkType == StringTable.GetString(1522695909))
		{
			return true;
		}
		return false;
	}
}
