/*
 * Helpers over chunk sequences: both FindChunk overloads forward to overloads that take an extra
 * null argument, and InvokeForEach runs a callback on each element.
 */
using System.Collections.Generic;


using System.Collections.Generic;
using SelneNo.FileFormats.Djvu.DataChunks;
using SelneNo.FileFormats.Djvu.DataChunks.Enums;
internal sealed partial class ChunkUtilities
{
	public static DjvuChunk FindChunk(IEnumerable<DjvuChunk> chunks, ChunkTypes chunkType)
	{
		return FindChunk(chunks, chunkType, null);
	}

	public static FormatAttributes FindChunk(IEnumerable<FormatAttributes> nonCompChunks)
	{
		return FindChunk(nonCompChunks, null);
	}

	public static void InvokeForEach<T>(IEnumerable<T> chunks, Callback2<T> predicate)
	{
		foreach (T chunk in chunks)
		{
			// A fresh ItemInvoker wraps the callback for every element, in enumeration order.
			new ItemInvoker<T>(new ItemCallback<T>(predicate.Invoke)).crhe(chunk);
		}
	}
}
