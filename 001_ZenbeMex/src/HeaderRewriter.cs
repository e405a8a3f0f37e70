/*
 * Builds a byte array from the source stream in four parts: a 22-byte leading block, either copied
 * or made from the bounds, then the next 18 source bytes, then records copied one at a time, then
 * a patched size field. The parser is constructed with this instance, which implements IEnabled.
 * ProcessNext copies the parser's current record unless the size rule skips it. Every step appends
 * to the one MemoryStream held in output.
 */
using System;


internal sealed class HeaderRewriter : IEnabled, System.IDisposable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly GeometryBounds geometry;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly System.IO.Stream source;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly ikf reader;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly OpcodeParser parser;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly int sizeLimit;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.IO.MemoryStream output;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly System.IO.BinaryWriter writer;

	private HeaderRewriter(
		GeometryBounds doc,
		int limit)
	{
		this.geometry = doc;
		this.source = doc.cqzn();
		this.parser = new OpcodeParser(doc, this);
		this.reader = parser.edor();
		this.sizeLimit = limit;

		output = new System.IO.MemoryStream();
		writer = new System.IO.BinaryWriter(output);
	}

	public void Dispose()
	{
		if (output != null)
		{
			output.Dispose();
			output = null;
		}
	}

	public static byte[] Rewrite(GeometryBounds doc, int limit)
	{
		HeaderRewriter rewriter = new HeaderRewriter(doc, limit);
		try
		{
			rewriter.WriteHeader();
			rewriter.parser.aebt();
			rewriter.WriteLastRecord();
			// Must run last, because it needs the final length and moves Position back to 28.
			rewriter.PatchSize();
			return rewriter.output.ToArray();
		}
		finally
		{
			((System.IDisposable)rewriter).Dispose();
		}
	}

	private void WriteHeader()
	{
		source.Position = 0;
		if (geometry.cqzp() == ExecutableKind.Placeable)
		{
			byte[] placeable = reader.ReadBytes(22);
			writer.Write(placeable);
		}
		else
		{
			// The bounds are cast to short, so values outside the short range lose their high
			// bits.
			hxw header = new hxw((short)geometry.craa().Left, (short)geometry.craa().Top, (short)geometry.craa().Right, (short)geometry.craa().Bottom);
			header.bwiz(writer);
		}
		{
			// For a placeable source these are bytes 22 to 39; otherwise the reader is still at 0
			// and takes bytes 0 to 17.
			byte[] buffer = reader.ReadBytes(18);
			writer.Write(buffer);
		}
	}

	private void WriteLastRecord()
	{
		CopyCurrentRecord();
	}

	private void PatchSize()
	{
		// Example: 140 bytes of output give (140 - 22) / 2 = 59, which is written as a four-byte
		// uint.
		uint size = (uint)(output.Position - 22) / 2;
		// Offset 28 is 22 header bytes plus 6 into the 18-byte standard header, where the size
		// field (in 16-bit words) is written.
		output.Position = 28;
		writer.Write(size);
	}

	bool IEnabled.ProcessNext()
	{
		// A record is skipped only when bqpd() exceeds sizeLimit and ewfo() is nonzero; both paths
		// return true.
		if (parser.edos().bqpd() > sizeLimit && (int)parser.edos().ewfo() != 0)
		{
			return true;
		}
		CopyCurrentRecord();
		return true;
	}

	private void CopyCurrentRecord()
	{
		source.Position = parser.edos().ewfp();
		byte[] record = parser.edor().ReadBytes((int)parser.edos().bqpa());
		output.Write(record, 0, record.Length);
	}
}
