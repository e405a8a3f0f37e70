/*
 * Decodes a length-prefixed tagged message into a RecordSet2. Parse reads tags until one has field
 * number 0 and stores each numbered sub-block from Header2.Read in its own field. It hands fields
 * 1 and 3 to helpers that read nested messages the same way: field 1 supplies Version and the
 * Children list, and field 3 supplies keyed entries gathered in the Entries SortedList.
 * Unrecognised field numbers are skipped at every level, so extra fields do not stop parsing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class RecordSet2
{
	/// <summary>
	/// Keys are the int read in each entry, kept in ascending order by SortedList.
	/// </summary>
	internal SortedList Entries;
	internal Header2 Block2;
	internal Header2 Block4;
	internal Header2 Block5;
	internal Header2 Block6;
	internal Header2 Block12;
	internal Header2 Block22;
	internal Header2 Block11;
	internal Header2 Block16;
	internal Header2 Block13;
	internal Header2 Block15;
	internal Header2 Block17;
	internal Header2 Block18;
	internal Header2 Block19;
	internal Header2 Block20;
	internal uint Version;
	internal List<Header2> Children;

	/// <summary>
	/// Children and Entries start empty so the parsers can append to them; the Block fields stay
	/// null unless their field appears.
	/// </summary>
	internal RecordSet2()
	{
		this.Children = new List<Header2>();
		this.Entries = new SortedList();
	}

	internal static RecordSet2 Parse(ByteReader2 reader)
	{
		RecordSet2 result = new RecordSet2();
		reader.ReadLengthPrefix();
		while (true)
		{
			ReadToken token = reader.ReadTagWire();
			// A repeated field number overwrites the earlier Block value, so the last occurrence
			// wins.
			switch (token.FieldNumber)
			{
				case 0:
					return result;
				case 1:
					ParseHeader(result, reader);
					continue;
				case 2:
					result.Block2 = Header2.Read(reader);
					continue;
				case 3:
					ParseEntryList(result, reader);
					continue;
				case 4:
					result.Block4 = Header2.Read(reader);
					continue;
				case 5:
					result.Block5 = Header2.Read(reader);
					continue;
				case 6:
					result.Block6 = Header2.Read(reader);
					continue;
				case 11:
					result.Block11 = Header2.Read(reader);
					continue;
				case 12:
					result.Block12 = Header2.Read(reader);
					continue;
				case 13:
					result.Block13 = Header2.Read(reader);
					continue;
				case 15:
					result.Block15 = Header2.Read(reader);
					continue;
				case 16:
					result.Block16 = Header2.Read(reader);
					continue;
				case 17:
					result.Block17 = Header2.Read(reader);
					continue;
				case 18:
					result.Block18 = Header2.Read(reader);
					continue;
				case 19:
					result.Block19 = Header2.Read(reader);
					continue;
				case 20:
					result.Block20 = Header2.Read(reader);
					continue;
				case 22:
					result.Block22 = Header2.Read(reader);
					continue;
			}
			// Field numbers with no case, such as 7 to 10, 14, 21 or above 22, fall through to
			// SkipField.
			reader.SkipField(token.Tag);
		}
	}

	private static void ParseHeader(RecordSet2 result, ByteReader2 reader)
	{
		reader.ReadLengthPrefix();
		while (true)
		{
			ReadToken token = reader.ReadTagWire();
			switch (token.FieldNumber)
			{
				case 0:
					return;
				case 1:
					// Version is read as an unsigned varint; Children keep the order in which
					// their blocks appear.
					result.Version = reader.ReadVarUInt32();
					continue;
				case 2:
					result.Children.Add(Header2.Read(reader));
					continue;
			}
			reader.SkipField(token.Tag);
		}
	}

	private static void ParseEntryList(RecordSet2 result, ByteReader2 reader)
	{
		reader.ReadLengthPrefix();
		while (true)
		{
			ReadToken token = reader.ReadTagWire();
			int fieldNumber = token.FieldNumber;
			if (fieldNumber == 0)
			{
				return;
			}
			if (fieldNumber == 1)
			{
				ParseEntry(result, reader);
				continue;
			}
			reader.SkipField(token.Tag);
		}
	}

	private static void ParseEntry(RecordSet2 result, ByteReader2 reader)
	{
		reader.ReadLengthPrefix();
		// key defaults to 0 and applies only if field 1 comes before field 2; SortedList.Add
		// throws ArgumentException for a key already present, e.g. two entries with key 5 or two
		// field-2 values in one entry.
		int key = 0;
		while (true)
		{
			ReadToken token = reader.ReadTagWire();
			switch (token.FieldNumber)
			{
				case 0:
					return;
				case 1:
					key = reader.ReadVarInt32();
					continue;
				case 2:
					result.Entries.Add((object)key, (object)Header2.Read(reader));
					continue;
			}
			reader.SkipField(token.Tag);
		}
	}
}
