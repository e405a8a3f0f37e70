/*
 * Turns a packed hint table into a fixed-width one. DecodeTable reads the byte-aligned header and
 * each group's prefix with a ByteCursor2. It reads that group's entries from a BitReader2 started
 * at the same position, then moves the cursor to where the bits stopped. EncodeTable writes the
 * result with six bytes per entry.
 */
using System;

internal sealed class HintTableCodec
{
	public HintTableCodec()
	{

	}
	#region Public Methods

	public static byte [] DecodeTable(byte[] data)
	{
		ByteCursor2 mem_reader = new ByteCursor2(data);

		// Three ushorts are read in order: version, group count and header count. The header count
		// sizes both the four-byte records and the word list. The version is passed on to
		// EncodeTable, which accepts only 0 or 1.
		ushort offset = mem_reader.kxn();
		ushort group_count = mem_reader.kxn();
		ushort header_count = mem_reader.kxn();

		HeaderRecord [] header_tables = new HeaderRecord[header_count];
		int i;
		for(i=0;i<header_count;i++)
		{
			header_tables[i]=new HeaderRecord();
			header_tables[i].Kind = mem_reader.kxp();
			header_tables[i].Mode = mem_reader.kxp();
			header_tables[i].Level = mem_reader.kxp();
			header_tables[i].Tag = mem_reader.kxp();
		}
		ushort [] word_stream;

		word_stream = new ushort[header_count];
		for(i=0;i<header_count;i++)
		{
			word_stream[i] =  mem_reader.kxn();
		}
		CodeGroup[] component_tables = new CodeGroup[group_count];

		BitReader2 bit_reader = new BitReader2(data, true);
		for(i=0;i<group_count;i++)
		{
			CodeGroup ct = new CodeGroup();
			ct.Count = mem_reader.kxn();
			component_tables[i] = ct;
			short a1 = mem_reader.kxo();
			short b1 = mem_reader.kxo();
			bit_reader.d(mem_reader.d());
			ct.Entries = new CodeEntry[ct.Count];
			// Lengths are delta coded from k, which is 8 for the first entry and one past the
			// previous length afterwards, so decoded values 0, 0, 2 give 8, 9, 12.
			int k = 8;
			int j;
			for(j=0;j<ct.Count;j++)
			{
				sbyte decoded_value = ReadSignedUnary(bit_reader);
				sbyte diff = ReadSignedUnary(bit_reader);
				sbyte diff2 = ReadSignedUnary(bit_reader);

				int len;
				len = decoded_value + k;

				// Scales with rounding by a1/2048: len 8 and a1 1024 give (8192 + 1024) / 2048 =
				// 4.5, truncated to 4. Offset uses the negated b1 product, and the two diffs
				// adjust each estimate.
				int min_val2 = (int)(((double)len * (double)a1 + 1024d) / 2048);
				int max_val2 = (int)(-((double)len * (double)b1 + 1024d) / 2048);
				ct.Entries[j] = new CodeEntry();
				ct.Entries[j].Index = (ushort) len;
				ct.Entries[j].Amount = (short)(min_val2 + diff);
				ct.Entries[j].Offset = (short)(max_val2 + diff2);
				// Bits keeps the first entry's length and Flags ends with the last one's; a group
				// with Count 0 leaves both at 0.
				if(j==0)
				{
					ct.Bits = (byte)len;
				}
				ct.Flags = (byte)len;

				k = len + 1;
			}
			mem_reader.d(bit_reader.d());
		}
		// Unless the cursor stops exactly at data.Length, InvalidOperationException is thrown.
		if(mem_reader.d() != data.Length)
		{
			throw new InvalidOperationException(ResourceStrings.GetString(-1405645366));
		}
		return EncodeTable(offset, header_tables, word_stream, component_tables);
	}

	private static byte [] EncodeTable(ushort version, HeaderRecord [] headers,
	   ushort [] words, CodeGroup [] groups)
	{
		if(version!=0 && version!=1)
			throw new ArgumentException(ResourceStrings.GetString(-1405645323));
		int i, res;
		// The size is exact: one record, one word and one group of two entries need 6 + 4 + 2 + (4
		// + 12) = 28 bytes.
		int header_size = 2+2+2 +4*headers.Length+2*words.Length;

		for(res=0;res<groups.Length;res++)
		{
			header_size += groups[res].Entries.Length*6 + 2+1+1;
		}

		byte [] stream = new byte [header_size];
		BufferWriter bmp_writer = new BufferWriter(stream);

		bmp_writer.WriteUInt16(version);
		bmp_writer.WriteUInt16((ushort)groups.Length);
		bmp_writer.WriteUInt16((ushort)headers.Length);
		for(i=0; i < headers.Length; i++)
		{
			HeaderRecord header = headers[i];
			bmp_writer.WriteByte(header.Kind);
			bmp_writer.WriteByte(header.Mode);
			bmp_writer.WriteByte(header.Level);
			bmp_writer.WriteByte(header.Tag);
		}
		for(i=0; i < words.Length; i++)
		{
			bmp_writer.WriteUInt16(words[i]);
		}
		for(res=0; res < groups.Length; res++)
		{
			CodeGroup ct = groups[res];
			bmp_writer.WriteUInt16(ct.Count);
			bmp_writer.WriteByte(ct.Bits);
			bmp_writer.WriteByte(ct.Flags);

			for(i=0; i < ct.Entries.Length; i++)
			{
				CodeEntry de = ct.Entries[i];
				bmp_writer.WriteUInt16(de.Index);
				bmp_writer.WriteInt16(de.Amount);
				bmp_writer.WriteInt16(de.Offset);
			}
		}
		return stream;
	}

	private static sbyte ReadSignedUnary(BitReader2 reader)
	{
		// Counts 1 bits up to a terminating 0 bit. A nonzero count is followed by a sign bit where
		// 0 means negative, so bits 1 1 0 0 give -2 and 1 1 0 1 give 2, while a lone 0 gives 0
		// with no sign bit.
		sbyte h = 0;
		while (reader.nsg())
		{
			h++;
		}
		if (h != 0 && !reader.nsg())
		{
			h = (sbyte)(h*-1);
		}
		return h;
	}
	#endregion
	#region Struct

	private struct CodeEntry

	{

		public ushort Index;
		public short Amount;
		public short Offset;

	}
	;

	private sealed class CodeGroup

	{

		public ushort Count;
		public byte Bits;
		public byte Flags;

		public CodeEntry [] Entries;

	}
	;

	private struct HeaderRecord

	{

		public byte Kind,Mode,Level,Tag;

	}
	;

	#endregion
}
