/*
 * Writes a stream whose first byte records one of four modes. It then either passes data straight
 * through or routes it through one of three encoder streams, all on top of a BlockStreamWriter
 * that may be given a key. Wrap or WrapEncrypted sets up the chain, and only while no chain is
 * open; Flush2 tears the chain down, after which the instance can wrap a new target.
 */
using System;
using System.IO;

internal sealed class CompressionStreamWriter : IFlushable2
{
	private readonly dio mode;

	private readonly int level;

	private Stream stream;

	private BlockStreamWriter blockWriter;

	public CompressionStreamWriter(dio mode)
		: this(mode, -1)
	{
	}

	public CompressionStreamWriter(dio mode, int level)
	{
		// mode must be 0 to 3; level must be -1, which the one-argument constructor passes, or 0
		// to 9.
		if ((int)mode < 0 || (int)mode > 3)
		{
			throw new ArgumentException(StringTable.cgza(1246076080), StringTable.cgza(1246076052));
		}
		if (level != -1 && (level < 0 || level > 9))
		{
			throw new ArgumentException(StringTable.cgza(1246076033) + level);
		}
		this.mode = mode;
		this.level = level;
	}

	public Stream Wrap(Stream target)
	{
		if (stream != null)
		{
			throw new InvalidOperationException(StringTable.cgza(1246076007));
		}
		if (target == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1246075961));
		}
		blockWriter = new BlockStreamWriter(target, ChunkKind2.ezht);
		InitializeStream();
		return new mtl(this, stream);
	}

	public Stream WrapEncrypted(Stream target, byte[] key)
	{
		if (stream != null)
		{
			throw new InvalidOperationException(StringTable.cgza(1246076007));
		}
		if (target == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1246075958));
		}
		if (key == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1246075939));
		}
		blockWriter = new BlockStreamWriter(target, ChunkKind2.ezht, key);
		InitializeStream();
		return new mtl(this, stream);
	}

	private void InitializeStream()
	{
		// The mode byte goes to blockWriter before any payload, so it comes first in every mode.
		blockWriter.WriteByte((byte)mode);
		switch (mode)
		{
		case dio.aqoj:
			stream = blockWriter;
			break;
		case dio.bbex:
			stream = StreamFactory2.WrapStream(blockWriter, level, true);
			break;
		case dio.cjih:
			stream = tcx.edob(blockWriter, level, true);
			break;
		case dio.cskr:
			stream = StreamWrapperFactory.CreateEncoderStream(blockWriter, true);
			break;
		default:
			throw new InvalidOperationException();
		}
	}

	[Obsolete("Dispose any opened Stream directly")]
	public void Flush2()
	{
		if (stream != null)
		{
			// In the pass-through mode stream is blockWriter itself, so nothing is disposed here;
			// blockWriter is flushed only after the outer stream is disposed.
			if (stream != blockWriter)
			{
				stream.Dispose();
			}
			stream = null;
			blockWriter.ClearBuffer();
			blockWriter.Flush();
			blockWriter = null;
		}
	}
}
