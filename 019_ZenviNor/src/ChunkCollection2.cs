/*
 * Wraps one list, created empty; GetChunks returns that same list, so callers edit it in place.
 */
using System.Collections.Generic;

internal sealed class ChunkCollection2
{
	private readonly List<GuidIntPair> chunks;

	public ChunkCollection2()
	{
		chunks = new List<GuidIntPair>();
	}

	public List<GuidIntPair> GetChunks()
	{
		return chunks;
	}
}
