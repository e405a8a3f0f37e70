/*
 * Feeds decompressed bytes to a decoder stage. Prepare builds a decompression stream over the
 * given source, and ReadBlock then pulls blocks from it, so Prepare must run before any read.
 */
using System;
using System.IO;
using System.IO.Compression;

internal sealed class DecompressionReader : DecoderStageBase
{
	private Stream sourceStream;

	private Stream decompressor;

	private ConfigBase config;

	public DecompressionReader(ImageSource source, int index, int length, ConfigBase config)
		: base(source, index, length, config)
	{
		this.config = config;
	}

	public override void Prepare(SourceStream source)
	{
		// Releases the stream from an earlier Prepare before building a new chain.
		decompressor?.Dispose();
		sourceStream = new TransformingStream(b.mkh(), new StreamWrapper(source.ndt().ngd(), source.nds(), source.v(), false, true, true, true), 0L, -1L, false, true, true, true);
		decompressor = StreamChunker.CreateCompressionStream(sourceStream, CompressionMode.Decompress, true);
	}

	public override ReadResult ReadBlock(byte[] buffer, int count)
	{
		ReadResult result = default(ReadResult);
		try
		{
			result.v = StreamChunker.ReadFully(decompressor, buffer, 0, count);
		}
		catch (Exception ex)
		{
			ErrorLog.v(ex);
		}
		// If ReadFully throws, the error is logged, v keeps its default zero, and d comes out
		// false, as for an empty read.
		result.d = result.v > 0;
		return result;
	}
}
