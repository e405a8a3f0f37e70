/*
 * Declares a byte source read in chunks: a chunk size, a total length, enumeration of byte-array
 * chunks over an index range of a supplied buffer, and two Seek overloads that return a long.
 */
using System.Collections;
using System.Collections.Generic;

internal interface IChunkedStream
{
	int ChunkSize();

	long TotalLength();

	IEnumerable<byte[]> ReadChunks(byte[] data, int startIndex, int endIndex);

	long Seek(int start, int end);

	long Seek(int end);
}
