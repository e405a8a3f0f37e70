/*
 * Base for PNG chunk readers: each subclass gives its chunk type and parses the chunk data.
 * ReadChunk reads the big-endian length, skips the type, parses the data and moves to the chunk
 * end. In strict mode it also checks the CRC. Strict mode applies when the appearance's line
 * weight is zero or the appearance is an enabled FlagState2. Otherwise truncation and CRC checks
 * are skipped, and ReadChunk steps past the CRC field.
 */
using ZenviNor;
using ZenviNor.CadExceptions;
internal abstract class PngChunkReader
{
	/// <summary>
	/// Header, image data, palette and end are the chunk types treated as critical.
	/// </summary>
	public bool IsCriticalChunk()
	{
		if (ReadChunkType() == PngChunkType.Header)
		{
			return true;
		}
		if (ReadChunkType() == PngChunkType.ImageData)
		{
			return true;
		}
		if (ReadChunkType() == PngChunkType.Palette)
		{
			return true;
		}
		return ReadChunkType() == PngChunkType.End;
	}

	public bool MatchesChunkType(BigEndianStream stream)
	{
		// Skips the length field and compares the type field with this reader's type. The stream
		// is left just past the type.
		stream.Seek(4L, SeekOrigin.Current);
		return stream.ReadInt32() == (int)ReadChunkType();
	}

	public Chunk ReadChunk(BigEndianStream stream, EntityAppearance appearance)
	{
		bool strict = false;
		if (appearance != null)
		{
			strict = ((int)appearance.GetLineWeight() == 0 || ((object)appearance is FlagState2 && ((FlagState2)(object)appearance).GetIsEnabled()));
		}
		int length = stream.ReadInt32();
		stream.Seek(4L, SeekOrigin.Current);
		long endPosition = stream.Position + length;
		// A chunk that reaches or passes the stream end leaves no room for its CRC. Example:
		// position 100, length 50 and stream length 150 take this path. A critical chunk is
		// rejected in strict mode; any other chunk is skipped with null.
		if (endPosition >= stream.Length)
		{
			if (IsCriticalChunk() && strict)
			{
				throw new ImageLoadException(ResourceStrings2.GetString(-923676312));
			}
			stream.Seek(4L, SeekOrigin.Current);
			return null;
		}
		Chunk result = ReadChunkData(stream, length);
		// The position is set to the chunk end no matter how much ReadChunkData consumed.
		stream.Position = endPosition;
		// Fewer than four bytes left means the CRC is missing.
		if (stream.Position + 4 > stream.Length)
		{
			if (strict)
			{
				throw new ImageLoadException(ResourceStrings2.GetString(-923676312));
			}
			return result;
		}
		if (strict)
		{
			if (!VerifyCrc(stream, length))
			{
				if (IsCriticalChunk())
				{
					throw new ImageLoadException(string.Format(ResourceStrings2.GetString(-923676341), ReadChunkType()));
				}
				// In strict mode, a non-critical chunk with a bad CRC is dropped as null instead
				// of throwing.
				return null;
			}
		}
		else
		{
			stream.Seek(4L, SeekOrigin.Current);
		}
		return result;
	}

	private bool VerifyCrc(BigEndianStream stream, int length)
	{
		// Steps back over the data and the four type bytes, because the PNG CRC covers both. The
		// stored CRC is read right after the bytes that were hashed.
		stream.Seek(-length - 4, SeekOrigin.Current);
		int crc = Crc32Calculator3.Compute(stream.Stream, length + 4);
		return stream.ReadInt32() == crc;
	}

	public abstract PngChunkType ReadChunkType();

	protected abstract Chunk ReadChunkData(BigEndianStream stream, int length);
}
