/*
 * Writes a dictionary-framed block whose byte length is known only after its body is written.
 * Subclasses fill an in-memory buffer through Output. EmitContent then writes the dictionary with
 * a length chunk, streams the buffer through a chosen filter and sets the chunk to the byte count.
 * WriteExtra writes that chunk, so it depends on EmitContent having run first.
 */
using System;
using System.IO;

/// <summary>
/// Base class for PDF objects where length must be known before the object itself
/// </summary>
internal class BinaryBlockWriter : BlockWriter
{
	public BinaryBlockWriter(ElementContext mem) : base(mem)
	{
		// The buffer must exist before any subclass writes through Output.
		ResetBuffer();
	}

	protected void ResetBuffer()
	{
		buffer = new MemoryStream();
	}

	internal Stream Output()
	{
		return buffer;
	}

	internal virtual void WriteContent(IBinaryWriter pdfWriter)
	{
	}

	protected virtual void BeforeWrite()
	{
	}

	protected override void EmitContent(IBinaryWriter pdfWriter)
	{
		try
		{
            BeforeWrite();
			pdfWriter.BeginDictionary();

			lengthChunk = new Chunk(GetSource());
			WriteContent(pdfWriter);
			pdfWriter.cnqf(StringTable2.Lookup(-2076965401), lengthChunk);

			Compressor filter = SelectFormatter();
            filter.abpm(pdfWriter);

			pdfWriter.EndDictionary();

			// The length is the gap between the two positions taken around the filter write: start
			// 1000 and end 1350 give 350.
			long start = pdfWriter.cnqm();
			filter.ewnd(buffer, pdfWriter.Output(), GetScope());
			long end = pdfWriter.cnqn();
			lengthChunk.apad((int)(end - start));
		}
		finally
		{
			// Runs even when writing fails, so the next EmitContent starts with an empty buffer
			// and nothing earlier is reused.
			ResetBuffer();
		}
	}

	protected override void WriteExtra(IClipboardLoader stream)
	{
		lengthChunk.WriteTo(stream);
	}

	internal virtual Compressor SelectFormatter()
	{
		// Performance optimization, deflate filter on small streams is useless
		if (buffer.Length < 200)
			return new PlainCompressor();

		// Buffers of 200 bytes or more take the host's setting; a kind not listed here throws.
		switch (GetSource().GetHost().azgr())
		{
			case CompressionKind.Default:
				return new DefaultStreamWrapper();
			case CompressionKind.Huffman:
				return new HuffmanCompressor();
			case CompressionKind.Plain:
				return new PlainCompressor();
			case CompressionKind.Stored:
				return new StoredCompressor();
			default:
				throw new InvalidOperationException(StringTable2.Lookup(-2076716914));
		}
	}

	protected Chunk Writer()
	{
		return lengthChunk;
	}

	MemoryStream buffer;
	Chunk lengthChunk;
}
