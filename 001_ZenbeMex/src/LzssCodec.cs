/*
 * Compresses a stream into, and expands it from, a chunked LZSS layout: one leading byte, then
 * chunks that each start with a 16-bit header. Bit 15 of the header marks a compressed chunk, and
 * the low 12 bits hold the chunk size minus 3, with the size counting the header. Compress cuts
 * the input into 4096-byte blocks and builds one LzssCodec per block. EncodeChunk fills the flag
 * groups, and CompressChunk then writes them or falls back to a raw copy. FindToken searches only
 * the current block, and Decompress passes each token the output position relative to its chunk's
 * start.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class LzssCodec
{
	private readonly byte[] currentChunk;

	private readonly BinaryWriter writer;

	/// <summary>
	/// Finished groups of up to eight tokens; each group adds one flag byte to
	/// compressedCurrentChunkLength.
	/// </summary>
	private readonly List<FlagGroup> compressedChunkFlags = new List<FlagGroup>();

	private FlagGroup chunkFlag = new FlagGroup();

	/// <summary>
	/// Encoded size of the block so far, token bytes plus flag bytes; reaching 4096 makes the block
	/// go out raw.
	/// </summary>
	private int compressedCurrentChunkLength;

	private LzssCodec(byte[] currentChunk, BinaryWriter writer)
	{
		this.currentChunk = currentChunk;
		this.writer = writer;
	}

	internal static void Decompress(Stream inStream, MemoryStream decompressedStream)
	{
		BinaryReader binaryReader = new BinaryReader(inStream);
		BinaryWriter binaryWriter = new BinaryWriter(decompressedStream);
		// Skips the leading byte that Compress writes.
		binaryReader.ReadByte();
		while (binaryReader.BaseStream.Position < binaryReader.BaseStream.Length - 1)
		{
			int chunkOutputStart = (int)binaryWriter.BaseStream.Position;
			int chunkStart = (int)binaryReader.BaseStream.Position;
			ushort header = binaryReader.ReadUInt16();
			// The size includes the 2-byte header: a compressed header 0xB000|(n-1) gives n+2, and
			// the raw header 0x3FFF gives 0xFFF+3 = 4098, so 4096 data bytes follow.
			int chunkSize = (header & 0xFFF) + 3;
			// Chunks with bit 15 set are compressed; any other chunk is stored raw.
			if ((header >> 15) != 0)
			{
				while (binaryReader.BaseStream.Position < chunkStart + chunkSize)
				{
					// Flag bits are read least significant first, where 0 means one literal byte
					// and 1 means a 2-byte token; the inner check stops partway through a flag
					// byte at the chunk boundary.
					int flagByte = binaryReader.ReadByte();
					int bit = 0;
					while (bit < 8 && binaryReader.BaseStream.Position < chunkStart + chunkSize)
					{
						if ((flagByte & 1) == 0)
						{
							byte value = binaryReader.ReadByte();
							binaryWriter.Write(value);
						}
						else
						{
							ushort token = binaryReader.ReadUInt16();
							// Bytes already produced for this chunk, so token positions are
							// relative to the chunk, matching FindToken's search within one block.
							int offset = (int)binaryWriter.BaseStream.Position - chunkOutputStart;
							LzToken.bkbm(token, offset, binaryWriter);
						}
						bit++;
						flagByte >>= 1;
					}
				}
				continue;
			}
			binaryWriter.Write(binaryReader.ReadBytes(chunkSize - 2));
		}
	}

	internal static void Compress(Stream inStream, MemoryStream compressedStream)
	{
		BinaryWriter binaryWriter = new BinaryWriter(compressedStream);
		// Leading byte that Decompress reads and discards.
		binaryWriter.Write((byte)1);
		BinaryReader binaryReader = new BinaryReader(inStream);
		try
		{
			while (binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
			{
				int remaining = (int)(binaryReader.BaseStream.Length - binaryReader.BaseStream.Position);
				int chunkLength = Math.Min(4096, remaining);
				// Each block gets a fresh codec, so flag state never carries from one block to the
				// next.
				LzssCodec codec = new LzssCodec(binaryReader.ReadBytes(chunkLength), binaryWriter);
				codec.CompressChunk();
			}
		}
		finally
		{
			// Disposing the BinaryReader also closes inStream; the writer is not disposed, so
			// compressedStream stays open for the caller.
			binaryReader.Dispose();
		}
	}

	private void CompressChunk()
	{
		EncodeChunk();
		// A block whose encoding does not stay below 4096 bytes is stored raw instead.
		if (compressedCurrentChunkLength >= 4096)
		{
			WriteChunkRaw();
			return;
		}
		WriteChunkToStream();
	}

	private void EncodeChunk()
	{
		compressedChunkFlags.Clear();
		compressedCurrentChunkLength = 0;
		int position = 0;
		// Stops once the encoding reaches 4096 bytes, since CompressChunk will then store the
		// block raw anyway.
		while (position < currentChunk.Length && compressedCurrentChunkLength < 4096)
		{
			LzToken token = FindToken(position);
			position += token.bkbn();
			AddToken(token);
			compressedCurrentChunkLength += token.bkbm().Length;
		}
		// Flushes the last, partly filled flag group and counts its flag byte.
		if (chunkFlag.bxnd() > 0)
		{
			compressedChunkFlags.Add(chunkFlag);
			compressedCurrentChunkLength++;
		}
	}

	private void AddToken(LzToken token)
	{
		// Once the current group reports 8 it is closed and its flag byte counted before a new
		// group starts.
		if (chunkFlag.bxnd() == 8)
		{
			compressedChunkFlags.Add(chunkFlag);
			chunkFlag = new FlagGroup();
			compressedCurrentChunkLength++;
		}
		chunkFlag.bxnd(token);
	}

	private LzToken FindToken(int pos)
	{
		int candidate = pos - 1;
		int chunkLength = currentChunk.Length;
		int bestLength = 0;
		int bestStart = 0;
		// Scans every earlier position from nearest to farthest, and the strict > keeps the
		// nearest of equal-length matches. A match may run past pos: in "abcabcabc" at pos 3,
		// candidate 0 matches 6 bytes.
		for (; candidate >= 0; candidate--)
		{
			int source = candidate;
			int target = pos;
			int matchLength = 0;
			while (target < chunkLength && currentChunk[target] == currentChunk[source])
			{
				source++;
				target++;
				matchLength++;
			}
			if (matchLength > bestLength)
			{
				bestLength = matchLength;
				bestStart = candidate;
			}
		}
		// Matches shorter than 3 bytes become a literal.
		if (bestLength >= 3)
		{
			return LzToken.bkbm(pos, bestStart, bestLength);
		}
		return LzToken.bkbm(currentChunk[pos]);
	}

	private void WriteChunkRaw()
	{
		// 0x3FFF has bit 15 clear, which marks the chunk raw, and its low 12 bits give the
		// 4096-byte body that Decompress reads.
		writer.Write((ushort)16383);
		writer.Write(currentChunk);
		// Pads a short final block so the body always matches the fixed size the header declares.
		int padding = 4096 - currentChunk.Length;
		for (int i = 0; i < padding; i++)
		{
			writer.Write((byte)0);
		}
	}

	private void WriteChunkToStream()
	{
		// 0xB000 sets bit 15, and the low 12 bits hold the encoded length minus 1, which
		// Decompress turns into length + 2 to cover the header.
		ushort value = (ushort)(0xB000 | (compressedCurrentChunkLength - 1));
		writer.Write(value);
		foreach (FlagGroup compressedChunkFlag in compressedChunkFlags)
		{
			writer.Write(compressedChunkFlag.bxne());
		}
	}
}
