/*
 * Decodes LZW-coded input into a memory stream, then passes it through the filter set up by
 * Configure, if there is one, and returns the bytes through ByteReader3. Codes start at 9 bits and
 * grow to at most 12. Code 256 resets the table, 257 ends the data, and new entries begin at 258.
 * The table and scratch buffer are borrowed from shared pools for one Decode call and returned in
 * its finally block. Configure must run before Compress for the filter and colour table to apply.
 */
using System;
using System.IO;

internal sealed class LzwCompressor : DecoderBase3
{
	private int earlyChange;

	private otl codeReader;

	private oaq[] table;

	private byte[] buffer;

	private PackedRect state;

	private FilterBase4 filter;

	private bool hasFilter;

	private bool hasColorTable;

	private NamedItemCollection colorTable;

	internal LzwCompressor(DocumentLoader loader)
		: base((EntryKind)3, loader)
	{
		// The default of 1 makes the code width grow one code early unless Configure reads another
		// value.
		earlyChange = 1;
	}

	internal override bool HasColorTable()
	{
		return hasColorTable;
	}

	internal override NamedItemCollection GetColorTable()
	{
		return colorTable;
	}

	internal override BitmapSourceBase Compress(Stream input)
	{
		MemoryStream memoryStream = new MemoryStream();
		codeReader = new otl(input, 9);
		Decode(memoryStream);
		if (hasFilter)
		{
			try
			{
				return new ByteReader3(filter.bggd(memoryStream), null);
			}
			finally
			{
				((IDisposable)memoryStream).Dispose();
			}
		}
		return new ByteReader3(memoryStream, null);
	}

	internal override void Configure(NamedItemCollection parameters)
	{
		earlyChange = parameters.bcix(StringTable2.Lookup(-2077006447), 1);
		filter = HandlerFactory.CreateHandler(parameters, cpfz());
		hasFilter = true;
		if (filter.bggb())
		{
			hasColorTable = true;
			colorTable = filter.bggc();
		}
	}

	private void Decode(Stream output)
	{
		try
		{
			table = BufferPool3<oaq>.Shared().clya(4096);
			buffer = BufferPool3<byte>.Shared().clya(4096);
			state = default(PackedRect);
			Reset();
			// The loop also stops on -1 from the reader, and below on a code that is not yet
			// known.
			while ((state.Top = codeReader.dgav()) != 257 && state.Top != -1)
			{
				if (state.Top == 256)
				{
					Reset();
					continue;
				}
				// A brfy of -1 marks the first code after a reset. That code is written as one
				// byte and adds no table entry.
				if (state.brfy == -1)
				{
					WriteLiteral(output);
					continue;
				}
				SpanView<byte> entry = ReadEntry();
				if (entry.IsEmpty())
				{
					break;
				}
				cmm.asur(output, entry);
				state.Kind = entry[0];
				AddEntry();
				state.brga++;
				UpdateCodeWidth();
				state.brfy = state.Top;
			}
		}
		finally
		{
			if (table != null)
			{
				BufferPool3<oaq>.Shared().clyb(table, false);
			}
			if (buffer != null)
			{
				BufferPool3<byte>.Shared().clyb(buffer, false);
			}
		}
	}

	private void Reset()
	{
		state.Kind = 0;
		state.Top = 0;
		state.brfy = -1;
		state.brga = 258;
		codeReader.dgat(9);
		for (int i = 0; i < 4096; i++)
		{
			table[i].dbzl(-1);
			table[i].dbzl((byte)0);
		}
	}

	private void WriteLiteral(Stream output)
	{
		state.Kind = (byte)state.Top;
		output.WriteByte(state.Kind);
		state.brfy = state.Top;
	}

	private SpanView<byte> ReadEntry()
	{
		// A code equal to the next free slot is not in the table yet. Its string is the previous
		// code's string followed by that string's first byte, which is held in state.Kind.
		if (state.Top == state.brga)
		{
			buffer[0] = state.Kind;
			return GetString(state.brfy, includeFirst: true);
		}
		if (state.Top < state.brga)
		{
			return GetString(state.Top, includeFirst: false);
		}
		// A code above the next free slot returns empty, and that stops decoding.
		return SpanView<byte>.Empty();
	}

	private SpanView<byte> GetString(int code, bool includeFirst)
	{
		int length = (includeFirst ? 1 : 0);
		// Follows prefix links from the last byte back to a single-byte root, so the bytes are
		// gathered in reverse before FontResolver.bjap is called on the span. The 4096 guard stops
		// a cyclic chain from running past the buffer.
		while (code > byte.MaxValue)
		{
			if (length >= 4096)
			{
				throw new InvalidOperationException(StringTable2.Lookup(-2077006457));
			}
			buffer[length++] = table[code].dbzm();
			code = table[code].dbzl();
		}
		buffer[length] = (byte)code;
		SpanView<byte> result = new SpanView<byte>(buffer, 0, length + 1);
		FontResolver.bjap(result);
		return result;
	}

	private void AddEntry()
	{
		table[state.brga].dbzl(state.brfy);
		table[state.brga].dbzl(state.Kind);
	}

	private void UpdateCodeWidth()
	{
		int limit = 1 << codeReader.dgau();
		// Example: at width 9 the limit is 512, so with earlyChange 1 the width becomes 10 when
		// the next free code reaches 511. The width never goes past 12.
		if (state.brga == limit - earlyChange && codeReader.dgau() < 12)
		{
			otl reader = codeReader;
			byte width = reader.dgau();
			reader.dgat((byte)(width + 1));
		}
	}
}
