/*
 * Reads and writes raw data blocks. Reading scans to the first zero byte, then accepts the block
 * only if one of three fixed headers starts at a set distance before that zero; it returns the
 * bytes ahead of the header and leaves the stream past the header and any zeros after it. Writing
 * emits the block, then a 257-byte trailer unless HasDefaultTrailer already finds it, then one
 * final zero.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

internal sealed class GifDataBlockCodec : DataBlockCodecBase
{
	private static readonly byte[] _netscapeHeader = new byte[] { 78, 69, 84, 83, 67, 65, 80, 69, 50, 46, 48 };
	private static readonly byte[] _animationExtensionHeader = new byte[] { 65, 78, 73, 77, 69, 88, 84, 83, 49, 46, 48 };
	private static readonly byte[] _xmpExtensionHeader = new byte[] { 88, 77, 80, 32, 68, 97, 116, 97, 88, 77, 80 };

	public byte[] ReadDataBlock(StreamContainer streamContainer)
	{
		if (streamContainer == null)
			throw new ArgumentNullException("sc");

		Stream stream = streamContainer.Stream;
		
		// finding block terminating byte by loop
		long pos = stream.Position;
		int count = 0;
		// count includes the zero byte itself, so after the loop result[count - 1] is the
		// terminator.
		int b = stream.ReadByte();
		while (b != -1)
		{
			count++;
			if (b == 0)
				break;
			b = stream.ReadByte();
		}
		// -1 here means the stream ended before any zero byte was seen.
		if (b == -1)
			throw new GifImageException("Block Terminator not found.");

		byte[] result = new byte[count + 258]; //read block terminated by bock terminator + up to 257 bytes for terminating stream
		stream.Seek(pos, SeekOrigin.Begin);
		int n = stream.Read(result, 0, result.Length);

		var specialHeaders = new List<byte[]>
		{
			_netscapeHeader,
			_animationExtensionHeader,
			_xmpExtensionHeader
		};
		// Each entry pairs with the header at the same index and is how many bytes before the
		// terminator that header must begin.
		int[] searchStarts = new int[] { 256, 197, 0 };

		//search stream terminated text inside special blocks
		for (int i = 0; i < specialHeaders.Count; i++)
		{
			// For example, with count = 300 the terminator sits at 299, so the first header is
			// checked at 299 - 256 = 43, and a match yields a 43-byte block.
			int limit = FindHeader(result, count, n, specialHeaders[i], searchStarts[i]);
			if (limit != -1)
			{
				byte[] block = new byte[limit];
				Array.Copy(result, 0, block, 0, limit);

				//setting stream position
				stream.Seek(pos + limit + specialHeaders[i].Length, SeekOrigin.Begin);
				while (stream.ReadByte() == 0) ;
				// The skip loop also consumes the first non-zero byte, so stepping back one leaves
				// it as the next byte to read.
				stream.Position -= 1;
				return block;
			}
		}

		throw new GifImageException("Unknown block");
	}

	public void WriteDataBlock(byte[] block, Stream stream)
	{
		if (block == null)
			throw new ArgumentNullException("block");
		if (stream == null)
			throw new ArgumentNullException("stream");

		stream.Write(block, 0, block.Length);
		// Blocks without the 257-byte trailer, including all blocks under 257 bytes, get it here.
		if (!HasDefaultTrailer(block))
		{
			stream.WriteByte(1);
			for (byte i = 255; i > 0; i--)
				stream.WriteByte(i);
			stream.WriteByte(0);
		}

		stream.WriteByte(0);
	}

	static bool HasDefaultTrailer(byte[] block)
	{
		if (block == null)
			throw new ArgumentNullException("block");

		bool result = block.Length >= 257;
		//default last 257 bytes layout: 1, 255, 254, ..., 2, 1, 0
		if (block.Length >= 257)
		{
			int start = 0;
			int trailerStart = block.Length - 1;

			// Walking back from the last byte, the k-th byte from the end must equal k for k from
			// 0 to 255; the byte before those must then be 1.
			for (; start < 256; start++)
			{
				if (block[trailerStart] != start)
				{
					result = false;
					break;
				}
				trailerStart--;
			}
			if (result && block[trailerStart] != 1)
				result = false;
		}
		return result;
	}

	static int FindHeader(byte[] bytes, int count, int n, byte[] header, int terminatingByteIndex)
	{
		// pos is the terminator's index; a start distance larger than it would place the header
		// before the buffer's beginning.
		int pos = count - 1;
		if (pos < terminatingByteIndex) return -1;

		int i = pos - terminatingByteIndex;
		// n is how many bytes Read actually filled, so a header running past them cannot match.
		if (i + header.Length > n) return -1; 

		for (int j = 0; j < header.Length; j++)
			if (bytes[i + j] != header[j])
				return -1;
		return i;
	}
}
