/*
 * Rebuilds a metafile as a byte array. It writes a leading block, either copied from placeable
 * input or built as a BoundsRecord, then copies the 18-byte header. Next it lets the session walk
 * the records, calling back bqwv for each one, copies the current record once more, and finally
 * patches a word count at a fixed offset. The source stream and the output writer are shared by
 * every step.
 */
using System.IO;
using System.Diagnostics;
using System;

internal sealed class ImageHeaderConverter : IRecordHandler, IDisposable
{
	private ImageHeaderConverter(ByteSource2 source, int maxRecordSize)
	{
		this.source = source;
		stream = source.caoq();
		session = new SessionPair(source, this);
		reader = session.GetContext();
		this.maxRecordSize = maxRecordSize;
		output = new MemoryStream();
		writer = new BinaryWriter(output);
	}

	/// <summary>
	/// Disposes only the output stream and nulls it, so a second call does nothing.
	/// </summary>
	public void Dispose()
	{
		if (output != null)
		{
			output.Dispose();
			output = null;
		}
	}

	public static byte[] ConvertToBytes(ByteSource2 source, int maxRecordSize)
	{
		var converter = new ImageHeaderConverter(source, maxRecordSize);
		try
		{
			converter.CopyHeader();
			// eqam() drives the record callbacks. The size patch must run last because it moves
			// the output position.
			converter.session.eqam();
			converter.CopyLastRecord();
			converter.PatchSize();
			return converter.output.ToArray();
		}
		finally
		{
			converter.Dispose();
		}
	}

	private void CopyHeader()
	{
		stream.Position = 0L;
		// Placeable input has its 22 leading bytes copied as they are; otherwise the edges of
		// capd() are cast to short, which keeps only their low 16 bits.
		if (source.caos() == MetafileType.Placeable)
		{
			var placeableHeader = reader.ReadBytes(22);
			writer.Write(placeableHeader);
		}
		else
		{
			var bounds = new BoundsRecord((short) source.capd().Left,
				(short) source.capd().Top, (short) source.capd().Right,
				(short) source.capd().Bottom);
			bounds.dkjc(writer);
		}
		{
			var header = reader.ReadBytes(18);
			writer.Write(header);
		}
	}

	private void CopyLastRecord()
	{
		CopyCurrentRecord();
	}

	private void PatchSize()
	{
		// Counts the 16-bit words after the 22-byte prefix: a 140-byte output gives (140 - 22) / 2
		// = 59.
		var size = (uint) (output.Position - 22) / 2;
		// This is a fixed offset, 22 bytes of prefix plus 6 into the copied 18-byte header. It
		// holds only if both branches above write 22 bytes.
		output.Position = 28L;
		writer.Write(size);
	}

	bool IRecordHandler.bqwv()
	{
		// A record larger than maxRecordSize is skipped only when dukb() is non-zero; the method
		// returns true whether or not it copies.
		if (session.GetTransport().bqsh() > maxRecordSize && session.GetTransport().dukb() != 0) return true;
		CopyCurrentRecord();
		return true;
	}

	private void CopyCurrentRecord()
	{
		// Seeks to the record's dukc() position and copies bqsg() bytes from the session's reader
		// into the output.
		stream.Position = session.GetTransport().dukc();
		var record = session.GetContext().ReadBytes((int) session.GetTransport().bqsg());
		output.Write(record, 0, record.Length);
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ByteSource2 source;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Stream stream;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly DataReader reader;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly SessionPair session;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int maxRecordSize;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private MemoryStream output;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly BinaryWriter writer;
}
