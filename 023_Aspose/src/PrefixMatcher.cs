using System;
using System.Collections.Generic;

/// <summary>
/// Detects data that starts with a known version prefix followed by image entries.
/// </summary>
internal sealed class PrefixMatcher : PrefixMatcherBase
{
	/// <summary>
	/// Initializes a new instance of the <see cref="PrefixMatcher"/> class.
	/// </summary>
	public PrefixMatcher()
	{
	}

	/// <summary>
	/// Returns a value indicating whether the provided source starts with a known version prefix.
	/// </summary>
	/// <param name="source">The source stream.</param>
	/// <param name="offset">An additional offset at which to read data from source.</param>
	/// <param name="innerImages">List of inner images for composite formats.</param>
	/// <returns>
	/// <c>true</c> if source starts with a known version prefix; otherwise, <c>false</c>.
	/// </returns>
	public bool MatchPrefix(ByteSource2 source, long offset, List<Chunk> innerImages)
	{
		try
		{
			string ident = source.mqn(offset, Math.Min(15, source.d() - offset));
			int additionalOffest;
			// Four version prefixes are recognised, and all of them put the entries 12 bytes past
			// offset.
			if (ident.StartsWith("v2.0") || ident.StartsWith("v3.0") || ident.StartsWith("v3.5") || ident.StartsWith("v4.0"))
			{
				additionalOffest = 12;
			}
			else
			{
				return false;
			}

			// Entries are appended; items already in innerImages are kept.
			innerImages.AddRange(TiffReader.ReadEntries(source, offset + additionalOffest));
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}
}
