/// <summary>
/// Base parser for PNG chunks: reads the length, skips the type field, lets the subclass parse the
/// body, then checks or skips the trailing 4-byte CRC. Checking applies when options' g_ is zero,
/// or when options is an enabled FlagState; with null options nothing is checked. IHDR, IDAT, PLTE
/// and IEND count as critical, so failures there throw while other chunks yield null.
/// </summary>
internal abstract class PngChunk : ChunkParser
{
	protected PngChunk()
	{
	}

	public bool CreateError()
	{
		return this.GetChunkType() == NodeKind2.IHDR || this.GetChunkType() == NodeKind2.IDAT || this.GetChunkType() == NodeKind2.PLTE || this.GetChunkType() == NodeKind2.IEND;
	}

	public override ChunkData CreateReader(BigEndianReader2 reader, DecodeOptions options)
	{
		long end;
		ChunkData chunk;
		bool checkCrc = false;
		if (options != null)
		{
			if ((int)options.g_ != 0)
			{
				FlagState state = (object)options as FlagState;
				checkCrc = state != null && state.GetEnabled();
			}
			else
			{
				checkCrc = true;
			}
		}
		int length = reader.ReadInt32();
		// Skips the 4-byte chunk type.
		reader.KziFd(4, SeekMode.Current);
		end = reader.KziFd() + (long)length;
		// A body ending at or past KziFv() is parsed best-effort; single & evaluates CreateError
		// even when checking is off.
		if (end >= reader.KziFv())
		{
			if (this.CreateError() & checkCrc)
			{
				ChunkParser.CreateError();
			}
			try
			{
				chunk = this.CreateReaderWithLength(reader, length);
			}
			catch
			{
				// Any parse failure here becomes a DefaultNode2 instead of propagating.
				chunk = new DefaultNode2();
			}
			// Lands past the CRC that would follow the body.
			reader.KziFd(end + 4, SeekMode.Begin);
			return chunk;
		}
		chunk = this.CreateReaderWithLength(reader, length);
		end = reader.KziFd(end, SeekMode.Begin);
		// No room for a CRC: the chunk is returned unverified.
		if (end + 4 > reader.KziFv())
		{
			if (checkCrc)
			{
				ChunkParser.CreateError();
			}
			return chunk;
		}
		if (checkCrc)
		{
			if (!ChunkParser.CheckLength(reader, length))
			{
				if (!this.CreateError())
				{
					return null;
				}
				throw new CacheException(string.Format(ResourceStrings.GetString(-1405872955), this.GetChunkType()));
			}
		}
		else
		{
			// Unchecked chunks still step over their CRC bytes.
			reader.KziFd(4, SeekMode.Current);
		}
		return chunk;
	}

	public override int ExpectedSize
	{
		get
		{
			return (int)this.GetChunkType();
		}
	}

	public abstract NodeKind2 GetChunkType();
}
